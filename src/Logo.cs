/*
 * Plays a timed splash: after one second the child named Fade fades to black, and one second later
 * the Intro scene loads in the background and is activated once loading reaches 0.9.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
	Transform Fade;
	private AsyncOperation async;

	public void Start()
	{
		Fade = transform.Find("Fade");

		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		yield return new WaitForSeconds(1f);
		Fade.GetComponent<Fader>().FadeToBlack(null);
		yield return new WaitForSeconds(1f);
		async = Application.LoadLevelAsync("Intro");
		async.allowSceneActivation = false;

		while(!async.isDone && async.progress < 0.9f) {
			yield return null;
		}

		async.allowSceneActivation = true;
	}
}
