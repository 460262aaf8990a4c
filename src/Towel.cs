/*
 * Mountable item whose particle effect plays while it is pressed and stops on release, each after
 * the base handling.
 */
using UnityEngine;

public class Towel : ArmsUpMount {

	public ParticleSystem ptc;

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
		ptc.Play ();
	}

	public override void ActionUp (Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);
		ptc.Stop ();
	}
}
