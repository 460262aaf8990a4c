/*
 * Holds up to two toasts and cooks them. PutInToast fixes a toast into the first empty slot.
 * DoCook pushes the toast down, waits, then cooks and pops both slots; PullUp does the same at
 * once and cancels the wait. isOn changes only through SetOn and SetOff.
 */
using UnityEngine;
using System.Collections;

public class Toaster : MonoBehaviour
{

    public Transform holderA;
    public Transform holderB;

    public Animation anim;

    public bool isOn;

    public void PutInToast(Transform toastTrs)
    {
        Transform targetHolder = null;
        // Slot A is filled first; with both slots taken, the toast is left where it is.
        if (holderA.childCount == 0)
        {
            targetHolder = holderA;
        }
        else if (holderB.childCount == 0)
        {
            targetHolder = holderB;
        }

        if (targetHolder != null && toastTrs.GetComponent<Toast>() != null)
        {
            var toast = toastTrs.GetComponent<Toast>();
            toastTrs.parent = targetHolder;
            // Turning off gravity and ordering keeps the toast fixed in the slot; Toast.ActionUp
            // switches both back on when the toast is lifted out.
            toast.m_UseGravity = false;
            toast.m_CanOrder = false;
            toast.transform.localPosition = Vector3.zero;

        }
    }

    public void SetOn()
    {
        isOn = true;
    }

    public void SetOff()
    {
        isOn = false;
    }
    public void DoCook()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ToaterDown);

        StartCoroutine(DoCookCo());
    }

    void DoCookToast()
    {

        if (holderA.childCount == 1 && holderA.GetChild(0).transform.GetComponent<Toast>() != null)
        {
            holderA.GetChild(0).transform.GetComponent<Toast>().DoCook();
        }
        if (holderB.childCount == 1 && holderB.GetChild(0).transform.GetComponent<Toast>() != null)
        {
            holderB.GetChild(0).transform.GetComponent<Toast>().DoCook();
        }
    }

    public void PullUp()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ToasterUp);
        // Stopping the coroutine keeps a pending DoCookCo from cooking and popping a second time.
        StopAllCoroutines();
        DoCookToast();
        anim.Play("ToasterPull");
    }

    IEnumerator DoCookCo()
    {
        anim.Play("ToasterPush");
        yield return new WaitForSeconds(anim.GetClip("ToasterPush").length);

        yield return new WaitForSeconds(2);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ToasterUp);

        DoCookToast();
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.position+new Vector3(0,0.3f,-0.8f), 2f);
        anim.Play("ToasterPull");


        yield return null;
    }


}
