/*
 * Glasses item whose placement depends on the slot: on a hat slot it takes its stored m_Position,
 * and elsewhere its local y is zeroed while x and z stay.
 */
using UnityEngine;

public class GlassesMount : ArmsUpMount
{
    public override void SetParent(Transform t)
    {
        base.SetParent(t);
    }

    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        base.ApplyMountVisual(ct);

        if (ct.gameObject.GetComponent<HatTrigger>() != null)
        {
            transform.localPosition = m_Position;
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }
    }
}
