/*
 * Adds sounds to a BwhalsungMulchae drag: one clip plays on press and another on release, each
 * after the base handling.
 */
using UnityEngine;

public class RollerBoard : BwhalsungMulchae {

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.SkateBoardOff);
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.SkateBoardOn);
    }
}
