/*
 * Each press plays a train sound and toggles the smoke particles: the first press starts them, the
 * next stops them, and so on.
 */
using UnityEngine;

public class TruckBackSmoke : BaneungMulchae {

	public ParticleSystem ptc;
	bool isOn;

	protected override void Start ()
	{
		base.Start ();
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.SteamTrain);
        if (!isOn)
        {
			ptc.Play ();
			isOn = true;
		} else
        {
            ptc.Stop ();
			isOn = false;
		}
	}
}
