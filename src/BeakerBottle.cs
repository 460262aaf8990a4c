/*
 * Draggable beaker that pours its liquid into a large beaker while held over one, and can empty
 * onto a microscope pan on release. While held, ActionStay casts a 2D ray through its position to
 * find what lies beneath. Over a LargeBeaker it empties its own liquid once, then keeps feeding
 * its color to that beaker and tilts toward 40 degrees. Moving off or releasing calls
 * FinishedFilling on the large beaker and clears the tracked object. The liquid level is the
 * vertical scale of lqdTrs's parent, tweened between 0 and 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeakerBottle : BaneungMulchae
{
    bool isOnAnotherBeaker = false;

    bool isStaying = false;
    public Color liquidColor;
    public Color curColor = Color.white;

    GameObject curColliderObj;

    public Transform lqdTrs;

    public override void ActionUp(Vector3 mousePosition)
    {
        isStaying = false;

        Ray ray = new Ray(transform.position, new Vector3(0, 0, 1));
        var rayCast = Physics2D.GetRayIntersection(ray, 1000);

        if (rayCast.collider != null && rayCast.collider.GetComponent<MicroScopePan>() != null)
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterSplash);
            rayCast.collider.GetComponent<MicroScopePan>().PutLqd(lqdTrs.GetComponent<SpriteRenderer>().color);
            // Empties the level at once, unlike the one-second tween in FullyFillDown.
            lqdTrs.parent.localScale = new Vector3(1, 0, 1);
        }

        // Letting go over a large beaker ends its pour, as leaving it does.
        if (curColliderObj != null)
        {
            curColliderObj.GetComponent<LargeBeaker>().FinishedFilling();
        }

        curColliderObj = null;

        isOnAnotherBeaker = false;

        base.ActionUp(mousePosition);
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        isStaying = true;

        base.ActionStay(mousePosition);

        Ray ray = new Ray(transform.position, new Vector3(0, 0, 1));
        var rayCast = Physics2D.GetRayIntersection(ray, 1000);

        if (rayCast.collider != null && rayCast.collider.GetComponent<LargeBeaker>() != null)
        {
            curColliderObj = rayCast.collider.gameObject;

            // isOnAnotherBeaker limits the empty and the pour sound to the first call over a large
            // beaker.
            if (!isOnAnotherBeaker)
            {
                FullyFillDown();
                JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterPouring);
            }

            rayCast.collider.GetComponent<LargeBeaker>().FilledByOtherBeakers();
            rayCast.collider.GetComponent<LargeBeaker>().ChangeColor(curColor);
            isOnAnotherBeaker = true;
        }
        else
        {
            if (curColliderObj != null)
            {
                curColliderObj.GetComponent<LargeBeaker>().FinishedFilling();
            }

            curColliderObj = null;

            isOnAnotherBeaker = false;
        }

        // Eases the z angle toward 40 while pouring, or back to 0, by a factor of deltaTime × 15
        // per call.
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, isOnAnotherBeaker ? 40 : 0), Time.deltaTime * 15);
    }

    public void ChangeColor(Color color)
    {
        // Moves only part of the way per call: at 60 fps t is about 0.083, so repeated calls are
        // needed to reach the target color.
        curColor = Color.Lerp(curColor, color, Time.deltaTime * 5);
        transform.Find("Liquid").GetComponent<SpriteRenderer>().color = curColor;
    }

    public void FullyFillUp(Color color)
    {
        curColor = color;
        StartCoroutine(FillUpCo(color));
    }

    IEnumerator FillUpCo(Color color)
    {
        TweenScale.Begin(lqdTrs.parent.gameObject, 1.0f, new Vector3(1, 1, 1));
        TweenColor.Begin(lqdTrs.gameObject, 1.0f, color);
        yield return null;
    }

    public void FullyFillDown()
    {
        StartCoroutine(FillDownCo());
    }

    IEnumerator FillDownCo()
    {
        TweenScale.Begin(lqdTrs.parent.gameObject, 1.0f, new Vector3(1, 0, 1));
        yield return null;
    }
}
