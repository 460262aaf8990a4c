/*
 * Tracks levels loaded additively by name, using each name's index in the SceneList enum as its
 * level number. Start gives levelTrs one null slot per enum value, SetLevelTransform fills a slot
 * with a loaded level's root, and ActivateLevel either re-enables that root or loads the scene
 * while the slot is still empty. A button move fades to black, may show an interstitial ad, swaps
 * the levels and the characters, then fades back. An elevator move activates the target, lets the
 * camera change floors for two seconds, then hides the old level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SceneJojulja : MainComponent
{
    public enum SceneLoadType
    {
        LoadFromElevator,
        LoadFromButton
    }

    /// <summary>
    /// Indexed in SceneList order; Start replaces any list assigned beforehand.
    /// </summary>
    public List<Transform> levelTrs;


    public SceneData.StartCamPosition camStartPosition;

    /// <summary>
    /// Stays -1 until SetCurLevelNum matches a name, and GetCurLevelTransform and DeactivateLevel
    /// index with it, so a level must be set first.
    /// </summary>
    public int currentLevelNum = -1;
    public int currentFloor = 1;

    public SceneLoadType curSceneLoadType = SceneLoadType.LoadFromButton;

    public void Start()
    {
        levelTrs = new List<Transform>();
        for (var i = 0; i < Enum.GetValues(typeof(SceneList)).Length; i++)
        {
            levelTrs.Add(null);
        }
    }

    /// <summary>
    /// An unknown name does nothing; a matching one is loaded additively and becomes the current
    /// level. LoadLevel below behaves the same.
    /// </summary>
    public void LoadLevelStart(string levelName)
    {
        var names = Enum.GetNames(typeof(SceneList));

        for (var i = 0; i < names.Length; i++)
        {
            if (names[i] == levelName)
            {
                Application.LoadLevelAdditive(levelName);
                SetCurLevelNum(levelName);
            }
        }
    }

    public void LoadLevel(string levelName)
    {
        var names = Enum.GetNames(typeof(SceneList));

        for (var i = 0; i < names.Length; i++)
        {
            if (names[i] == levelName)
            {
                Application.LoadLevelAdditive(levelName);
                SetCurLevelNum(levelName);
            }
        }
    }


    public Transform GetCurLevelTransform()
    {
        // Returns null while the level's root has not yet been registered through
        // SetLevelTransform.
        return levelTrs[currentLevelNum];
    }

    public void SetLevelTransform(string levelName, Transform levelTrs)
    {
        var names = Enum.GetNames(typeof(SceneList));

        for (var i = 0; i < names.Length; i++)
        {
            if (names[i] == levelName)
            {
                this.levelTrs[i] = levelTrs;
            }
        }
    }

    public void DeactivateLevel(int levelNum)
    {
        levelTrs[levelNum].gameObject.SetActive(false);
    }

    public void ActivateLevel(int levelNum)
    {
        if (levelTrs[levelNum] != null)
        {
            levelTrs[levelNum].gameObject.SetActive(true);
            // SetSceneData is only called on this path; a level loaded in the else branch does not
            // get camStartPosition here.
            levelTrs[levelNum].GetComponent<SceneData>().SetSceneData(camStartPosition);
        }
        else
        {
            LoadLevel(LevelNumToName(levelNum));
        }
    }

    string LevelNumToName(int levelNum)
    {
        var names = Enum.GetNames(typeof(SceneList));

        return names[levelNum];
    }

    int NameToLevelNum(string levelName)
    {
        int levelNum = -1;
        var names = Enum.GetNames(typeof(SceneList));
        for (var i = 0; i < names.Length; i++)
        {
            // Without a match the result stays -1.
            if (names[i] == levelName)
                levelNum = i;
        }
        return levelNum;
    }

    public void SetCurLevelNum(string levelName)
    {
        var names = Enum.GetNames(typeof(SceneList));

        for (var i = 0; i < names.Length; i++)
        {
            if (names[i] == levelName)
            {
                currentLevelNum = i;
                // The camera's floor is set to the level index, not to currentFloor.
                JungangJojulja._Instance.m_Camera.m_CurrentFloor = i;
            }
        }
    }

    public void MoveNextLevelButton(string sceneName, SceneData.StartCamPosition camStartPosition)
    {
        this.camStartPosition = camStartPosition;
        StartCoroutine(MoveNextLevelButtonCo(sceneName));
    }
    public void MoveNextLevelElevator(string sceneName, bool isUp)
    {
        StartCoroutine(MoveNextLevelElevatorCo(sceneName, isUp));
    }


    IEnumerator MoveNextLevelButtonCo(string levelName)
    {
        curSceneLoadType = SceneLoadType.LoadFromButton;
        JungangJojulja._Instance.m_Camera.transform.parent.Find("FadeFrontSprite").GetComponent<FaderInScene>().FadeToBlack(null);
		yield return new WaitForSeconds(0.5f);
		// The ad counter only changes when ads mode is 0 and IsScenePossible accepts the level.
		// When AdCounter is 2 the ad is shown and the counter resets to 0; otherwise it goes up by
		// one, so starting from 0 the third qualifying move shows an ad.
		if ((LocalDataController.Instance.GetAdsMode() == 0) && LocalDataController.Instance.IsScenePossible(levelName))
		{
			if (JungangJojulja._Instance.AdCounter == 2)
			{
				yield return new WaitForSeconds(1.0f);

				AdmobJojulja.Instance.ShowAd();
				JungangJojulja._Instance.AdCounter = 0;

                AdmobJojulja.Instance.LoadAd();

				yield return new WaitForSeconds(0.5f);
			}
			else
            {
                JungangJojulja._Instance.AdCounter++;
            }
		}
        
        // The old level is hidden before the characters move, and the new level is activated
        // before characters are moved into it.
        DeactivateLevel(currentLevelNum);
        // Characters of other levels go into the tray, and those of this level come back.
        JungangJojulja._Instance.m_CharSelectionR.MoveCharacterToGUIAutomatic(NameToLevelNum(levelName));
        ActivateLevel(NameToLevelNum(levelName));
        JungangJojulja._Instance.m_CharSelectionR.MoveCharacterToGameAutomatic(NameToLevelNum(levelName));
        JungangJojulja._Instance.m_Camera.transform.parent.Find("FadeFrontSprite").GetComponent<FaderInScene>().FadeToAlpha(null);

        yield return new WaitForSeconds(0.5f);

        yield return null;
    }

    IEnumerator MoveNextLevelElevatorCo(string levelName, bool isUp)
    {
        curSceneLoadType = SceneLoadType.LoadFromElevator;
        // For example, going up from floor 1 makes it 2 and going down makes it 0.
        currentFloor += isUp ? 1 : -1;
        float delay = 2.0f;

        // Saved first, because when ActivateLevel falls back to LoadLevel it overwrites
        // currentLevelNum.
        int lastLevelNum = currentLevelNum;
        ActivateLevel(NameToLevelNum(levelName));
        JungangJojulja._Instance.m_Camera.ChangeFloor(isUp, delay);
        yield return new WaitForSeconds(delay);
        // The old level stays visible until the delay ends, so both levels exist during the
        // camera's floor change.
        DeactivateLevel(lastLevelNum);
        yield return null;
    }
}
