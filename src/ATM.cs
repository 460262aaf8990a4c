/*
 * Plays a PIN-entry style sequence when touched, then drops a money object out of the machine. A
 * touch runs the base handling and starts a coroutine. The coroutine lights four asterisk children
 * one at a time with a beep each, blinks the asterisks and the light sprite, then calls EmitMoney.
 * EmitMoney spawns a copy of the money prefab under holder and tweens it downward. Each touch
 * starts its own coroutine, so touches during a running sequence overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ATM : BaneungMulchae
{
	public GameObject moneyObj;
	public Transform holder;
	/// <summary>
	/// Needs at least four children, because the coroutine addresses children 0 to 3 by index.
	/// </summary>
	public Transform asteriskTrs;
	public Transform lightSpriteTrs;

	protected override void Start()
	{
		base.Start();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		StartCoroutine(TouchToEmitMoneyCo());
	}

	public void EmitMoney()
	{
		GameObject money = Instantiate(moneyObj, holder);
		// The copy starts at the holder's origin with unit local scale, so the tween target is
		// relative to holder: the money slides 0.5 units down over 0.3 seconds.
		money.transform.localPosition = Vector3.zero;
		money.transform.localScale = new Vector3(1, 1, 1);

		TweenPosition.Begin(money, 0.3f, new Vector3(0, -0.5f, 0));
	}

	private IEnumerator TouchToEmitMoneyCo()
	{
		asteriskTrs.GetChild(0).gameObject.SetActive(true);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmBeep);
		yield return new WaitForSeconds(0.5f);

		asteriskTrs.GetChild(1).gameObject.SetActive(true);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmBeep);
		yield return new WaitForSeconds(0.5f);

		asteriskTrs.GetChild(2).gameObject.SetActive(true);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmBeep);
		yield return new WaitForSeconds(0.5f);

		asteriskTrs.GetChild(3).gameObject.SetActive(true);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmBeep);
		yield return new WaitForSeconds(0.5f);

		// After four beeps 0.5 s apart (2 s in all), the processing sound starts and the display
		// blinks off, on, then off in 0.25 s steps.
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.AtmIng);

		asteriskTrs.GetChild(0).gameObject.SetActive(false);
		asteriskTrs.GetChild(1).gameObject.SetActive(false);
		asteriskTrs.GetChild(2).gameObject.SetActive(false);
		asteriskTrs.GetChild(3).gameObject.SetActive(false);
		lightSpriteTrs.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		asteriskTrs.GetChild(0).gameObject.SetActive(true);
		asteriskTrs.GetChild(1).gameObject.SetActive(true);
		asteriskTrs.GetChild(2).gameObject.SetActive(true);
		asteriskTrs.GetChild(3).gameObject.SetActive(true);
		lightSpriteTrs.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		asteriskTrs.GetChild(0).gameObject.SetActive(false);
		asteriskTrs.GetChild(1).gameObject.SetActive(false);
		asteriskTrs.GetChild(2).gameObject.SetActive(false);
		asteriskTrs.GetChild(3).gameObject.SetActive(false);
		lightSpriteTrs.gameObject.SetActive(false);

		// Money appears while the display is dark. The light sprite returns 0.25 s later, and the
		// asterisks stay hidden for the next touch.
		EmitMoney();

		yield return new WaitForSeconds(0.25f);
		lightSpriteTrs.gameObject.SetActive(true);

		yield return 0;
	}
}
