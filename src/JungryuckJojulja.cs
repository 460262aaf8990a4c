/*
 * Drops gravity-affected objects onto the surface below them and tracks which objects are
 * currently falling. ApplyGravity casts a single ray down from the object's bottom centre. If the
 * ground lies below, the object is tweened onto it; otherwise it is placed in position at once.
 * HitGround clears the falling state. It runs directly in the placed case and, through the event
 * that JungryuckMulchae passes in, when the tween finishes. Membership in m_FallingObjects keeps a
 * second request from starting while a fall is in progress.
 */
using System.Collections.Generic;
using UnityEngine;


public class JungryuckJojulja : MainComponent
{

	/// <summary>
	/// 현재 Gravity 적용중인 JungryuckMulchae
	/// </summary>
	public List<GameObject> m_FallingObjects = new List<GameObject>();

	/// <summary>
	/// The useSounds and offset arguments are accepted but not read here.
	/// </summary>
	public void ApplyGravity (JungryuckMulchae go, bool useSounds, Vector3 offset, EventDelegate onFinishedEvent)
	{
		if (IsAlreadyFalling(go))	return;

		m_FallingObjects.Add( go.gameObject );

		List<RaycastHit2D> hits = new List<RaycastHit2D>();

		// A 100-unit ray is cast straight down on the object's own mask. A miss leaves the hit
		// with no collider and distance 0, so it takes the else branch below.
		hits.Add(Physics2D.Raycast(go.m_Bottom.GetCenterPoint(), -Vector2.up, 100f, go.m_Mask));

		float distance = 0f;
		Vector2 target = Vector2.zero;
		RaycastHit2D nearest = new RaycastHit2D();

		CalcDistanceAndTarget(ref distance, ref target, ref nearest, hits);

		if (distance > 0f)
		{
			TweenVertical(go, distance, target, nearest, useSounds, onFinishedEvent);
		}
		else
		{
			// Already resting or over nothing: the object is placed in position at once, taking
			// its z from the ground collider when one was hit.
			Vector3 targP = go.GetOrderedPosition( go.transform.position, ZLayer.Idle, go.m_Floor );

			if (nearest.collider == null)
				go.transform.position = targP;
			else
				go.transform.position = new Vector3( targP.x, targP.y, nearest.collider.transform.position.z );

			//이미 떨어진 상태임
			HitGround( go );
		}
	}


	private void TweenVertical (JungryuckMulchae go, float distance, Vector2 target, RaycastHit2D hit, bool useSound, EventDelegate onFinishedEvent)
	{
		go.SetFalling( true );
		// The object is moved to the ground collider's z before the tween starts.
		float z = hit.collider.transform.position.z;

		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, z);
		// The duration value is distance / 5 for BounceIn and distance / 10 otherwise, clamped to
		// 0.1–0.5. For example, a distance of 3 gives 0.3 with EaseIn and 0.6, clamped to 0.5,
		// with BounceIn. The end y is the hit point plus half the bottom height, so the bottom
		// edge rests on the ground.
		TweenPositionY.Begin(go.gameObject, Mathf.Clamp(distance / (go.m_FallMethod == UITweener.Method.BounceIn ? 5f : 10f), 0.1f, 0.5f), go.transform.position.y,
			target.y + go.m_Bottom.m_Height / 2f, z, true, go.m_FallMethod, onFinishedEvent, go.m_Floor);
	}

	public void HitGround (JungryuckMulchae go)
	{
		// Removing the object lets a later ApplyGravity call start a new fall.
		m_FallingObjects.Remove( go.gameObject );
		go.SetFalling(false);
	}


	#region No Used

	private void TweenHorizontal (List<RaycastHit2D> hits, float distance, JungryuckMulchae go)
	{
		int shortIdx;
		float shortDist;
		int longIdx;
		float longDist;

		//쇼트 롱 정의
		if(hits[0].distance > hits[2].distance)
		{
			shortIdx = 2;
			shortDist = hits[2].distance;
			longIdx = 0;
			longDist = hits[0].distance;
		}
		else
		{
			shortIdx = 0;
			shortDist = hits[0].distance;
			longIdx = 2;
			longDist = hits[2].distance;
		}

		if(Mathf.Abs(longDist - shortDist) < 0.3f)	return;	//움직일만한 거리가 못됨

		RaycastHit2D hit = Physics2D.Raycast(go.m_Bottom.GetPointByIndex(longIdx) - new Vector3(0f, shortDist, 0f),
			shortIdx >= 1 ? Vector2.right : -Vector2.right, 100f, go.m_Mask);
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Returns the hit with the smallest distance. Because the comparison uses &lt;=, a tie goes to
	/// the later index; distances [2, 0.5, 0.5] select index 2.
	/// </summary>
	private void CalcDistanceAndTarget (ref float dist, ref Vector2 targ, ref RaycastHit2D hit, List<RaycastHit2D> hits)
	{
		int targetIdx = 0;
		float min = float.MaxValue;
		for(int i = 0; i < hits.Count; i++)
		{
			if(hits[i].distance <= min)
			{
				min = hits[i].distance;
				targetIdx = i;
			}
		}

		hit = hits[targetIdx];
		dist = hit.distance;
		targ = hit.point;
	}
	
	private bool IsAlreadyFalling (JungryuckMulchae go)
	{
		return this.m_FallingObjects.Contains(go.gameObject);
	}

	#endregion
}
