/*
 * Each press toggles the pack between open and closed, playing the matching named animation and
 * the same sound either way; isOpen starts false, so the first press plays openAnimName.
 */
using UnityEngine;

public class SamllBeakerPack : BaneungMulchae
{
    public Animation anim;
    private bool isOpen;

    public string openAnimName;
    public string closeAnimName;

    protected override void Start()
    {
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if(isOpen)
        {
            anim.Play(closeAnimName);
            isOpen = false;
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.VendingDrop);
        }

        else
        {
            anim.Play(openAnimName);
            isOpen = true;
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.VendingDrop);
        }
    }

    
}
