/*
 * A component whose Start and Update are empty.
 */
using UnityEngine;

public class ShoeMount : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
