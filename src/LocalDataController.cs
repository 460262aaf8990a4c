/*
 * Keeps one instance that persists across scenes and reads and writes unlock state through
 * EncryptedPlayerPrefs, after setting that class's five keys in Awake. Each flag is stored as an
 * int where 1 means set, and the ads mode, all-open, per-scene and per-character flags each use
 * their own key.
 */
using UnityEngine;

public class LocalDataController : MonoBehaviour
{
	public static LocalDataController Instance;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Only the duplicate component is destroyed, not its GameObject, and the key setup
			// below still runs for it.
			Destroy(this);
		}
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "PLACEHOLDER_KEY_0";
		EncryptedPlayerPrefs.keys[1] = "PLACEHOLDER_KEY_1";
		EncryptedPlayerPrefs.keys[2] = "PLACEHOLDER_KEY_2";
		EncryptedPlayerPrefs.keys[3] = "PLACEHOLDER_KEY_3";
		EncryptedPlayerPrefs.keys[4] = "PLACEHOLDER_KEY_4";
	}



	void Start()
	{


	}



	public int GetAdsMode()
	{
		return EncryptedPlayerPrefs.GetInt("AdsSet", 0);
	}

	public void SetAdsMode(int i)
	{
		EncryptedPlayerPrefs.SetInt("AdsSet", i);
	}

	public bool IsAllOpened()
	{
		if (EncryptedPlayerPrefs.GetInt("allOpen", 0) == 1) return true;
		return false;
	}
	public void SetAllPossible()
	{
		EncryptedPlayerPrefs.SetInt("allOpen", 1);
	}
	public bool IsScenePossible(string sceneName)
	{
		// Four scenes are always open; otherwise ads mode 1 opens every scene, and failing that
		// the scene's own saved flag decides.
		if (sceneName == "Garden" || sceneName == "DoctorOffice" || sceneName == "Robby" || sceneName == "XRay") return true;
		if (GetAdsMode() == 1) return true;
		if (EncryptedPlayerPrefs.GetInt(sceneName, 0) == 1) return true;
		return false;
		
	}
	public void SetScenePossible(string sceneName)
	{
		EncryptedPlayerPrefs.SetInt(sceneName, 1);
	}
	public bool IsCharacterPossible(int i)
	{
		// The key is "Juingong" followed by the index, so character 3 uses "Juingong3".
		if (EncryptedPlayerPrefs.GetInt("Juingong"+i.ToString(),0) == 1) return true;
		return false;
	}
	public void SetCharacterPossible(int i)
	{
		EncryptedPlayerPrefs.SetInt("Juingong" + i.ToString(), 1);
	}
}
