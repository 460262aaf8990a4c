/*
 * Weather menu. PushButton is ignored while the current scene is locked; otherwise it opens or
 * closes the row of buttons under GUI/Button/WeatherButton. Opening slides the buttons out one by
 * one to evenly spaced negative X positions, and closing slides them back to zero. Opening also
 * shows an ad through AdmobJojulja when the stored ads mode is 0. The To methods switch every
 * BackgroundBlending in the current floor's BGSkyGroup to a background index, or toggle that
 * floor's rain particles along with a rain sound.
 */
using UnityEngine;
using System.Collections;

public class WeatherController : MonoBehaviour {

	Transform weatherButton;
	public float buttonSpace;

	bool isOpen;
	ParticleSystem rainPtc;

    public Transform camFrontSprite;

    public bool weatherButtonAniming;
    void Start ()
	{
		weatherButton = JungangJojulja._Instance.transform.Find ("GUI/Button/WeatherButton");
	}

	public void PushButton()
	{
		if (JungangJojulja._Instance.m_Camera.curSceneLocked)
		{
			return;
		}

		// A press during a slide changes no state, although OpenButton still shows the ad.
		if (!isOpen) {
			OpenButton ();
		} else {
			CloseButton ();
		}
	}

	public void OpenButton()
	{
		if (JungangJojulja._Instance.localData.GetAdsMode() == 0)
		{
			AdmobJojulja.Instance.ShowAdRoutine ();
		}

        if (!weatherButtonAniming)
        {
            isOpen = true;
            StartCoroutine(OpenButtonCo());
        }
	}

	public void CloseButton()
	{
        if (!weatherButtonAniming)
        {
            isOpen = false;
            StartCoroutine(CloseButtonCo());
        }
	}

	public void ToNight()
	{
		Transform skyGroup = JungangJojulja._Instance.m_Camera.GetCurrentFloorObject().transform.Find("BGSkyGroup");
		for (int i = 0; i < skyGroup.childCount; i++)
		{
			skyGroup.GetChild (i).GetComponent<BackgroundBlending> ().ChangeBg (2);
		}
	}

	public void ToDayTime()
	{
		Transform skyGroup = JungangJojulja._Instance.m_Camera.GetCurrentFloorObject().transform.Find("BGSkyGroup");
		for (int i = 0; i < skyGroup.childCount; i++)
		{
			skyGroup.GetChild (i).GetComponent<BackgroundBlending> ().ChangeBg (0);
		}
	}

	public void ToSunSet()
	{

		Transform skyGroup = JungangJojulja._Instance.m_Camera.GetCurrentFloorObject().transform.Find("BGSkyGroup");
		for (int i = 0; i < skyGroup.childCount; i++)
		{
			skyGroup.GetChild (i).GetComponent<BackgroundBlending> ().ChangeBg (1);
		}
	}

	public void ToRainyDay()
	{
		rainPtc = JungangJojulja._Instance.m_Camera.GetCurrentFloorObject().transform.Find ("RainParticle").GetComponent<ParticleSystem> ();
		// The rain state is read from the particle system itself, so the sound always follows
		// whatever the particles are doing.
		if (rainPtc.isPlaying)
		{
			transform.Find("RainSound").GetComponent<AudioSource>().Stop();
			rainPtc.Stop ();
		}
		else
		{
			transform.Find("RainSound").GetComponent<AudioSource>().Play();
			rainPtc.Play ();
		}
	}

	IEnumerator OpenButtonCo()
	{
        weatherButtonAniming = true;
		for (int i = 0; i < weatherButton.childCount; i++)
		{
			yield return new WaitForSeconds (0.2f);
			GameObject curButton = weatherButton.GetChild (i).gameObject;
			curButton.GetComponent<BoxCollider> ().enabled = true;
			// Child i goes to X = -buttonSpace * (i + 1); with buttonSpace 1.5, the first three
			// buttons end at -1.5, -3 and -4.5.
			float curTargetX = buttonSpace * (i + 1);
			TweenPosition.Begin (curButton, 0.3f, new Vector3 (-curTargetX, curButton.transform.localPosition.y, curButton.transform.localPosition.z));
		}
        weatherButtonAniming = false;
        yield return null;
	}

	IEnumerator CloseButtonCo()
	{
        weatherButtonAniming = true;
        // Closing walks the children last to first, so the farthest button retracts first, each
        // starting 0.2 seconds after the previous one.
        for (int i = weatherButton.childCount; i > 0; i--)
		{
			yield return new WaitForSeconds (0.2f);
			GameObject curButton = weatherButton.GetChild (i - 1).gameObject;
			curButton.GetComponent<BoxCollider> ().enabled = false;
			float curTargetX = buttonSpace * i;
			TweenPosition.Begin (curButton, 0.3f, new Vector3 (0, curButton.transform.localPosition.y, curButton.transform.localPosition.z));
		}
        weatherButtonAniming = false;
        yield return null;
	}
}
