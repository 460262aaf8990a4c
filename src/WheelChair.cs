/*
 * Draggable wheelchair that plays a dragging or idle animation and a sound on press and release,
 * and shifts a rider's BoxCollider2D offset.
 */
using UnityEngine;

public class WheelChair : BwhalsungMulchae {

	public bool isInCharacter;
	public Juingong currentJuingong;

    public Animation anim;
    public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
        anim.Play("WheelchairDragging");
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TouchMetal);
	}

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        anim.Play("WheelchairIdle");
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TouchUpWheelChair);
    }

    public void OffCharacter(Juingong juingong)
	{
		currentJuingong = juingong;
		Vector2 pos = currentJuingong.GetComponent<BoxCollider2D> ().offset;
		// OffCharacter raises the collider offset by 3 for a child and by 6 otherwise, and
		// OnCharacter lowers it by the same amount. The calls must therefore pair; for an adult
		// starting at 1.0 the offset goes 1.0, then 7.0, then 1.0.
		currentJuingong.GetComponent<BoxCollider2D> ().offset = new Vector2 (pos.x, pos.y + (currentJuingong.isChild ? 3 : 6));
	}

	public void OnCharacter()
	{
		if (currentJuingong != null)
		{
			Vector2 pos = currentJuingong.GetComponent<BoxCollider2D> ().offset;
			currentJuingong.GetComponent<BoxCollider2D> ().offset = new Vector2 (pos.x, pos.y - (currentJuingong.isChild ? 3 : 6));
			currentJuingong = null;
		}
	}
}
