/*
 * Plays sound effects through the AudioSource cached in Init, or as spawned copies of m_AudioShot
 * that destroy themselves once their clip has played.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoriJojulja : MainComponent
{
	public int m_InstrumentCount;

	private AudioSource m_Source;

	public AudioClip[] m_Sounds;

	public List<Transform> m_Instruments = new List<Transform>();

	public GameObject m_AudioShot;

	public override void Init()
	{
		base.Init();
		m_Source = GetComponent<AudioSource>();
	}

	public void PlayOneShot(SoriJongryu type)
	{
		if (type != SoriJongryu.None)
		{
			// The enum's integer value indexes m_Sounds, so the array order must follow
			// SoriJongryu.
			m_Source.PlayOneShot(m_Sounds[(int)type]);
		}
	}

	public void PlayOneShot(AudioClip clip)
	{
		m_Source.PlayOneShot(clip);
	}

	public void PlayOneShot(SoriJongryu type, float delay)
	{
	}

	public GameObject CreateAudioShot(SoriJongryu type)
	{
		GameObject audioShot = Object.Instantiate(m_AudioShot, base.transform);
		audioShot.GetComponent<AudioSource>().clip = m_Sounds[(int)type];
		audioShot.GetComponent<AudioSource>().Play();
		// The copy is destroyed after the clip's length in seconds; unlike the clip overload, this
		// one has no None or null check.
		Object.Destroy(audioShot, m_Sounds[(int)type].length);
		return audioShot;
	}

	public GameObject CreateAudioShot(AudioClip clip)
	{
		if (clip == null)
		{
			return null;
		}
		GameObject audioShot = Object.Instantiate(m_AudioShot, base.transform);
		audioShot.GetComponent<AudioSource>().clip = clip;
		audioShot.GetComponent<AudioSource>().Play();
		Object.Destroy(audioShot, clip.length);
		return audioShot;
	}
}
