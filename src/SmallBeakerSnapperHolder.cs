/*
 * Forwards MoveToHolder unchanged to SnapperHolder, keeping the defaults of a zero offset and
 * sound on, and exposes a testTable reference.
 */
using UnityEngine;

public class SmallBeakerSnapperHolder : SnapperHolder
{
    public TestTableGroup testTable;
    protected override void MoveToHolder(GameObject g, Vector3 offset = new Vector3(),bool withSound = true)
    {
        base.MoveToHolder(g, offset, withSound);
    }
}
