/*
 * Snap holder that seats a character on a board. A matching foot trigger entering arms an up
 * callback on the character's Snapper, and releasing then snaps it. Snapping switches it to the
 * Board2 animation and tweens it to a seat height. A down callback added on snap lifts it off
 * again and returns it to CharInitHolder. Leaving the trigger before release disarms it.
 */
using UnityEngine;

public class BoardSnapperHolder : SnapperHolder
{
    protected override void OnTriggerEnter2D(Collider2D c)
    {
        // Matches by tag when tags are set, otherwise by exact collider name.
        if (m_SnapTags.Count > 0)
        {
            if (!m_SnapTags.Contains(c.tag))
            {
                return;
            }
        }
        else
        {
            if (m_SnapName != c.name)
            {
                return;
            }
        }

        if (m_HoldingObject)
        {
            return;
        }

        // The collider must carry CharacterTriggerFoot; a character whose parent is already a snap
        // holder is ignored.
        if (c.GetComponent<CharacterTriggerFoot>().m_Parent.transform.parent.GetComponent<SnapperHolder>() != null)
        {
            return;
        }

        
        var snapper = c.GetComponent<CharacterTriggerFoot>().m_Parent.transform.GetComponent<Snapper>();

        AddSnappEvent(snapper);
    }

    protected override void OnTriggerExit2D(Collider2D c)
    {
        if (m_SnapTags.Count > 0)
        {
            if (!m_SnapTags.Contains(c.tag))
            {
                return;
            }
        }
        else
        {
            if (m_SnapName != c.name)
            {
                return;
            }
        }

        if (m_HoldingObject)
        {
            return;
        }

        if (c.GetComponent<CharacterTriggerFoot>().m_Parent.transform.parent.GetComponent<SnapperHolder>() != null)
        {
            return;
        }

        var snapper = c.GetComponent<CharacterTriggerFoot>().m_Parent.transform.GetComponent<Snapper>();

        // Clears every event on the snapper, not only the up callback added here.
        snapper.RemoveAllEvents();

        RemoveSnapDelegate(snapper);
    }

    protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
    {
        base.MoveToHolder(g, offset, true);

        var juingong = g.GetComponent<Juingong>();

        juingong.SetAnimatorState("Board2",true);

        juingong.SetAnimationCurState("Board2");

        // Seat height depends on size: 1.39 for a child, 2.11 otherwise.
        TweenPosition.Begin(g, 0.2f, Vector3.zero + new Vector3(0, (juingong.isChild ? 1.39f : 2.11f), -0.1f));
    }

    protected override void AddSnappEvent(Snapper go)
    {
        go.AddEvent(ActionType.Up, go.transform.gameObject, delegate
        {
            SnapDelegate(go);

            OnSnapped(go.gameObject);
        }, 1);
    }

    protected override void SnapDelegate(Snapper go, bool withsound = true)
    {
        base.SnapDelegate(go, true);

        go.AddEvent(ActionType.Down, go.gameObject, delegate
        {
            go.transform.SetParent(JungangJojulja._Instance.CharInitHolder);

            go.GetComponent<Juingong>().SetAnimatorState("Board2",false);

            go.RemoveAllEvents();
            RemoveSnapDelegate(go);

        }, 1);
    }
}
