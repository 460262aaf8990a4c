using UnityEngine;

/// <summary>
/// Work outfit that JuingongTrigger swaps with a character's clothes. While isChanged the item
/// shows the clothes the character took off, in the character's top and bottom colours; otherwise
/// it shows the work outfit.
/// </summary>
public class WorkingClothes : MonoBehaviour
{
	public bool isTypeA = true;
	public bool isChanged;

	public Sprite workingSprite;
	public Sprite originSprite;
	public SpriteRenderer top;
	public SpriteRenderer bottom;

	public void ChangeClothes(Color topColor, Color bottomColor)
	{
		GetComponent<SpriteRenderer>().sprite = isChanged ? originSprite : workingSprite;
		top.color = isChanged ? topColor : Color.white;
		bottom.color = isChanged ? bottomColor : Color.white;
	}
}
