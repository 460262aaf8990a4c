/*
 * On start it caches its TweenColor and fades this object to transparent black over 0.5 s;
 * FadeToBlack tweens it to opaque black over 0.25 s.
 */
using UnityEngine;
using System.Collections;

public class Fader : MonoBehaviour
{
    private TweenColor m_Tween;

    public void FadeToBlack(System.Collections.Generic.List<EventDelegate> del)
    {
        TweenColor.Begin(gameObject, 0.25f, new Color(0, 0, 0, 1));
        
    }

    public void FadeToAlpha(System.Collections.Generic.List<EventDelegate> del)
    {
        TweenColor.Begin(gameObject, 0.5f, new Color(0, 0, 0, 0));
    }

    public static Fader _Instance;


    private IEnumerator Start()
    {



        m_Tween = transform.GetComponent<TweenColor>();
        FadeToAlpha(null);
        yield return null;
    }
}
