/*
 * Plays sound effects through the shared JungangJojulja sound manager, one handler per action.
 * pain is set per character, and LaughA picks a random laugh from laughNameList.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class SpineEventHandler : MonoBehaviour
{
	public List<SoriJongryu> laughNameList;

	public SoriJongryu pain;

	[SpineEvent("", "", true, false)]
	public string soundEventName = "audio";

	private void Start()
	{
	}

	private void PlayBallA()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.BallUp);
	}

	private void PlayBallB()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.BallCatch);
	}

	private void OnBoard2A()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Jump);
	}

	private void DrinkActionA()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Drink);
	}

	private void DrinkActionB()
	{
		// Uses the per-character pain sound, as SyringeActionA does.
		JungangJojulja._Instance.m_Sounds.PlayOneShot(pain);
	}

	private void PlayInthePoolA()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Jump);
	}

	private void SyringeActionA()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(pain);
	}

	private void LaughA()
	{
		int count = laughNameList.Count;
		// Random.Range with ints excludes the upper bound, so with three laughs index is 0, 1 or
		// 2; it is picked before the roll decides whether anything plays.
		int index = Random.Range(0, count);
		// roll is 0 to 5, so a laugh plays only for 3, 4 or 5, half the time. An empty
		// laughNameList fails only when a laugh would play.
		int roll = Random.Range(0, 6);
		if (roll > 2)
		{
			JungangJojulja._Instance.m_Sounds.PlayOneShot(laughNameList[index]);
		}
	}
}
