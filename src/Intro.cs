using UnityEngine;

/// <summary>
/// The intro's Play button: the first time it loads the game through Loading; loaded over the main
/// scene (Home or the back key) it hands the scene back and removes itself.
/// </summary>
public class Intro : MonoBehaviour
{
	public void Play()
	{
		if (JungangJojulja._Instance != null && JungangJojulja._Instance.isInIntro)
		{
			JungangJojulja._Instance.isInIntro = false;
			JungangJojulja._Instance.InitScene();
			Destroy(gameObject);
		}
		else
		{
			Application.LoadLevel("Loading");
		}
	}
}
