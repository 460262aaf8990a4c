/*
 * Shows the rewardedVideo placement and unlocks content only when the viewer watches to the end.
 * It unlocks either the current level's scene, recorded by its level name, or the character tied
 * to the PlayAdsButton that asked. Skipped or failed views change nothing, and nothing is shown
 * unless the placement is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : Singleton<UnityAdsController>
{
	public PlayAdsButton curPlayAds;

	public void ShowRewardOpenScene()
	{
		string myPlacementId = "rewardedVideo";
		if (Advertisement.IsReady(myPlacementId))
		{
			Advertisement.Show (myPlacementId, new ShowOptions { resultCallback = HandleResultOpenScene});
		}
	}

	void HandleResultOpenScene(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			JungangJojulja._Instance.OpenScene ();
			string sceneStringName = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform ().GetComponent<SceneData> ().levelName;

			LocalDataController.Instance.SetScenePossible (sceneStringName);
			break;
		case ShowResult.Skipped:			
			break;
		case ShowResult.Failed:
			break;
		}
	}

	public void ShowRewardOpenCharacter(PlayAdsButton PlayAds)
	{
		string myPlacementId = "rewardedVideo";
		// The button is stored before the readiness check so the result callback can reach it; it
		// is cleared only after a finished view.
		curPlayAds = PlayAds;
		if (Advertisement.IsReady(myPlacementId))
		{
			Advertisement.Show (myPlacementId, new ShowOptions { resultCallback = HandleResultOpenCharacter});
		}
	}

	void HandleResultOpenCharacter(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			JungangJojulja._Instance.localData.SetCharacterPossible (curPlayAds.cNum);
			Destroy (curPlayAds.gameObject);
            curPlayAds.character.isLocked = false;
            curPlayAds = null;
            break;
		case ShowResult.Skipped:			
			break;
		case ShowResult.Failed:
			break;
		}
	}
}
