/*
 * Toggles the ambulance door on each press between the "OpenAmbulance" and "CloseAmbulance" clips
 * with matching sounds; isOpen starts false, so the first press opens.
 */
using UnityEngine;

public class EmbulanceDoor : BaneungMulchae
{
    public Animation anim;
    bool isOpen = false;
    protected override void Start()
    {
        base.Start();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if(isOpen)
        {
            anim.Play("CloseAmbulance");
            isOpen = false;
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.EmbulanceClose);
        }
        else
        {
            anim.Play("OpenAmbulance");
            isOpen = true;
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.EmbulanceOpen);
        }
    }
}
