/*
 * Holds the water flag that SincDaeBubble reads to fade its bubbles.
 */
using UnityEngine;

public class SinkDae : MonoBehaviour
{
	public bool isWaterOn;
}
