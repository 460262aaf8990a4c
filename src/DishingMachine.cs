/*
 * Takes a dish in. DishingCo disables its ArmsUpMount, sets its local z to 0.35 and slides it 4
 * units right over 2 s while the trail sweeps from x -6 to 3. DelayDeleteCo destroys the dish when
 * those 2 s are over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DishingMachine : SnapperHolder
{
    private Transform trail;
    protected override void Start()
    {
        base.Start();
        trail = transform.Find("dishingMachineTrail");
    }

    public void Dishing(GameObject go)
    {
        // Both coroutines start together, so the 2 s wait matches the tween length and the dish
        // disappears as its slide ends.
        StartCoroutine(DishingCo(go));
        StartCoroutine(DelayDeleteCo(go));
    }

    private IEnumerator DishingCo(GameObject go)
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Dishing);
        go.GetComponent<ArmsUpMount>().enabled = false;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0.35f);
        TweenPosition.Begin(go, 2.0f, new Vector3(go.transform.localPosition.x + 4, go.transform.localPosition.y, go.transform.localPosition.z));
        trail.localPosition = new Vector3(-6, trail.localPosition.y, trail.localPosition.z);
        TweenPosition.Begin(trail.gameObject, 2.0f, new Vector3(3, trail.transform.localPosition.y, trail.transform.localPosition.z));
        yield return null;
    }

    private IEnumerator DelayDeleteCo(GameObject go)
    {
        yield return new WaitForSeconds(2.0f);
        Destroy(go);
        yield return null;
    }
}
