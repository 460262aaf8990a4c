using UnityEngine;

/// <summary>
/// Tween the object's local position.
/// </summary>

[AddComponentMenu("NGUI/Tween/PositionY")]
public class TweenPositionY_NoOrder : UITweener
{
	public float from;
	public float to;

	Transform mTrans;

	/// <summary>
	/// Cache the transform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public float positiony { get { return cachedTransform.position.y; } set { cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, value, cachedTransform.localPosition.z); } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		positiony =  from * (1 - factor) + to * factor;	
	}
}
