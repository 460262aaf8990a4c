/*
 * Starts and pauses the boiling particle effect on a beaker bottle.
 */
using UnityEngine;

public class BowlBeakerBottle : BeakerBottle
{
    public ParticleSystem ptc;

	public void BoilingOn()
	{
		ptc.Play();
	}

	public void BoilingOff()
	{
		ptc.Pause();
	}
}
