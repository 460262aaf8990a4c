/*
 * Mountable item that adds one public sprite field, EatedSprite, to its base.
 */
using UnityEngine;

public class VendingEatItem : ArmsUpMount {

	public Sprite EatedSprite;

}
