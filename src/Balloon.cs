/*
 * Rises toward a ceiling height unless held in a hand, and pops after its fourth press. Each press
 * counts up and re-enables buoyancy. Each release starts a Y tween from the current height up to
 * maxY plus half the bottom height. Mounting to a trigger stops buoyancy until the next press.
 * OnEnable staggers the animator's start and speed so that several balloons do not sway in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Balloon is movable object that is affected by gravity 
// to down. But also, has buoyancy, which is moving up 
// as long as they doesn't touch any surface beneath them.
// Although its behavior is very similar to FlyFork / Bottle / something else, 
// they are not using parent-child logic.
public class Balloon : ArmsUpMount
{
    /// <summary>
    /// World Y the balloon rises toward; the rise distance is measured to it.
    /// </summary>
    private float maxY = 15.0f;

    private bool isClicked;

    private TweenPositionY curTween;

    private bool isInHand;
    public UITweener.Method bounceMethod = UITweener.Method.BounceIn;

    private int DownCount;

    private void OnEnable()
    {
        StartCoroutine(LateStart());
    }

    private IEnumerator LateStart()
    {
        Transform root = transform.Find("balloonRoot");
        if (root != null)
        {
            Animator anim = root.GetComponent<Animator>();
            anim.enabled = false;
            // The delay (0.1 to 0.7 s) and the speed (0.85 to 1.1) are picked at random on each
            // enable.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.7f));
            anim.enabled = true;
            anim.speed = Random.Range(0.85f, 1.1f);
        }
        yield return 0;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.BalloonTouch);

        // The count reaches 4 on the fourth press, so the release after it passes the
        // greater-than-3 check and pops the balloon.
        DownCount++;
        StartBuoyancy();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        isClicked = true;

        ApplyBuoyancy(transform.GetComponent<ArmsUpMount>(), Vector3.zero);
        if (DownCount > 3)
        {
            Boom();
        }

    }
    void Boom()
    {
        
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.PopBalloon);
        Destroy(gameObject);
    }

    public void ApplyBuoyancy(ArmsUpMount go, Vector3 offset)
    {
        if (isInHand)
            return;

        List<RaycastHit2D> info = new List<RaycastHit2D>();

        info.Add(Physics2D.Raycast(go.m_Bottom.GetLeftSidePoint() + offset, Vector2.up, 100, go.m_Mask));
        info.Add(Physics2D.Raycast(go.m_Bottom.GetCenterPoint() + offset, Vector2.up, 100, go.m_Mask));
        info.Add(Physics2D.Raycast(go.m_Bottom.GetRightSidePoint() + offset, Vector2.up, 100, go.m_Mask));

        float dist = 0;
        Vector2 target = Vector2.zero;
        RaycastHit2D r = new RaycastHit2D();

        CalcDistanceAndTarget(ref dist, ref target);

        // No tween runs when the balloon is already within half its bottom height of maxY; for
        // example, height 2 at y 14.2 gives dist 0.8, which is at most 1.
        if (dist <= transform.GetComponent<ArmsUpMount>().m_Bottom.m_Height / 2f)
        {
            return;
        }

        float z = go.transform.position.z;
        EventDelegate ev = new EventDelegate(delegate
        {
        });

        // Duration is dist/10 clamped to 0.1 to 10, then multiplied by 5: dist 10 gives 5 s, and
        // dist 0.3 gives 0.5 s.
        curTween = TweenPositionY.Begin(go.gameObject, Mathf.Clamp(dist / 10, 0.1f, 10) * 5f, go.transform.position.y, maxY + go.m_Bottom.m_Height / 2f, z, true, bounceMethod, ev, go.m_Floor);
        if (offset != Vector3.zero)
        {
            return;
        }

    }

    public void StopBuoyancy()
    {
        // While set, ApplyBuoyancy returns at once; the next press clears it.
        isInHand = true;
    }

    public void StartBuoyancy()
    {
        isInHand = false;
    }

    void CalcDistanceAndTarget(ref float dist, ref Vector2 targ)
    {
        dist = maxY - transform.position.y;
    }

    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        // Buoyancy stops before the base mount so a later release does not float the balloon out
        // of the hand.
        StopBuoyancy();
        base.ApplyMountVisual(ct);
    }
}
