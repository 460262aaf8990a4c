// Replacement of the NGUI members the game's scripts use (not NGUI): the tween base class that
// advances a factor from 0 to 1 over its duration, eases it and hands it to the subclass.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	/// <summary>True: driven by real time (Time.unscaledDeltaTime); false: follows Time.timeScale.</summary>
	public bool ignoreTimeScale = true;
	/// <summary>Seconds to wait after (re)starting before the factor moves.</summary>
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mElapsed;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mElapsed += delta;
		if (mElapsed < delay) return;
		float step = Math.Min(delta, mElapsed - delay);
		mFactor = duration > 0f ? mFactor + step / duration : 1f;
		// Float steps summing to the duration may fall a hair short of 1.
		if (mFactor < 0.99999f)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = 1f;
		Sample(1f, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	/// <summary>Eases the factor with the method's curve and applies it.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(method, Mathf.Clamp01(factor)), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds the tween on the object and restarts it from 0 (after its delay) with no finish callbacks.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mElapsed = 0f;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	static float Ease(Method m, float t)
	{
		if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
		switch (m)
		{
			case Method.EaseIn: return t * t * t;
			case Method.EaseOut: return 1f - (1f - t) * (1f - t) * (1f - t);
			case Method.EaseInOut: return t * t * (3f - 2f * t);
			case Method.BounceIn: return 1f - BounceOut(1f - t);
			case Method.BounceOut: return BounceOut(t);
			default: return t;
		}
	}

	// Falls to 1 and bounces back off it three times, each bounce lower (heights 1/4, 1/16, 1/64).
	static float BounceOut(float t)
	{
		const float k = 7.5625f, w = 2.75f;
		if (t < 1f / w) return k * t * t;
		if (t < 2f / w) { t -= 1.5f / w; return k * t * t + 0.75f; }
		if (t < 2.5f / w) { t -= 2.25f / w; return k * t * t + 0.9375f; }
		t -= 2.625f / w;
		return Math.Min(1f, k * t * t + 0.984375f);
	}
}
