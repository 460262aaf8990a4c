/*
 * A vending machine that spawns the given cup prefab under its "holder" child and slides it down.
 * After half a second it fills the cup in seven steps, 0.1 s apart, through
 * VendingCoffeCup.FillUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoffeeVendingMachine : BaneungMulchae
{
    Transform holder;
    protected override void Start()
    {
        base.Start();
        holder = this.transform.Find("holder");
    }

    public void EmitObject(GameObject emObj)
    {
        StartCoroutine(EmitObjCo(emObj));
    }

    private IEnumerator EmitObjCo(GameObject emObj)
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterpurifrierBeep);

        // Every call makes a new instance, and the prefab must carry VendingCoffeCup.
        GameObject cup = Instantiate(emObj, holder);
        cup.transform.localPosition = Vector3.zero;
        cup.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        TweenPosition.Begin(cup, 0.3f, new Vector3(0, -0.6f, 0));

        yield return new WaitForSeconds(0.5f);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.CoffeeMachine);

        for(int i=0;i <7;i++)
        {
            cup.GetComponent<VendingCoffeCup>().FillUp();
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }
}
