/*
 * A BaneungMulchae that the pointer can drag. ActionDown stores where on the object it was
 * grabbed, ActionStay moves it each frame keeping that grab point, and ActionUp drops it back to
 * the Idle layer. On release, an unmounted object also checks whether it sits over the elevator
 * and, if so, is parented to the elevator rig so it rides along.
 */
using UnityEngine;

public class EdongMulchae : BaneungMulchae
{
    public bool m_CanDrag = true;

    public bool m_CanOrderWhileDragging = true;

    public bool m_LockPickPosition;

    public Vector3 m_PickOffset = new Vector3(0, 0.2f, 0);

    [HideInInspector]
    public bool m_IsDraggable = false;
    public Vector3 m_StartDragOffset;
    [HideInInspector]
    public bool isMounted;
    public bool isUsingByTrigger;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (!m_CanDrag)
            return;

        m_IsDraggable = true;
        // Grab offset in world units; ProcessMovement subtracts it so the object does not jump to
        // centre itself on the pointer.
        m_StartDragOffset = Camera.main.ScreenToWorldPoint(mousePosition) - transform.position;
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        // Runs before the m_CanDrag check, so non-draggable objects are also checked against the
        // elevator.
        if (!isMounted)
        {
            IsInElevator();
        }

        if (!m_CanDrag)
            return;

        m_IsDraggable = false;

        if (m_CanOrder)
        {
            OrderObject(ZLayer.Idle);
        }

        m_StartDragOffset = Vector3.zero;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        ProcessMovement(mousePosition);
    }

    public void IsInElevator()
    {
        if (isUsingByTrigger) { return; }
        Vector2 dir = Vector3.back;
        int layerMask = 1 << LayerMask.NameToLayer("elevator");

        // Only colliders on the "elevator" layer within 5 units of the object's bottom centre
        // count.
        RaycastHit2D[] hit = Physics2D.RaycastAll(m_Bottom.GetCenterPoint(), dir, 5, layerMask);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider.GetComponent<ElevatorHolder>() != null)
            {
                transform.parent = JungangJojulja._Instance.Elevator.rigHolder;

                // The callback registered for the next Down action moves the object back under the
                // current level's transform.
                AddEvent(ActionType.Down, gameObject, () =>
                {
                    transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
                }, 1f);
            }
        }
    }

    public virtual void ApplyDownOffset()
    {
        if (m_LockPickPosition)
        {
            transform.position += m_StartDragOffset;
        }
        else
        {
            transform.position += m_PickOffset;
        }
    }

    protected virtual void ProcessMovement(Vector3 mousePosition)
    {
        if (!m_CanDrag)
            return;

        Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePosition);
        worldPos -= m_StartDragOffset;
        Debug.DrawLine(worldPos, worldPos + Vector3.up, Color.blue);
        if (m_CanOrderWhileDragging)
        {
            Vector3 order = GetOrderedPosition(worldPos, ZLayer.Selected, m_Floor);
            // While dragging, z is forced to -17 after ordering.
            order.z = -17;
            transform.position = order;
        }
        else
        {
            transform.position = worldPos;
        }
    }
}
