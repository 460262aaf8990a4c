/*
 * Draggable bottle that pours into cups. While it is held over a JuiceCup or CoffeeCup, it fills
 * that cup, tilts, and lowers its own liquid line. The level is kept in subtOffset, which
 * ActionStay and FillDown raise. Update turns it each frame into the _worldY value on the
 * juiceLiquid sprite's property block.
 */
using UnityEngine;
using System.Collections;

public class JuiceBottle : BaneungMulchae 
{
	private bool isOnCup = false;
	private bool isStaying = false;

	private float subtOffset = 0f;
	private float initialOffset = 0.5f;

	public Color liquidColor;

	public void Awake()
	{
		// Starts _worldY at 1 until the first Update writes the tracked level.
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		
		transform.Find("juiceLiquid").GetComponent<SpriteRenderer>().GetPropertyBlock(block);
		block.SetFloat("_worldY", 1f);
		transform.Find("juiceLiquid").GetComponent<SpriteRenderer>().SetPropertyBlock(block);
	}

	public override void ActionUp (Vector3 mousePosition)
	{
		isStaying = false;
		isOnCup = false;
		base.ActionUp (mousePosition);
	}

	public override void ActionStay (Vector3 mousePosition)
	{
		isStaying = true;
		base.ActionStay (mousePosition);

		// Casts along +z from just above the bottle, so the first 2D collider under that point
		// decides which cup, if any, is being poured into.
		Ray ray = new Ray (transform.position + new Vector3(0, 0.1f,0), new Vector3(0,0,1));
		RaycastHit2D result = Physics2D.GetRayIntersection (ray, 1000);
		if (result.collider != null && result.collider.GetComponent<JuiceCup> () != null) 
		{
			// juice
			if(!isOnCup)
			{
				// The sound plays only on the first frame over a cup, because isOnCup stays true
				// until the bottle leaves the cup or is released.
				JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
			}
			isOnCup = true;
			result.collider.GetComponent<JuiceCup>().FillUp();
			result.collider.GetComponent<JuiceCup>().ChangeColor(liquidColor);
			subtOffset += 0.001f;
		}
		else if (result.collider != null && result.collider.GetComponent<CoffeeCup>() != null) 
		{
			//coffee
			if(!isOnCup)
			{
				JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
			}
			isOnCup = true;
			result.collider.GetComponent<CoffeeCup>().FillUp();
			subtOffset += 0.001f;
		}
		else
		{
			isOnCup = false;
		}

		// Eases the z angle toward 40 degrees over a cup and back to 0 elsewhere.
		transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3 (transform.localEulerAngles.x,transform.localEulerAngles.y,isOnCup ? 40 : 0), Time.deltaTime * 15);
	}

	public void FillDown()
	{
		subtOffset +=  0.01f;
	}

	public virtual void Update()
	{
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		
		transform.Find("juiceLiquid").GetComponent<SpriteRenderer>().GetPropertyBlock(block);
		// Example: at y = 2 after 100 pouring frames, subtOffset is 0.1 and _worldY is 2 + 0.5 -
		// 0.1 = 2.4.
		block.SetFloat("_worldY", transform.position.y + initialOffset - subtOffset);
		transform.Find("juiceLiquid").GetComponent<SpriteRenderer>().SetPropertyBlock(block);
	}

	private IEnumerator FillUpCo()
	{
		yield return null;
	}
}
