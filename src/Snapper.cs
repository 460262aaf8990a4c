/*
 * Makes a draggable snapper that, when pressed, leaves its SnapperHolder and is reparented under
 * the current level's transform.
 */
using UnityEngine;

public class Snapper : BaneungMulchae
{
    public SnapperHolder m_Parent;
    public Vector3 m_Offset;
    public int m_InTrigger
    {
        get { return m_InTriggerCount; }
        set
        {
            // The clamp keeps the count from going negative; for example, setting -1 stores 0.
            m_InTriggerCount = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }
    public int m_InTriggerCount;

    protected override void Start()
    {
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (m_Parent != null)
        {
            // The holder is told first, while m_Parent still refers to it; it is cleared
            // afterwards.
            m_Parent.RemoveSnapHolder(this);
            transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
            m_Parent = null;
        }
    }
}
