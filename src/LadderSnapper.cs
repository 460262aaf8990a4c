/*
 * Lets a character be attached to a ladder. When a pressed Snapper that is also a Juingong enters
 * the trigger, it gets two actions keyed by this ladder. On release (Up), the character is
 * parented to slot, reset, given no gravity or orders, and set climbing. On the next press (Down),
 * it returns to CharInitHolder with gravity and orders restored, and the ladder goes back to its
 * start position. Leaving the trigger while pressed removes both actions.
 */
using UnityEngine;

public class LadderSnapper : MonoBehaviour
{
	Animation anim;
	public Juingong curJuingong;
	public Transform slot;
	/// <summary>
	/// Recorded in Start and restored by the Down action.
	/// </summary>
	private Vector3 initPos;

	void Start ()
	{
		this.anim = GetComponent<Animation>();
		this.initPos = this.transform.localPosition;
	}

	protected void OnTriggerEnter2D (Collider2D c)
	{
		Snapper go = c.GetComponent<Snapper>();

		if(go == null || go.m_Pressed == false)	return;
		// Only characters snap; other snappers are ignored on entry.
		if(c.GetComponent<Juingong>() == null) return;

		AddSnappEvent( go );
	}

	protected virtual void OnTriggerStay2D (Collider2D c)
	{
		Snapper go = c.GetComponent<Snapper>();
		
		if(go == null || go.m_Pressed == false)	return;
		if(c.GetComponent<Juingong>() == null) return;
	}

	protected virtual void OnTriggerExit2D (Collider2D c)
	{
		Snapper go = c.GetComponent<Snapper>();

		// Exit removes the actions for any pressed snapper. Removal is keyed by this ladder's
		// gameObject, the same key used when adding.
		if(go == null || go.m_Pressed == false)	return;

		RemoveSnapDelegate( go );
	}
	
	protected virtual void AddSnappEvent (Snapper go)
	{
		if(go.GetComponent<Juingong>() == null) return;

		ActionDelegate actionUpDel = new ActionDelegate(()=> {
			//miniunitychan의 위치를 지정한 사다리의 위치에 오게 한다.
			this.curJuingong = go.GetComponent<Juingong>();
			// While on the ladder, the character cannot take orders or fall.
			this.curJuingong.m_CanOrder = false;
			this.curJuingong.m_UseGravity = false;
			go.transform.parent = slot.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			this.curJuingong.isUsingLocalRotation = false;
			this.curJuingong.transform.localRotation = Quaternion.identity;

			this.anim.Play("LadderOn");
			this.curJuingong.SetAnimatorState("Climbing", true);
		});
		
		ActionDelegate actionDownDel = new ActionDelegate(()=> {
			// The Up action is removed first, so releasing again does not snap the character back
			// onto the ladder.
			this.curJuingong.GetComponent<Snapper>().RemoveEvent( ActionType.Up, this.gameObject );
			this.curJuingong.transform.parent = JungangJojulja._Instance.CharInitHolder;
			this.curJuingong.m_CanOrder = true;
			this.curJuingong.m_UseGravity = true;

			this.transform.localPosition = this.initPos;
			this.curJuingong.SetAnimatorState("Climbing", false);
		});

		go.AddEvent(ActionType.Up, this.gameObject, actionUpDel, 1f);
		go.AddEvent(ActionType.Down, this.gameObject, actionDownDel, 1f);
	}

	protected virtual void RemoveSnapDelegate (Snapper go)
	{
		JungryuckMulchae jungryuck = go.GetComponent<JungryuckMulchae>();
		
		go.RemoveEvent( ActionType.Up, this.gameObject );
		go.RemoveEvent( ActionType.Down, this.gameObject );
	}
}
