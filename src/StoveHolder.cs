using UnityEngine;

/// <summary>
/// Snapper holder for stove placement: a StoveObject snapped on it cooks until it is taken off.
/// </summary>
public class StoveHolder : SnapperHolder
{
    public override void OnSnapped(GameObject g)
    {
        g.GetComponent<StoveObject>().DoCook();
    }

    public override void OnReleased(GameObject g)
    {
        g.GetComponent<StoveObject>().FinishCook();
    }
}
