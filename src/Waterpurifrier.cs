/*
 * Water dispenser. EmitCup spawns a cup under cupHolder and tweens it down. DoUseWaterCo runs a
 * beep, a one-second pause, then one second of flow. During the flow, Update lowers the water
 * sprite's _worldY shader value each frame while the light sprite and bubble particles show.
 */
using UnityEngine;
using System.Collections;

public class Waterpurifrier : MonoBehaviour {

	public GameObject cupObj;
	Transform cupHolder;

	public Transform bubbleTrs;
	public SpriteRenderer waterSprite;
	public SpriteRenderer waterLitSprite;

	bool isUsingWater;

	float subtOffset = 0;
	float initialOffset = 7;
    
	public void Start()
	{
		cupHolder = transform.Find ("cupHolder");
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		waterSprite.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
		// _worldY starts at the object's Y plus 7, minus whatever offset has accumulated.
		block.SetFloat("_worldY",transform.position.y + initialOffset - subtOffset);
		waterSprite.GetComponent<SpriteRenderer>().SetPropertyBlock(block);
	}

	public void EmitCup()
	{
		GameObject go = Instantiate (cupObj, cupHolder);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3 (1.242205f, 1.242205f, 1.242205f);
		TweenPosition.Begin (go,0.3f,new Vector3(0,-0.5f,0));
	}

	public void DoUseWaterCo()
	{
		StartCoroutine (UseWaterCo ());
	}

	void Update()
	{
		if (isUsingWater)
		{
			// Each flowing frame subtracts 0.005 more; for example, 60 frames lower the value by
			// 0.3. The offset accumulates across uses.
			subtOffset += 0.005f;
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			// The property block is read back first so other per-renderer properties already set
			// survive the write.
			waterSprite.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
			block.SetFloat("_worldY",transform.position.y + initialOffset - subtOffset);
			waterSprite.GetComponent<SpriteRenderer>().SetPropertyBlock(block);
		}
	}

	IEnumerator UseWaterCo()
	{
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterpurifrierBeep);
		yield return new WaitForSeconds (1f);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.CoffeeMachine);

		isUsingWater = true;
		waterLitSprite.enabled = true;
		JungangJojulja._Instance.m_Particles.CreateParticle (ParticleJongryu.BubbleParticle, bubbleTrs.position,4);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bubble);
        yield return new WaitForSeconds (1f);
		isUsingWater = false;
		waterLitSprite.enabled = false;
		yield return null;
	}
}
