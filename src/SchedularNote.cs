/*
 * Each tap plays a paper sound and toggles the child named drawEasel on or off.
 */
using UnityEngine;

public class SchedularNote : BaneungMulchae
{
	private bool isEaselOn;

	public override void ActionDown(Vector3 mousePosition)
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ReserVationPaper);
		// The flag, not the child's active state, decides which way to toggle.
		if (!this.isEaselOn)
		{
			this.isEaselOn = true;
			base.transform.Find("drawEasel").gameObject.SetActive(true);
		}
		else
		{
			this.isEaselOn = false;
			base.transform.Find("drawEasel").gameObject.SetActive(false);
		}
	}
}
