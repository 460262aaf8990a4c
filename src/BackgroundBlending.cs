/*
 * Fades the background sprite and a front sprite to the day, sunset or night colors over about one
 * second. ChangeBg ignores requests while a fade runs, and indices other than 0 to 2 do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundBlending : MonoBehaviour
{
	public Color DayTimeColor;
	public Color SunsetColor;
	public Color NightColor;
    public Color DayTimeFrontColor;
    public Color SunsetFrontColor;
    public Color NightFrontColor;
	Material bgMat;
	Texture curTex;
	public Transform camfrontSprite;

	bool isAnimating = false;
	public void ChangeBg(int idx)
	{
		if (isAnimating)
			return;

		switch (idx)
		{
			case 0: StartCoroutine(MoveAnimationCo(1f, DayTimeColor, DayTimeFrontColor)); break;
			case 1: StartCoroutine(MoveAnimationCo(1f, SunsetColor, SunsetFrontColor)); break;
			case 2: StartCoroutine(MoveAnimationCo(1f, NightColor, NightFrontColor)); break;
		}
	}

	IEnumerator MoveAnimationCo(float time, Color color,Color frontColor)
	{
		isAnimating = true;
		float i = 0;
		float rate = 1 / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			// Each frame lerps from the current color rather than the start color by a growing i.
			// The fade therefore eases out and lands on the target when i reaches 1.
			Color tgFrontColor = Color.Lerp(camfrontSprite.GetComponent<SpriteRenderer>().color, frontColor, i);
			camfrontSprite.GetComponent<SpriteRenderer>().color = tgFrontColor;

			// Looks up the "bg" child by name every frame, and it must have a SpriteRenderer.
			Color tgColor = Color.Lerp(transform.Find("bg").GetComponent<SpriteRenderer>().color, color, i);
			transform.Find("bg").GetComponent<SpriteRenderer>().color = tgColor; 
			yield return 0;
		}
		isAnimating = false;
		yield return 0;
	}
}
