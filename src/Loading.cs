/*
 * Shows a loading screen: it fades the child named Fade, waits a second, then loads the scene
 * named Scene in the background with activation held back. It fades to black once progress passes
 * 0.3 and activates the scene when progress reaches 0.9.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	Transform Fade;

	AsyncOperation async;

	public void Start()
	{
		Fade = transform.Find("Fade");

		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		Fade.GetComponent<Fader>().FadeToAlpha(null);
		yield return new WaitForSeconds(1f);


		async = Application.LoadLevelAsync("Scene");
		async.allowSceneActivation = false;

		// While activation is held, Unity stops progress at 0.9 until allowSceneActivation is set,
		// so this loop ends there.
		while (!async.isDone && async.progress < 0.9f)
		{
			if (async.progress > 0.3f)
			{
				Fade.GetComponent<Fader>().FadeToBlack(null);
			}
			yield return null;

		}
		async.allowSceneActivation = true;
	}
}
