/*
 * A medicine item built on ArmsUpMount, with fields for its type, portion sprite and disease
 * number. Box-type medicine opens in two steps: OpenBoxTypeCo marks boxOpen, shows boxOpenA with a
 * particle and a bang, and 0.6 seconds later shows boxOpenB the same way. OpenBoxTypeDirectly
 * jumps straight to boxOpenB with one particle, no sound and without setting boxOpen. Bottle-type
 * medicine plays bottleParticle for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Medicine : ArmsUpMount
{
	public MedicineType medicineType;

	public Sprite portionSprite;

	public int dieseaseNumber;

	//type B
	public Sprite boxOpenA, boxOpenB;

	public bool boxOpen = false;

	//type A
	public Sprite bottleASprite;

	public ParticleSystem bottleParticle;

	public void DoOpenBoxTypeCo()
	{
		StartCoroutine(OpenBoxTypeCo());
	}
	public void OpenBoxTypeDirectly()
	{
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.position + new Vector3(0, 0, -0.2f), 2);
		GetComponent<SpriteRenderer>().sprite = boxOpenB;
	}

	IEnumerator OpenBoxTypeCo()
	{
		boxOpen = true;
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.position + new Vector3(0, 0, -0.2f), 2);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bang);
		GetComponent<SpriteRenderer>().sprite = boxOpenA;
		yield return new WaitForSeconds(0.6f);
		JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.position + new Vector3(0, 0, -0.2f), 2);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bang);
		GetComponent<SpriteRenderer>().sprite = boxOpenB;
		yield return 0;
		
	}


	public void DoEmitParticle()
	{
		StartCoroutine(EmitParticle());
	}
	

	IEnumerator EmitParticle()
	{
		bottleParticle.Play();
		yield return new WaitForSeconds(1);
		bottleParticle.Stop();
		yield return 0;
	}
	

	
}
