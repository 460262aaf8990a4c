/*
 * Holds the two scales an object uses with DrawerSnapperHolder: one while snapped into it and one
 * to return to when released.
 */
using UnityEngine;

public class DrawerSnapper : Snapper
{
    public Vector3 originScale;
    public Vector3 snappedScale;
}
