/*
 * Rescales objects snapped into or released from this holder. Objects without a DrawerSnapper keep
 * their scale. Each scale change happens before the base SnapperHolder handling runs.
 */
using UnityEngine;

public class DrawerSnapperHolder : SnapperHolder
{
    Vector3 originScale;
    public override void OnReleased(GameObject g)
    {
        if (g.GetComponent<DrawerSnapper>() != null)
        {
            // The restored scale is also written to ArmsUpMount as the manual initial scale, so
            // the object needs an ArmsUpMount component as well.
            g.transform.localScale = g.GetComponent<DrawerSnapper>().originScale;
            g.GetComponent<ArmsUpMount>().m_UseManualInitScale = true;
            g.GetComponent<ArmsUpMount>().m_ManualInitScale = g.GetComponent<DrawerSnapper>().originScale;
        }
        base.OnReleased(g);
    }

    public override void OnSnapped(GameObject g)
    {
        originScale = g.transform.localScale;
        if (g.GetComponent<DrawerSnapper>() != null)
        {
            g.transform.localScale = g.GetComponent<DrawerSnapper>().snappedScale;
        }
        base.OnSnapped(g);
    }
}
