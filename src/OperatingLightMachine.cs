/*
 * On press, after the base handling, plays the named animation clip and then the configured
 * one-shot sound.
 */
using UnityEngine;

public class OperatingLightMachine : BaneungMulchae {

    public Animation anim;
    public string animString;
    public SoriJongryu pushSound;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        anim.Play(animString);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(pushSound);
    }






}
