/*
 * Parks a pressed character or object under holderPos when it is dropped inside this trigger, and
 * lets it go when it is picked up again. Entering the trigger arms an Up handler on the object,
 * keyed on the object itself. That handler reparents the object, turns off its gravity and, for a
 * Juingong, blocks orders and plays m_StateName; it then arms a Down handler that undoes all of
 * this. Leaving the trigger while still pressed removes both handlers.
 */
using UnityEngine;

public class SmallHouse : MonoBehaviour
{
	public Transform holderPos;

	public string m_StateName;

	protected void OnTriggerEnter2D(Collider2D c)
	{
		// Only ArmsUpMount or Juingong colliders pass; a Balloon, or a Juingong that is not a
		// child, is turned away.
		if (c.GetComponent<ArmsUpMount>() == null && c.GetComponent<Juingong>() == null)
		{
			return;
		}
		if (c.GetComponent<Balloon>() != null)
		{
			return;
		}
		if (c.GetComponent<Juingong>() != null && !c.GetComponent<Juingong>().isChild)
		{
			return;
		}
		EdongMulchae component = c.GetComponent<EdongMulchae>();
		if (component != null && component.m_Pressed)
		{
			AddSnappEvent(component);
		}
	}

	protected virtual void OnTriggerExit2D(Collider2D c)
	{
		if (c.GetComponent<ArmsUpMount>() == null && c.GetComponent<Juingong>() == null)
		{
			return;
		}
		if (c.GetComponent<Balloon>() != null)
		{
			return;
		}
		if (c.GetComponent<Juingong>() != null && !c.GetComponent<Juingong>().isChild)
		{
			return;
		}
		EdongMulchae component = c.GetComponent<EdongMulchae>();
		if (component != null && component.m_Pressed)
		{
			RemoveSnapDelegate(component);
		}
	}

	protected virtual void AddSnappEvent(EdongMulchae go)
	{
		go.AddEvent(ActionType.Up, go.gameObject, delegate
		{
			go.transform.parent = holderPos;
			go.GetComponent<JungryuckMulchae>().m_UseGravity = false;
			// Keeps the local x but zeroes y and z, so local (2.4, 0.7, -1) after reparenting
			// becomes (2.4, 0, 0).
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0f, 0f);
			if (go.GetComponent<Juingong>() != null)
			{
				go.GetComponent<JungryuckMulchae>().m_CanOrder = false;
				go.GetComponent<Juingong>().SetAnimatorState(m_StateName, true);
				go.GetComponent<Juingong>().SetAnimationCurState(m_StateName);
			}
			go.AddEvent(ActionType.Down, go.gameObject, delegate
			{
				go.GetComponent<JungryuckMulchae>().m_UseGravity = true;
				go.transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
				// Clears both handlers, this one included, so the object has to enter the trigger
				// again before another drop parks it.
				RemoveSnapDelegate(go.GetComponent<EdongMulchae>());
				if (go.GetComponent<Juingong>() != null)
				{
					go.GetComponent<Juingong>().SetAnimatorState(m_StateName, false);
					go.GetComponent<Juingong>().SetAnimationCurState("Idle");
					go.GetComponent<JungryuckMulchae>().m_CanOrder = true;
				}
			}, 1f);
		}, 1f);
	}

	protected virtual void RemoveSnapDelegate(EdongMulchae go)
	{
		JungryuckMulchae component = go.GetComponent<JungryuckMulchae>();
		go.RemoveEvent(ActionType.Up, go.gameObject);
		go.RemoveEvent(ActionType.Down, go.gameObject);
	}
}
