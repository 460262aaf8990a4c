/*
 * Base interactive object that turns pointer input into down, up, click and hold calls and lets
 * other code attach extra callbacks keyed by a GameObject. The callbacks live in four dictionaries
 * on the first BaneungMulchae component of the GameObject. AddEvent, RemoveEvent, RemoveAllEvents
 * and IsKeyExists therefore act on that one component even when called through another. Each input
 * call first checks m_CanInteract. It then asks GetClosestEvent for the single callback whose key
 * lies nearest within range and runs only that one. Pressed and interactable flags are written to
 * every BaneungMulchae on the GameObject, so components stacked on it agree.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaneungMulchae : SunserMulchae
{

    #region Variables

    [HideInInspector]
    public bool m_IsHolding;
    public bool m_Pressed;
    /// <summary>
    /// Time.time of the last ActionDown; ActionUp compares against it to decide on a click and then
    /// resets it to 0.
    /// </summary>
    protected float m_PressedTime;
    /// <summary>
    /// When false, all four input calls return at once; EnableInteraction sets it together with the
    /// colliders.
    /// </summary>
    public bool m_CanInteract = true;

    //Extra events
    public Dictionary<GameObject, ActionAndDistance> m_ExtraDownEvent = new Dictionary<GameObject, ActionAndDistance>();
    /// <summary>
    /// Each dictionary maps a key GameObject to a callback and a range; the key is only used for
    /// its distance to this object.
    /// </summary>
    public Dictionary<GameObject, ActionAndDistance> m_ExtraUpEvent = new Dictionary<GameObject, ActionAndDistance>();
    public Dictionary<GameObject, ActionAndDistance> m_ExtraClickEvent = new Dictionary<GameObject, ActionAndDistance>();
    public Dictionary<GameObject, ActionAndDistance> m_ExtraHoldEvent = new Dictionary<GameObject, ActionAndDistance>();

    #endregion


    #region On-Demand Events

    /// <summary>
    /// Marks every component pressed and stamps the time, then runs the nearest down callback;
    /// ignoreDistance replaces each entry's range with 1.5 units.
    /// </summary>
    public virtual void ActionDown(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }

        SetPressed(true);
        m_PressedTime = Time.time;

        var del = GetClosestEvent(ref m_ExtraDownEvent, true);

        if (del == null) { return; }

        del();
    }

    public virtual void ActionUp(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }

        SetPressed(false);

        // A release under half a second after the press also counts as a click, and it runs before
        // the up callbacks: pressed at 10.0 and released at 10.3 gives 0.3, so ActionClick fires.
        if (Time.time - m_PressedTime < 0.5f)
        {
            ActionClick(mousePosition);
        }

        m_PressedTime = 0;

        // Up callbacks use each entry's own range and also need a clear 3D line to their key.
        var del = GetClosestEvent(ref m_ExtraUpEvent, false, true);

        if (del == null) { return; }

        del();
    }

    public virtual void ActionStay(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }

        // Runs the nearest hold callback within its entry's range, each time it is called.
        var del = GetClosestEvent(ref m_ExtraHoldEvent);

        if (del == null) { return; }

        del();
    }

    public virtual void ActionClick(Vector3 mousePosition)
    {
        if (!m_CanInteract)
        {
            return;
        }

        var del = GetClosestEvent(ref m_ExtraClickEvent);

        if (del == null) { return; }

        del();
    }

    #endregion


    #region Event Handling

    public void AddEvent(ActionType type, GameObject g, ActionDelegate del, float distance = 1.5f)
    {
        // GetComponents returns at least this component, so index 0 exists; it may be a different
        // BaneungMulchae than this one when several share the GameObject.
        var filter = GetComponents<BaneungMulchae>()[0];

        // A key already registered for this type is left as is, and the new delegate and distance
        // are dropped.
        if (filter.IsKeyExists(type, g))
        {
            return;
        }

        var entry = new ActionAndDistance();
        entry.m_Action = del;
        entry.m_Distance = distance;

        switch (type)
        {
            case ActionType.Down:
                filter.m_ExtraDownEvent.Add(g, entry);
                break;

            case ActionType.Up:
                filter.m_ExtraUpEvent.Add(g, entry);
                break;

            case ActionType.Click:
                filter.m_ExtraClickEvent.Add(g, entry);
                break;

            case ActionType.Hold:
                filter.m_ExtraHoldEvent.Add(g, entry);
                break;
        }
    }

    /// <summary>
    /// Removes the key only when present; an absent key or an unmatched type does nothing.
    /// </summary>
    public void RemoveEvent(ActionType type, GameObject g)
    {
        var filter = GetComponents<BaneungMulchae>()[0];

        if (!filter.IsKeyExists(type, g))
        {
            return;
        }

        switch (type)
        {
            //Down
            case ActionType.Down:
                filter.m_ExtraDownEvent.Remove(g);
                break;
            //Up
            case ActionType.Up:
                filter.m_ExtraUpEvent.Remove(g);
                break;
            //Click
            case ActionType.Click:
                filter.m_ExtraClickEvent.Remove(g);
                break;

            //Hold
            case ActionType.Hold:
                filter.m_ExtraHoldEvent.Remove(g);
                break;
        }
    }



    /// <summary>
    /// Remove all extra events registered for a type
    /// </summary>
    public void RemoveAllEvents(ActionType type)
    {
        var filter = GetComponents<BaneungMulchae>()[0];
        switch (type)
        {
            //Down
            case ActionType.Down:
                filter.m_ExtraDownEvent.Clear();
                break;
            //Up
            case ActionType.Up:
                filter.m_ExtraUpEvent.Clear();
                break;
            //Click
            case ActionType.Click:
                filter.m_ExtraClickEvent.Clear();
                break;

            //Hold
            case ActionType.Hold:
                filter.m_ExtraHoldEvent.Clear();
                break;
        }
    }

    public void RemoveAllEvents()
    {
        RemoveAllEvents(ActionType.Up);
        RemoveAllEvents(ActionType.Down);
        RemoveAllEvents(ActionType.Click);
        RemoveAllEvents(ActionType.Hold);
    }

    public void EnableInteraction(bool value)
    {
        // All BaneungMulchae components and all 2D colliders on the GameObject are switched
        // together, so a disabled object runs no callbacks and its colliders are off.
        var filts = gameObject.GetComponents<BaneungMulchae>();

        foreach (var item in filts)
        {
            item.m_CanInteract = value;
        }

        m_CanInteract = value;

        var colls = gameObject.GetComponents<Collider2D>();

        foreach (var item in colls)
        {
            item.enabled = value;
        }
    }


    /// <summary>
    /// Works in two passes. The first keeps entries whose key is within range in the XY plane. The
    /// second returns the delegate of the kept key nearest in full 3D distance. Keys 0.5 and 1.2
    /// away with range 1.5 both pass and the 0.5 one wins; a key 2.0 away is dropped. Returns null
    /// for an empty dictionary or when nothing is in range.
    /// </summary>
    public ActionDelegate GetClosestEvent(ref Dictionary<GameObject, ActionAndDistance> dic, bool ignoreDistance = false, bool useRaycast = false)
    {
        ActionDelegate action = null;

        if (dic.Keys.Count == 0)
        {
            return action;
        }

        var cachedDic = new Dictionary<GameObject, ActionAndDistance>();

        var dist = float.MaxValue;

        foreach (var key in dic.Keys)
        {
            var tempDist = Vector2.Distance(key.transform.position, transform.position);

            // With ignoreDistance the fixed 1.5 replaces the entry's m_Distance; the comparison is
            // strict, so a key exactly at the range is excluded.
            if (tempDist < (ignoreDistance ? 1.5f : dic[key].m_Distance))
            {
                dist = tempDist;

                cachedDic.Add(key, dic[key]);
            }
        }

        var nearestDist = float.MaxValue;

        foreach (var key in cachedDic.Keys)
        {
            var tempDist = Vector3.Distance(key.transform.position, transform.position);

            // Casts a 3D physics ray from this object toward the key, limited to their distance; a
            // hit on any collider other than the key's transform skips that key, while hitting
            // nothing keeps it.
            if (useRaycast)
            {
                var ray = new Ray(transform.position, key.transform.position - transform.position);

                var rayDist = Vector3.Distance(transform.position, key.transform.position);

                Debug.DrawRay(transform.position, key.transform.position - transform.position, Color.red, 3);

                RaycastHit hit;

                Physics.Raycast(ray, out hit, rayDist);

                if (hit.collider != null)
                {
                    Debug.Log("GO " + gameObject.transform.name + " TARGET " + key.transform.name + " HIT " + hit.transform.name);
                    if (hit.transform != key.transform)
                    {
                        continue;
                    }
                }
            }

            if (tempDist < nearestDist)
            {
                nearestDist = tempDist;

                // The delegate is read from the original dictionary; cachedDic holds the same
                // entries.
                action = dic[key].m_Action;
            }
        }

        return action;
    }

    /// <summary>
    /// Check if a delegate is exists inside a specific dictionary
    /// </summary>
    public bool IsKeyExists(ActionType type, GameObject g)
    {
        // Looks up the first component's dictionaries, the same place AddEvent stores; an
        // unmatched type gives false.
        var filter = GetComponents<BaneungMulchae>()[0];

        switch (type)
        {
            //Down
            case ActionType.Down:
                return filter.m_ExtraDownEvent.ContainsKey(g);
            //Up
            case ActionType.Up:
                return filter.m_ExtraUpEvent.ContainsKey(g);
            //Click
            case ActionType.Click:
                return filter.m_ExtraClickEvent.ContainsKey(g);
            //Hold
            case ActionType.Hold:
                return filter.m_ExtraHoldEvent.ContainsKey(g);

            default:
                return false;
        }
    }

    #endregion

    /// <summary>
    /// Sets m_Pressed on every BaneungMulchae of the GameObject, which includes this one.
    /// </summary>
    void SetPressed(bool value)
    {
        var filters = gameObject.GetComponents<BaneungMulchae>();

        foreach (var filter in filters)
        {
            filter.m_Pressed = value;
        }

        m_Pressed = value;
    }
}
