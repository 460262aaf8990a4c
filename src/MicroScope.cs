/*
 * Toggles a microscope between put up and put down when its top is pressed. isOpen is true after a
 * put-down and false after a put-up, so the calls alternate between Close and Open. On put-down,
 * only if scopePanTrs's first child is active, Close waits out the clip, then plays the held clip
 * and shows the light and screen. On put-up, Open hides both at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MicroScope : MonoBehaviour
{
    public Animation anim;

    public SoriJongryu pushSound;
    bool isOpen = false;
    public Transform tvTrs;
    public Transform closeLit;
    public Transform scopePanTrs;

    public void DoingMicroScope()
    {
        if (isOpen)
        {
            // A put-down still waiting on its clip must not show the light and screen later.
            StopAllCoroutines();
            StartCoroutine(Open());

        }
        else
        {
            StartCoroutine(Close());


        }

    }

    IEnumerator Open()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicroscopeOn);
        closeLit.gameObject.SetActive(false);
        tvTrs.gameObject.SetActive(false);
        anim.Play("MicroScope_PutUp_v01");
        isOpen = false;
        yield return null;
    }

    IEnumerator Close()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicroscopeOff);
        anim.Play("MicroScope_PutDown_v01");
        isOpen = true;

        if (scopePanTrs.GetChild(0).gameObject.activeSelf)
        {
            yield return new WaitForSeconds(anim.GetClip("MicroScope_PutDown_v01").length);
            anim.Play("MicroScope_PutDownIng_v01");
            closeLit.gameObject.SetActive(true);
            tvTrs.gameObject.SetActive(true);

        }

        yield return null;
    }



}
