/*
 * Snap holder that takes a bill and consumes it. The snapped object is parented here and slides
 * up. After half a second it drops with a cashier sound, spawns a coin particle and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BillMachineSnapper : SnapperHolder
{

    protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
    {
        g.transform.SetParent(this.transform);

        TweenPosition t = TweenPosition.Begin(g, 0.5f, Vector3.zero + new Vector3(0, 3.0f, -0.05f));

        EventDelegate.Set(t.onFinished, delegate
        {
            StartCoroutine(PutInMoney(g));
        });
    }

    IEnumerator PutInMoney(GameObject g)
    {
        yield return new WaitForSeconds(0.5f);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Cashier);
        TweenPosition holderB = TweenPosition.Begin(g, 0.5f, Vector3.zero + new Vector3(0, -3f, -2f));

        EventDelegate.Set(holderB.onFinished, delegate {
            JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.CoinParticle, transform.position + new Vector3(-0.3f, -0.7f, -4), 2.0f);

            // Unregisters the snapper from this holder before its object is destroyed.
            RemoveSnapDelegate(g.GetComponent<Snapper>());
            Destroy(g);
        });

        yield return null;
    }
}
