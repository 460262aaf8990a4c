/*
 * Snap holder for the purifier: after the base move, always with sound, it starts filling the
 * placed JuiceCup and runs the purifier's water sequence.
 */
using UnityEngine;

public class WaterpurifrierHolder : SnapperHolder {

	public Waterpurifrier waterpurifrier;
	protected override void MoveToHolder (GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
	{
		base.MoveToHolder (g, offset, true);
		g.GetComponent<JuiceCup> ().DoFillUpCo ();
		waterpurifrier.DoUseWaterCo ();
	}
}
