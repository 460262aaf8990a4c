// Replacement of the NGUI members the game's scripts use (not NGUI): tweens of the local position,
// scale and rotation and of the colour. Begin starts from the current value; a duration <= 0
// jumps to the end at once.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Turns between two sets of Euler angles the short way round.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Lerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localEulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Colours the object's SpriteRenderer and UIWidget, whichever it has.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	Color value
	{
		get
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) return sr.color;
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : Color.white;
		}
		set
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) sr.color = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
