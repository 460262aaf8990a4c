/*
 * Implements a kettle stove object that steams while cooking and pours into cups while being
 * dragged. DoCook and FinishCook switch a looping sound and the isTempHigh flag. Update uses that
 * flag to ramp the steam emission rate up or down by 0.1 per frame. While held over a JuiceCup or
 * CoffeeCup, ActionStay fills and tints the cup and tilts the kettle toward 40 degrees. It plays
 * the pour sound once each time the kettle moves onto a cup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kettle : StoveObject
{
	public Transform smokeHolder;
	bool isStaying = false;
	bool isOnCup = false;
	float subtOffset = 0f;
	public Color liquidColor;
	public ParticleSystem ptc;
	/// <summary>
	/// The emission module acts as a handle, so writing its rate in Update changes the live
	/// particle system.
	/// </summary>
	private ParticleSystem.EmissionModule ptcEm;
	private float tempPtcEmisstionRate;
	private bool isTempHigh;

	private AudioSource m_Source = null;
	public AudioClip m_MusicSound = null;

	protected override void Start ()
	{
		base.Start();
		this.ptcEm = this.ptc.emission;
		this.tempPtcEmisstionRate = 0f;
		this.m_Source = this.GetComponent<AudioSource>();
	}

	public override void DoCook ()
	{
		this.isTempHigh = true;
		m_Source.clip = m_MusicSound;
		m_Source.loop = true;
		m_Source.Play();
	}

	public override void FinishCook ()
	{
		this.isTempHigh = false;
		m_Source.clip = null;
		m_Source.loop = false;
		m_Source.Stop();
	}

	void Update ()
	{
		if(this.isTempHigh)
		{
			// From 0, the first frame reaches 0.1, which is above 0.05, so the particles start;
			// the rate reaches about 4 after roughly 40 frames. The steps are per frame, not per
			// second.
			if(this.tempPtcEmisstionRate < 4f)
			{
				this.tempPtcEmisstionRate += 0.1f;
				if(this.tempPtcEmisstionRate > 0.05f)
				{
					this.ptc.Play();
				}
			}
		}
		else
		{
			if(this.tempPtcEmisstionRate > 0f)
			{
				// While cooling, the rate drops 0.1 per frame, and the particles stop once it
				// falls below 0.05.
				this.tempPtcEmisstionRate -= 0.1f;

				if(this.tempPtcEmisstionRate < 0.05f)
				{
					this.ptc.Stop();
				}
			}
		}
		
		this.ptcEm.rate = this.tempPtcEmisstionRate;

	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

		// Picking the kettle up stops the cooking sound.
		m_Source.clip = null;
		m_Source.loop = false;
		m_Source.Stop();
	}

	public override void ActionUp (Vector3 mousePosition)
	{
		// The pouring flags are cleared before base handling, so the next drag starts with no cup
		// under the kettle.
		this.isStaying = false;
		this.isOnCup = false;
		base.ActionUp(mousePosition);
	}

	public override void ActionStay (Vector3 mousePosition)
	{
		this.isStaying = true;
		base.ActionStay(mousePosition);

		// A ray is cast along +z from the kettle's position to find the 2D collider under it.
		Ray ray = new Ray(this.transform.position, new Vector3(0f, 0f, 1f));

		RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 1000);

		if(hit.collider != null && hit.collider.GetComponent<JuiceCup>() != null)
		{
			// The pour sound plays only when the kettle moves from no cup onto a cup, not on every
			// frame it stays there.
			if(this.isOnCup == false)
			{
				JungangJojulja._Instance.m_Sounds.PlayOneShot( SoriJongryu.WaterPouring );
			}
			
			this.isOnCup = true;
			hit.collider.GetComponent<JuiceCup>().FillUp();
			hit.collider.GetComponent<JuiceCup>().ChangeColor(this.liquidColor);
			this.subtOffset += 0.001f;
		}
		else if(hit.collider != null && hit.collider.GetComponent<CoffeeCup>() != null)
		{
			if(this.isOnCup == false)
			{
				JungangJojulja._Instance.m_Sounds.PlayOneShot( SoriJongryu.WaterPouring );
			}
			
			this.isOnCup = true;
			hit.collider.GetComponent<CoffeeCup>().FillUp();
			hit.collider.GetComponent<CoffeeCup>().ChangeColor(this.liquidColor);
			this.subtOffset += 0.001f;
		}
		else
		{
			this.isOnCup = false;
		}

		// Each frame, the z angle moves a fraction (deltaTime × 5) toward 40 over a cup and toward
		// 0 otherwise.
		this.transform.localEulerAngles = Vector3.Lerp( this.transform.localEulerAngles, new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, this.isOnCup ? 40 : 0), Time.deltaTime * 5f);
	}

	public void FillDown ()
	{
		this.subtOffset += 0.01f;
	}

	IEnumerator FillUpCo ()
	{
		yield return null;
	}
}
