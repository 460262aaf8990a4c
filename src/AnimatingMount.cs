using UnityEngine;

// AnimatingMount changes character animation depending on
// Juingong state. It doesn't do anything on its own,
// but affect if it appear within other mount components.
public class AnimatingMount : MountRefactor
{
    public bool m_LockingAnimation; // player cannot finish current animation once they start playing it

    public string m_AnimationStateName;

    /// <summary>
    /// An empty state name skips both the animation and the lock, even when locking is on.
    /// </summary>
    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        base.ApplyMountVisual(ct);
        if (m_AnimationStateName == string.Empty)
        {
            return;
        }

        ct.m_Parent.SetAnimatorState(m_AnimationStateName, true);

        if (!m_LockingAnimation)
        {
            return;
        }

        ct.m_Parent.m_LockedAnimation = true;
    }

    /// <summary>
    /// The lock is released before the empty-name check, so it always clears when locking is on.
    /// </summary>
    public override void ResetVisual(JuingongTrigger ct)
    {
        base.ResetVisual(ct);
        
        if (m_LockingAnimation)
        {
            ct.m_Parent.m_LockedAnimation = false;
        }       

        if (m_AnimationStateName == string.Empty)
        {
            return;
        }        
        ct.m_Parent.SetAnimatorState(m_AnimationStateName, false);

    }
}
