/*
 * After the base snap or release handling, switches the snapped object's LongBeaker to its
 * equipped or loose look.
 */
using UnityEngine;

public class LongBeakerSnapperHolder : SnapperHolder
{

    public override void OnSnapped(GameObject g)
    {
        base.OnSnapped(g);

        g.GetComponent<LongBeaker>().Equipped();

    }

    public override void OnReleased(GameObject g)
    {
        base.OnReleased(g);
        g.GetComponent<LongBeaker>().NonEquipped();
    }
}
