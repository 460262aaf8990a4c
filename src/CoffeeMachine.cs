/*
 * A brewing machine that each click opens or closes. Opening plays an animation. Closing plays the
 * close and brewing clips, and then, if a cup is in place and beans are loaded, it uses the beans
 * and fills the cup. CoffeeHolder sets cupIsIn and grabbing the cup clears it; the bean pack sets
 * isFilled through FillWondu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoffeeMachine : BaneungMulchae
{
    private bool isOpen = false;
    public Transform coffemachineTopTrs;
    public Transform coffeeWonduTrs;
    public bool isFilled = false;
    public Animation anim;
    public CoffeeMachineCup CmCup = null;
    public Transform particleEmitPos;
    public bool cupIsIn = false;

    public override void ActionDown(UnityEngine.Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);        
        if (isOpen == true)
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicrowaveClose);
            isOpen = false;
            StartCoroutine(CloseCo());
        }
        else
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicrowaveOpen);
            isOpen = true;
            StartCoroutine(OpenCo());
        }
    }

    public void FillWondu()
    {
        isFilled = true;
        // Tweens the bean visual to (0, 0.17, 0) over 0.3 s, and UseWondu tweens it back to zero.
        TweenPosition.Begin(coffeeWonduTrs.transform.gameObject, 0.3f, new Vector3(0, 0.17f, 0));
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.CoffeeBean);
    }

    public void UseWondu()
    {
        isFilled = false;
        TweenPosition.Begin(coffeeWonduTrs.transform.gameObject, 0.3f, new Vector3(0, 0, 0));
    }

    private IEnumerator OpenCo()
    {
        anim.Play("CoffeMachineOpen");
        
        yield return null;
    }

    private IEnumerator CloseCo()
    {
        anim.Play("CoffeMachineClose");
        yield return new WaitForSeconds(anim.GetClip("CoffeMachineClose").length);
        anim.Play("CoffeMachineUsing");
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.CoffeeMachine);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
        yield return new WaitForSeconds(anim.GetClip("CoffeMachineUsing").length);
        // Both flags are read only after the brewing clip ends, so a cup removed during brewing
        // gets nothing.
        if(cupIsIn && isFilled)
        {
            UseWondu();
            if(CmCup != null)
            {
                // 60 FillUp calls, at least 0.01 s apart, each add initialOffset/60 to the cup's
                // subtOffset, so one brew fills an empty cup.
                for(int i=0;i<60;i++)
                {
                    yield return new WaitForSeconds(0.01f);
                    CmCup.FillUp();
                }
            }
        }
        yield return null;
    }
}
