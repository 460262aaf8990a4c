// Replacement of the NGUI members the game's scripts use (not NGUI): the UI widgets, which only
// hold their colour, text and sprite (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UIBasicSprite : UIWidget
{
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }
}
