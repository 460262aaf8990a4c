/*
 * Snap holder with corn object and pink flag; snapping adds nothing.
 */
using UnityEngine;

public class BoardHolder : SnapperHolder
{
    public GameObject cornObject;
    public bool isPink;

    public override void OnSnapped(GameObject g)
    {

    }
}
