/*
 * Toggles the kettle lid on each press, after base handling, by playing the open or close clip.
 */
using UnityEngine;

public class KettleTop : BaneungMulchae
{
	public bool isOpen = false;
	public Animation anim;

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
		if(this.isOpen) {
			this.isOpen = false;
			this.anim.Play("KettleClose");
		} else {
			this.isOpen = true;
			this.anim.Play("KettleOpen");
		}
	}
}
