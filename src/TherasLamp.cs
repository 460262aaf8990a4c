/*
 * Toggles a lamp on each press: a click sound plays, then the LampOn and LampOff children swap
 * visibility according to isLampOn, which starts off.
 */
using UnityEngine;

public class TherasLamp : BaneungMulchae
{
    bool isLampOn = false;

    public override void ActionDown(Vector3 mousePosition)
    {
        
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.LightClick);
        if (isLampOn == false)
        {
            isLampOn = true;
            transform.Find("LampOn").gameObject.SetActive(true);
            transform.Find("LampOff").gameObject.SetActive(false);
        }
        else
        {
            isLampOn = false;
            transform.Find("LampOn").gameObject.SetActive(false);
            transform.Find("LampOff").gameObject.SetActive(true);
        }
    }
}
