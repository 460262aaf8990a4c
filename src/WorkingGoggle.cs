using UnityEngine;

/// <summary>
/// Goggles that EyeTrigger puts on a character; they show another sprite while worn.
/// </summary>
public class WorkingGoggle : MonoBehaviour
{
	public Sprite wornSprite;
	public Sprite unwornSprite;

	public void ChangeGoggleSprite(bool worn)
	{
		GetComponent<SpriteRenderer>().sprite = worn ? wornSprite : unwornSprite;
	}
}
