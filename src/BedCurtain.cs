/*
 * Toggles the bed curtain on each press, playing a sliding sound and alternating open and close
 * animations, starting with open.
 */
using UnityEngine;

public class BedCurtain : BaneungMulchae
{
    bool curtainOn = false;
    public Animation anim;


    public override void ActionDown(Vector3 mousePosition)
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.VerticalSliding);

        if (!curtainOn)
        {
            curtainOn = true;
            anim.Play("bedCurtainOpen");
        }
        else
        {
            curtainOn = false;
            anim.Play("bedCurtainClose");
        }
    }
}
