/*
 * Toggles the truck lights on each press by playing the on or off animation clip, and either
 * starts the music clip looping on this object's AudioSource or stops it.
 */
using UnityEngine;

public class TruckLight : BaneungMulchae {

	public Transform embulanceLightGrpTrs;

	Animation anim;
	bool isOpen;

	private AudioSource m_Source;
	public AudioClip m_MusicSound;

    protected override void Start()
	{
		base.Start ();
		anim = GetComponent<Animation> ();
		m_Source = GetComponent<AudioSource> ();
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		if (isOpen) {
			anim.Play ("TruckLightOff");
			isOpen = false;
			// Clearing the clip and loop before Stop leaves the source idle until the next
			// switch-on assigns the music again.
			m_Source.clip = null;
			m_Source.loop = false;
			m_Source.Stop();
		} else {
			anim.Play ("TruckLightOn");
			isOpen = true;
			m_Source.clip = m_MusicSound;
			m_Source.loop = true;
			m_Source.Play();
		}
	}
}
