/*
 * Tween that blends the colour of a Text and/or an Image on the same object. Awake caches both
 * components. The color setter writes to whichever component exists, while the getter prefers the
 * Image and falls back to black when neither is present. Begin starts from the current colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween the color of a Text or Image.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Color")]
public class TweenTextColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Text mText;
    Image mImage;

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public Color color
    {
        get
        {
            if (mImage != null) return mImage.color;
            if (mText != null) return mText.color;
            return Color.black;
        }
        set
        {
            if (mText != null) mText.color = value;
            if (mImage == null) return;
            mImage.color = value;
        }
    }

    void Awake()
    {
        mText = GetComponent<Text>();
        mImage = GetComponent<Image>();
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenTextColor Begin(GameObject go, float duration, Color color)
    {
        TweenTextColor comp = UITweener.Begin<TweenTextColor>(go, duration);
        // The start value is whatever the getter returns, so an object with neither component
        // starts from black.
        comp.from = comp.color;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
