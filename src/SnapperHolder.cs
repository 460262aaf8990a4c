/*
 * Holds one Snapper at a time. A pressed Snapper entering the trigger gets an Up handler keyed on
 * this holder. Releasing it there turns off its gravity and orders, parents it here and tweens it
 * to its offset. Leaving while pressed, or RemoveSnapHolder, runs the release path, which
 * reparents it and clears m_SnapObject and m_HoldingObject. Subclasses hook OnSnapped and
 * OnReleased.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class SnapperHolder : BaneungMulchae
{
	public Vector3 m_MyOffset;

	public List<string> m_SnapTags = new List<string>();

	public bool m_HoldingObject;

	public string m_SnapName;

	public Snapper m_SnapObject;

	private int m_TriggerEnter;

	private float m_Timer;

	protected override void Start()
	{
		base.Start();
		// A Snapper assigned in the scene starts out snapped, without sound, and gets an Up
		// handler so that dropping it again re-snaps it while it is still assigned.
		if (m_SnapObject != null)
		{
			m_SnapObject.m_InTrigger++;
			SnapDelegate(m_SnapObject, withsound: false);
			m_SnapObject.AddEvent(ActionType.Up, base.gameObject, delegate
			{
				if (m_SnapObject != null)
				{
					SnapDelegate(m_SnapObject);
				}
			}, 1f);
		}
		GetComponent<Rigidbody2D>().isKinematic = true;
	}

	protected virtual void OnTriggerEnter2D(Collider2D c)
	{
		// A non-empty tag list takes priority; the collider's name is compared to m_SnapName only
		// when there are no tags.
		if (m_SnapTags.Count > 0)
		{
			if (!m_SnapTags.Contains(c.tag))
			{
				return;
			}
		}
		else if (m_SnapName != c.name)
		{
			return;
		}
		if (m_HoldingObject)
		{
			return;
		}
		Snapper snapper = c.GetComponent<Snapper>();
		if (snapper == null || !snapper.m_Pressed || HasChild(snapper.transform))
		{
			return;
		}
		// Refuses to snap the object this holder itself hangs from, whether it is the direct
		// parent or one level up.
		if (base.transform.parent == c.transform || base.transform.parent.parent == c.transform)
		{
			return;
		}
		AddSnappEvent(snapper);
	}

	protected virtual void OnTriggerStay2D(Collider2D c)
	{
	}

	protected virtual void OnTriggerExit2D(Collider2D c)
	{
		if (m_SnapTags.Count > 0)
		{
			if (!m_SnapTags.Contains(c.tag))
			{
				return;
			}
		}
		else if (m_SnapName != c.name)
		{
			return;
		}
		Snapper snapper = c.GetComponent<Snapper>();
		if (snapper != null && snapper.m_Pressed)
		{
			RemoveSnapDelegate(snapper);
		}
	}

	protected virtual void AddSnappEvent(Snapper go)
	{
		go.AddEvent(ActionType.Up, base.gameObject, delegate
		{
			SnapDelegate(go);
			OnSnapped(go.gameObject);
		}, 1f);
	}

	public void RemoveSnapHolder(Snapper go)
	{
		RemoveSnapDelegate(go);
	}

	public void DoSnapeDelegate(Snapper go)
	{
		SnapDelegate(go);
	}

	protected virtual void RemoveSnapDelegate(Snapper go)
	{
		JungryuckMulchae gravityObject = go.GetComponent<JungryuckMulchae>();
		go.RemoveEvent(ActionType.Up, base.gameObject);
		go.RemoveEvent(ActionType.Down, base.gameObject);
		if (go.GetComponent<Juingong>())
		{
			if (!go.GetComponent<Juingong>().m_InGUI)
			{
				// A Juingong goes back under the character holder; one with m_InGUI set keeps its
				// parent and stays without gravity and orders.
				go.transform.SetParent(JungangJojulja._Instance.CharInitHolder.transform);
				go.EnableOrder(enable: true);
				gravityObject.EnableGravity(enable: true);
			}
		}
		else
		{
			go.transform.SetParent(JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform());
			go.EnableOrder(enable: true);
			gravityObject.EnableGravity(enable: true);
		}
		go.m_Parent = null;
		m_SnapObject = null;
		m_HoldingObject = false;
		OnReleased(go.gameObject);
	}

	protected virtual void SnapDelegate(Snapper go, bool withsound = true)
	{
		go.GetComponent<JungryuckMulchae>().EnableGravity(enable: false);
		go.EnableOrder(enable: false);
		m_HoldingObject = true;
		// The target is the sum of both offsets: m_Offset (0, 1, 0) and m_MyOffset (0.5, 0, 0)
		// tween it to (0.5, 1, -0.05).
		MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset, withsound);
		m_SnapObject = go;
		m_SnapObject.m_Parent = this;
		if (go.GetComponent<Juingong>() != null)
		{
			go.GetComponent<Juingong>().curSnapperHolder = this;
		}
	}

	protected virtual void MoveToHolder(GameObject g, [Optional] Vector3 offset, bool withSound = true)
	{
		g.transform.SetParent(base.transform);
		TweenPosition.Begin(g, 0.2f, Vector3.zero + offset + new Vector3(0f, 0f, -0.05f));
	}

	public virtual void OnSnapped(GameObject g)
	{
	}

	public virtual void OnReleased(GameObject g)
	{
	}

	private bool HasChild(Transform t)
	{
		// Checks direct children only, so a Snapper already parented here is not snapped a second
		// time.
		foreach (Transform item in base.transform)
		{
			if (item == t)
			{
				return true;
			}
		}
		return false;
	}
}
