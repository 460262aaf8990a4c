/*
 * Cup whose liquid child is stretched vertically to show how full it is; pourers call FillUp and
 * ChangeColor once per frame.
 */
using UnityEngine;
using System.Collections;

public class JuiceCup : BaneungMulchae 
{
	private Transform juice;
	private Color curColor = Color.white;

	private float maxY = 0.15f;

	public void FillUp()
	{
		// Steps the scale by 0.01 per call, so about 100 calls take an empty cup to the cap of 1.
		if (transform.Find ("liquid").localScale.y < 1)
		{
			transform.Find ("liquid").localScale = new Vector3 (1, transform.Find ("liquid").localScale.y + 0.01f, 1);
		}
	}

	public void FillDown()
	{
		if (transform.Find ("liquid").localScale.y > 0)
		{
			transform.Find ("liquid").localScale = new Vector3 (1, transform.Find ("liquid").localScale.y - 0.01f, 1);
		}
	}

	public void ChangeColor(Color color)
	{
		// Moves the stored color a fraction deltaTime*5 toward the target on each call, so the
		// tint blends in over several frames instead of switching at once.
		curColor = Color.Lerp (curColor, color, Time.deltaTime * 5);
		transform.Find ("liquid").Find("liquid").GetComponent<SpriteRenderer> ().color = curColor;
	}

	public override void ActionUp (Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);

		Ray ray = new Ray (transform.position, new Vector3(0,0,1));
		RaycastHit2D result = Physics2D.GetRayIntersection (ray, 1000);
	}

	public void DoFillUpCo()
	{
		// Tweens the liquid's scale to full over one second.
		StartCoroutine (FillUpCo ());
	}

	private IEnumerator FillUpCo()
	{
		TweenScale.Begin(transform.Find ("liquid").gameObject, 1, new Vector3 (1, 1, 1));
		yield return null;
	}

	private IEnumerator FillUpCompleteCo()
	{
		Vector3 originPos = transform.Find ("liquid").localPosition;
		TweenPosition.Begin (transform.Find ("liquid").gameObject, 0.2f, new Vector3(originPos.x, maxY, originPos.z));
		yield return null;
	}
}
