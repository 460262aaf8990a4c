/*
 * Scene fader that drives two overlay objects together. Its fades tween both overlays to opaque or
 * transparent white over 0.5 s, either at once or after a delay through coroutines. Start
 * registers the instance in the static _Instance and caches each overlay's TweenColor when that
 * transform is assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FaderInScene : MonoBehaviour {
    private TweenColor m_Tween;
    private TweenColor m_TweenB;

    public static FaderInScene _Instance;

    public Transform FadeTransforms;
    public Transform FadeTransformsB;

    void Start () {
        _Instance = this;

        if(FadeTransforms != null)

        m_Tween = FadeTransforms.GetComponent<TweenColor>();

        if (FadeTransformsB != null)

        m_TweenB = FadeTransformsB.GetComponent<TweenColor>();
        
    }
	
    public void FadeToBlack(System.Collections.Generic.List<EventDelegate> del)
    {
        // The target colour is opaque white (alpha 1) on both overlays.
        TweenColor.Begin(FadeTransforms.gameObject, 0.50f, new Color(1, 1, 1, 1));
        TweenColor.Begin(FadeTransformsB.gameObject, 0.50f, new Color(1, 1, 1, 1));
    }

    public void FadeToAlpha(System.Collections.Generic.List<EventDelegate> del)
    {
        // Same white with alpha 0, so both overlays fade out over 0.5 s.
        TweenColor.Begin(FadeTransforms.gameObject, 0.50f, new Color(1, 1, 1, 0));
        TweenColor.Begin(FadeTransformsB.gameObject, 0.50f, new Color(1, 1, 1, 0));
    }

    public void FadeToBlackDelay(System.Collections.Generic.List<EventDelegate> del, float delayTime)
    {
        StartCoroutine(FadeToBlackDelayCo(delayTime));
    }

    public void FadeToAlphaDelay(System.Collections.Generic.List<EventDelegate> del, float delayTime)
    {
        StartCoroutine(FadeToAlphaDelayCo(delayTime));
    }

    IEnumerator FadeToBlackDelayCo(float delayTime)
    {
        // Waits delayTime seconds of scaled game time, then skips any overlay that is unassigned.
        yield return new WaitForSeconds(delayTime);

        if (FadeTransforms != null)

        TweenColor.Begin(FadeTransforms.gameObject, 0.50f, new Color(1, 1, 1, 1));

        if (FadeTransformsB != null)

        TweenColor.Begin(FadeTransformsB.gameObject, 0.50f, new Color(1, 1, 1, 1));
    }
    

    IEnumerator FadeToAlphaDelayCo(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        if (FadeTransforms != null)

            TweenColor.Begin(FadeTransforms.gameObject, 0.50f, new Color(1, 1, 1, 0));

        if (FadeTransformsB != null)

            TweenColor.Begin(FadeTransformsB.gameObject, 0.50f, new Color(1, 1, 1, 0));
    }
}
