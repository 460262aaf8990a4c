/*
 * Plays the TruckAnim clip on press, ignoring further presses until the clip's length has elapsed,
 * and plays a start sound on every press.
 */
using UnityEngine;
using System.Collections;

public class Truck : BaneungMulchae {

	Animation anim;
	bool isAnimIng;

	protected override void Start ()
	{
		base.Start ();
		anim = GetComponent<Animation> ();
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		// The flag stops a second press from restarting the clip mid-play, but the start sound
		// below still plays each time.
		if (!isAnimIng)
			StartCoroutine (TruckAnimCo ());
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TruckStart);
    }

	public IEnumerator TruckAnimCo()
	{
		anim.Play ("TruckAnim");
		isAnimIng = true;
		yield return new WaitForSeconds (anim.GetClip ("TruckAnim").length);
		isAnimIng = false;

		yield return null;
	}
}
