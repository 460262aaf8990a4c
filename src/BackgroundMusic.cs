using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
	public AudioClip[] backgroundBg;
	AudioSource bgSource = null;
	// Start is called before the first frame update
	void Start()
	{
		bgSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// The volume is set after Play starts, so the first frame may play at the old volume.
	/// </summary>
	public void ChangeBg(AudioClip backgroundBG,float volume)
	{
		bgSource.clip = backgroundBG;
		bgSource.Play();
		bgSource.volume = volume;
	}
}
