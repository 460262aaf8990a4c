using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class RefrigeratorDoor : MonoBehaviour {


    void Start () {
	
	}
	
	void Update () {
	
	}
}
