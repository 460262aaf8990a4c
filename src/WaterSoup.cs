/*
 * Each press plays a sound and runs the particle effect for one second; overlapping presses each
 * start their own stop timer.
 */
using UnityEngine;
using System.Collections;

public class WaterSoup : BaneungMulchae {

	public ParticleSystem ptc;

	public override void ActionDown (Vector3 mousePosition)
	{
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ReserVationPaper);
        StartCoroutine (EmitPtc ());
	}

	IEnumerator EmitPtc()
	{
		ptc.Play ();
		yield return new WaitForSeconds (1f);
		ptc.Stop ();
		yield return null;
	}
}
