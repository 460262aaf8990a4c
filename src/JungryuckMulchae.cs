using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Gravity object; its falls go through JungryuckJojulja, which needs an ObjectBottom to measure
/// the drop.
/// </summary>
[RequireComponent(typeof(ObjectBottom))]
public class JungryuckMulchae : EdongMulchae
{
	protected Collider2D m_Collider;
	/// <summary>
	/// Gravity 적용 중일 경우 true
	/// </summary>
	[HideInInspector]
	public bool m_IsFalling = false;	//활성화여부

	/// <summary>
	/// 중력 영향 받을 것인지 여부 (Gravity밖에서 동적으로 바뀜)
	/// </summary>
	public bool m_UseGravity = true;
	/// <summary>
	/// 중력 판단 처리에 적용될 mask값
	/// </summary>
	public LayerMask m_Mask = 1 << 8;
	/// <summary>
	/// Fall Animation Method
	/// </summary>
	public UITweener.Method m_FallMethod = UITweener.Method.EaseIn;

	protected override void Start ()
	{
		base.Start();
		m_Collider = GetComponent<Collider2D>();

		// Objects flagged to skip gravity on start stay where they were placed until they are
		// released.
		if(m_UseGravity == false || m_DontUseGravityOnStart)	return;	//이벤트 행동에 의해 중력 적용 받지 않고, 원래 제자리에서 출발함
		this.ApplyGravity( false );
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		// The offset is applied before the base handler, so the base already sees the adjusted
		// state.
		ApplyDownOffset();
		base.ActionDown(mousePosition);
	}

	#region Override Functions

	/// <summary>
	/// override However, must invoke base method.
	/// </summary>
	public override void ActionUp (Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

		if(m_UseGravity == false)	return;		//중력의 영향을 받지 않으면 이하 구문 무시

		this.ApplyGravity();	//공중에 떠있으므로, 중력 적용해줌
	}
	#endregion

	#region Jungryuck Functions

	/// <summary>
	/// Invoke 'JungryuckJojulja' component applying gravity function.
	/// </summary>
	public virtual void ApplyGravity (bool withsound = true)
	{
		// The tween's finish callback clears the falling state; without it the object stays in the
		// falling list and never falls again.
		EventDelegate evt = new EventDelegate (() => { JungangJojulja._Instance.m_Gravity.HitGround(this); });
		JungangJojulja._Instance.m_Gravity.ApplyGravity(this, withsound, new Vector3(), evt);
	}

	#endregion

	#region Get & Set
	
	
	public GameObject GetGroundObject ()
	{
		List<RaycastHit2D> hits = new List<RaycastHit2D>();
		hits.Add(Physics2D.Raycast( this.m_Bottom.GetLeftSidePoint(), -Vector2.up, 100f, this.m_Mask));
		hits.Add(Physics2D.Raycast( this.m_Bottom.GetCenterPoint(), -Vector2.up, 100f, this.m_Mask));
		hits.Add(Physics2D.Raycast( this.m_Bottom.GetRightSidePoint(), -Vector2.up, 100f, this.m_Mask));
		
		return GetGroundObject(hits);
	}


	private GameObject GetGroundObject (List<RaycastHit2D> hits)
	{
		int targetIdx = 0;
		float min = float.MaxValue;
		for(int i = 0; i < hits.Count; i++)
		{
			if(hits[i].collider != null && hits[i].distance <= min)
			{
				min = hits[i].distance;
				targetIdx = i;
			}
		}

		// All three rays missing gives null, meaning no ground within 100 units.
		if(hits[targetIdx].collider == null)	return null;
		else									return hits[targetIdx].collider.gameObject;
	}


	public void EnableGravity (bool enable)
	{
		// Every JungryuckMulchae on the same GameObject is kept in step, so subclasses stacked
		// together agree.
		JungryuckMulchae[] comps = this.gameObject.GetComponents<JungryuckMulchae>();
		foreach(JungryuckMulchae c in comps)
			c.m_UseGravity = enable;
		m_UseGravity = enable;
	}

	public void SetFalling (bool value)
	{
		JungryuckMulchae[] comps = this.gameObject.GetComponents<JungryuckMulchae>();
		foreach(JungryuckMulchae c in comps)
			c.m_IsFalling = value;
		m_IsFalling = value;
	}
	#endregion
}
