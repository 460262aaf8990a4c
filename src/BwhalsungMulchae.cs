/*
 * Gives a draggable object a horizontal slide that carries on after release. While the object is
 * held, ActionStay keeps the last four horizontal mouse-axis samples and sets DragVel to their
 * average, clamped to -1..1. ActionUp takes the final velocity from that window. After release,
 * Update moves the object along x each frame and shrinks DragVel until it drops to 0.01 or below.
 * ApplyGravity hands the object to the shared gravity system.
 */
using System.Collections.Generic;
using UnityEngine;

public class BwhalsungMulchae : JungryuckMulchae
{
    /// <summary>
    /// Signed slide speed in -1..1; the sign picks left or right and the size scales the per-frame
    /// step.
    /// </summary>
    public float DragVel; //슬라이드 힘.
    public bool IsCanSlide;
    /// <summary>
    /// Sliding window of at most four recent drag samples, oldest first.
    /// </summary>
    public List<float> m_DragPowerList = new List<float>(4);   

    protected override void Start()
    {
        base.Start();
    }

    protected virtual void Update()
    {
        // The slide runs only while the object is not being dragged and the speed is still above
        // 0.01.
        if (Mathf.Abs(DragVel) > 0.01f && !m_IsDraggable)
        {
            // The speed decays by 1.05 per frame, so 0.5 becomes about 0.476 after one frame.
            DragVel /= 1.05f;
            float Sign = DragVel <= 0f ? -1 : 1;

            // Sign times DragVel is always positive, so the step is 10 * deltaTime * |DragVel|
            // toward a point 4 units away on that side. At DragVel 0.5 that is 0.05 units at a
            // deltaTime of 0.01.
            transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(Sign * 4f, 0, 0), Sign * 10f * Time.deltaTime * DragVel);
            OrderObject(ZLayer.Idle);
        }
        else if (Mathf.Abs(DragVel) > 0.01f)
        {
            return;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Clearing the window and the speed on press stops any slide still running from an earlier
        // throw.
        m_DragPowerList.Clear();
        DragVel = 0f;
    }
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        if (IsCanSlide)
        {
            // A sample is added before the average is taken, so the list is never empty when it is
            // divided.
            AddDragPower(Input.GetAxis("Mouse X"));
            DragVel = GetAverageDragPower();

            DragVel = Mathf.Clamp(DragVel, -1f, 1f);
        }
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        // Padding with zeros means a short drag counts over four slots. Samples 0.8 and 0.4
        // average to (0.8+0.4+0+0)/4 = 0.3, so a brief flick slides less.
        while (m_DragPowerList.Count < 4)
        {
            m_DragPowerList.Add(0);
        }

        DragVel = GetAverageDragPower();

        DragVel = Mathf.Clamp(DragVel, -1f, 1f);
    }

    public override void ApplyGravity(bool withsound = true)
    {
        // Gravity clear
        JungangJojulja._Instance.m_Gravity.HitGround(this);

        JungangJojulja._Instance.m_Gravity.ApplyGravity(this, withsound, new Vector3(), null);
    }

    private void AddDragPower(float value)
    {
        // Once four samples are held, each entry shifts one place toward the front, the oldest
        // drops out, and the new value goes into the last slot at index 3.
        if (m_DragPowerList.Count >= 4)
        {
            for (int i = 0; i < m_DragPowerList.Count - 1; i++)
            {
                m_DragPowerList[i] = m_DragPowerList[i + 1];
            }
            m_DragPowerList[3] = value;
        }
        else
        {
            m_DragPowerList.Add(value);
        }
    }
    private float GetAverageDragPower()
    {
        float outValue = 0;
        for (int i = 0; i < m_DragPowerList.Count; i++)
        {
            outValue += m_DragPowerList[i];
        }
        return outValue/ m_DragPowerList.Count;   // CurPower.
    }
}
