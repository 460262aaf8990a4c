using UnityEngine;

// Ball can be mounted on the child's hand, 
// It also could be directly hit by them, as well as 
// other objects. Once it is directly hit by the child's
// hands, another event is triggered.
public class Ball : ArmsUpMount
{
    private Juingong curJuingong;

    /// <summary>
    /// Picking the ball up again ends the play animation on the last character that held it.
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (curJuingong != null)
        {
            curJuingong.SetAnimatorState("PlayBall", false);
        }

    }

    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        curJuingong = ct.m_Parent;
        // The animation starts before the base mount so it is set even for the mouth, which the
        // base does not mount.
        ct.m_Parent.SetAnimatorState("PlayBall", true);
        base.ApplyMountVisual(ct);
    }
}
