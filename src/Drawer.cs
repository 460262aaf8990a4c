/*
 * Toggles a drawer between open and closed on each press, playing the inspector-named clip and the
 * matching open or close sound; isOpen starts false, so the first press opens.
 */
using UnityEngine;

public class Drawer : BaneungMulchae
{
    public Animation anim;
    bool isOpen = false;
    public string openAnimName;
    public string closeAnimName;
    protected override void Start()
    {
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (isOpen)
        {
            anim.Play(closeAnimName);
            isOpen = false;
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.EmbulanceClose);
        }
        else
        {
            anim.Play(openAnimName);
            isOpen = true;
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.EmbulanceOpen);
        }
    }
}
