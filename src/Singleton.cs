/*
 * Instance points to the last enabled T and is cleared when any T is disabled.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			return Singleton<T>._instance;
		}
	}

	protected void OnEnable()
	{
		Singleton<T>._instance = (this as T);
	}

	protected void OnDisable()
	{
		Singleton<T>._instance = null;
	}
}
