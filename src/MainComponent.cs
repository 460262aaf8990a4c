using UnityEngine;

/// <summary>
/// Base hooks with empty defaults; subclasses override the ones they need.
/// </summary>
public class MainComponent : MonoBehaviour {

	// Use this for initialization
	public virtual void Init () {
		
	}

	public virtual void LateInit()
	{

	}
}
