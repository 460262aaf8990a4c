using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Anchor Position")]
public class TweenAnchorPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// Lazily cached, so the RectTransform must be present before the tween runs.
    /// </summary>
    RectTransform mTrans;

    public RectTransform cachedTransform { get { if (mTrans == null) mTrans = GetComponent<RectTransform>(); return mTrans; } }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public Vector3 position { get { return cachedTransform.anchoredPosition3D; } set { cachedTransform.anchoredPosition3D = value; } }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.anchoredPosition3D = from * (1f - factor) + to * factor; }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenAnchorPosition Begin(GameObject go, float duration, Vector3 start, Vector3 end , float delay)
    {
        // Sets the delay after Begin, so the tween waits before moving from start to end.
        TweenAnchorPosition comp = UITweener.Begin<TweenAnchorPosition>(go, duration);
        comp.from = start;
        comp.to = end;
        comp.delay = delay;
        return comp;
    }
}
