/*
 * Tween that moves an object's Y between from and to. Each interpolated position is passed through
 * the shared Z-order service for the given floor, and Z is then forced to FinalZ. Begin configures
 * the tween through UITweener, copies groundZ into FinalZ and sets the finish callback. For a
 * non-positive duration it snaps straight to the end and disables the tween.
 */
using UnityEngine;

/// <summary>
/// Tween the object's Y position.
/// </summary>

[AddComponentMenu("NGUI/Tween/PositionY")]
public class TweenPositionY : UITweener
{
	public float from;
	public float to;

	public int floor;
	Transform mTrans;

	public float groundZ;
	public float FinalZ ;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public float positiony { get { return cachedTransform.position.y; } set { cachedTransform.position = new Vector3(cachedTransform.position.x, value, cachedTransform.position.z); } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Example: from 0, to 2, factor 0.25 gives Y = 0 * 0.75 + 2 * 0.25 = 0.5, while X and Z
		// keep their current values before ordering.
		Vector3 groundPos = new Vector3 (cachedTransform.position.x, from * (1 - factor) + to * factor, cachedTransform.position.z);
		Vector3 defPos =  JungangJojulja._Instance.m_Zorder.GetOrderedPosition (groundPos, ZLayer.Idle, floor);
		defPos.z = FinalZ;
		cachedTransform.position = defPos;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenPositionY Begin (GameObject go, float duration, float from, float to, float groundZ, bool destroyafter, Method method, EventDelegate finished, int floor = 0)
	{
		TweenPositionY comp = UITweener.Begin<TweenPositionY> (go, duration);
		comp.ignoreTimeScale = false;
		comp.from = from;
		comp.to = to;
		comp.method = method;
		comp.floor = floor;
		comp.groundZ = groundZ;
		comp.FinalZ = groundZ;
		EventDelegate.Set (comp.onFinished, finished);
		
		if (duration <= 0f)
		{
			comp.Sample (1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
