/*
 * Draggable tool that plays a metal-touch sound after the base press handling and a release sound
 * after the base release handling.
 */
using UnityEngine;

public class ToolBase : BwhalsungMulchae {

	public override void ActionDown (Vector3 mousePosition)
	{
        base.ActionDown(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TouchMetal);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TouchUpWheelChair);
    }
}
