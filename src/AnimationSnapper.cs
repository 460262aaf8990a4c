/*
 * Snap holder that poses a character while holding it. When a dragged Juingong is released over
 * the holder, SnapDelegate optionally locks its animation and plays the configured emotion. It
 * then turns off gravity and ordering and moves the character into the holder, where MoveToHolder
 * sets the animator state and may shrink it. A Down event registered on the snapped object undoes
 * these steps when the player picks it up again. That event also reparents the character under the
 * character root holder with a neutral face.
 */
using UnityEngine;

public class AnimationSnapper : SnapperHolder
{
    public ExpressionType m_Emotion;
    public bool m_LockAnimation;
    public string m_StateName;
    public float m_MinDistance;

    public bool doScaleDown=false; // make small when snap (used for down sign)
    public float downScale; 

    /// <summary>
    /// Scale x read at snap time, used for all three axes when shrinking and when restoring.
    /// </summary>
    private float initScale;

    protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
    {
        // Read before the base move so that the shrink and the later restore start from the size
        // the object had on arrival.
        initScale = g.transform.localScale.x;
        base.MoveToHolder(g, offset, withSound);
        g.GetComponent<Juingong>().SetAnimatorState(m_StateName, true);

        g.GetComponent<Juingong>().SetAnimationCurState(m_StateName);

        // Shrinks every axis to initScale times downScale over 0.3 s; for example, 1.2 and 0.5
        // give 0.6.
        if (doScaleDown)
            TweenScale.Begin(g.transform.gameObject, 0.3f, new Vector3(initScale * downScale, initScale * downScale, initScale * downScale));
    }

    protected override void AddSnappEvent(Snapper go)
    {
        go.AddEvent(ActionType.Up, gameObject, delegate
        {
            SnapDelegate(go);
            OnSnapped(go.gameObject);

        }, 1.5f);
    }

    protected override void SnapDelegate(Snapper go, bool withSound = true)
    {
       if(m_LockAnimation)
        {
            go.GetComponent<Juingong>().m_LockedAnimation = true;
        }
        PlayEmotion(go.GetComponent<Juingong>());


        //그렇다면 중력이 사라지게 하기
        go.GetComponent<JungryuckMulchae>().EnableGravity(false);
        go.EnableOrder(false);
        m_HoldingObject = true;

        MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset, withSound);

        // The pickup handler reverses each snap step and also stops the sleep particle, using
        // m_StateName as it is at pickup time.
        go.AddEvent(ActionType.Down, gameObject, delegate
        {
            if (m_LockAnimation)
            {
                go.GetComponent<Juingong>().m_LockedAnimation = false;
            }
            go.GetComponent<Juingong>().SetAnimatorState(m_StateName, false);
            go.GetComponent<Juingong>().SetAnimationCurState("Idle");

            go.GetComponent<JungryuckMulchae>().EnableGravity(true);

            go.EnableOrder(true);
            m_HoldingObject = false;


            OnReleased(go.gameObject);

            go.transform.SetParent(JungangJojulja._Instance.CharInitHolder.transform);
            go.GetComponent<Juingong>().PlayFacialExpression(ExpressionType.Neutral);
            go.GetComponent<Juingong>().m_SleepParticle.Stop();

            if (doScaleDown)
                TweenScale.Begin(go.transform.gameObject, 0.3f, new Vector3(initScale, initScale, initScale));
        }, 1.5f);

        m_SnapObject = go;

        if(go.GetComponent<Juingong>()!=null)
            go.GetComponent<Juingong>().curSnapperHolder = this;

        if (m_SnapObject == null)
        {
            return;
        }

        m_SnapObject.m_Parent = this;
    }

    public void PlayEmotion(Juingong c)
    {
        // Skipped for a null character and for ExpressionType.None, so a holder can pose a
        // character without changing its face.
        if (c == null || m_Emotion == ExpressionType.None)
        {
            return;
        }

        c.SetAnimationCurMotionState(m_Emotion.ToString());
        c.PlayFacialExpression(m_Emotion);
    }

}
