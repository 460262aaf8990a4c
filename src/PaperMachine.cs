/*
 * Spawns a napkin under the holder child when EmitPaper is called and slides it down over five
 * seconds. The printer sound and a light animation play alongside, and the light switches off
 * after the same five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaperMachine : BaneungMulchae
{
    public GameObject napkainObj;
    Transform holder;

    public Animation anim;



    protected override void Start()
    {
        base.Start();
        // Found by name once, and every paper from EmitPaper is parented to it.
        holder = transform.Find("holder");
    }

    public void EmitPaper()
    {
        StartCoroutine(lightAnimCo());
        GameObject paper = GameObject.Instantiate(napkainObj, holder);
        paper.transform.localPosition = Vector3.zero;
        paper.transform.localScale = new Vector3(1.0255f, 0.9323f, 0.9323f);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Printer);
        TweenPosition.Begin(paper, 5f, new Vector3(0, -0.71f, 0));
    }


    IEnumerator lightAnimCo()
    {
        anim.Play("PrintAnim");
        yield return new WaitForSeconds(5f);
        anim.Play("PrintAnimOff");
        yield return null;
    }

}
