/*
 * A draggable mount that, when grabbed while stacked on another mount, detaches and moves under
 * the current floor object.
 */
using UnityEngine;

public class SandArmsUpMount : ArmsUpMount
{
	private bool isOnParent;

	private bool isOnSandHolder;

	protected override void Start()
	{
		base.Start();
	}

	protected virtual void OnTriggerEnter2D(Collider2D c)
	{
		if (c.GetComponent<SandCastleHolder>() != null)
		{
			this.isOnSandHolder = true;
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		// If the immediate parent is a mount, the object is moved under the camera's floor object
		// and, when configured, gets its manual initial scale back.
		if (base.transform.parent.GetComponent<ArmsUpMount>() != null)
		{
			this.isOnParent = true;
		}
		if (this.isOnParent)
		{
			base.transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
			if (this.m_UseManualInitScale)
			{
				base.transform.localScale = this.m_ManualInitScale;
			}
			this.isOnParent = false;
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
	}
}
