/*
 * Attaches items to a character's hand or body slot when they are dropped on this trigger. While a
 * held item overlaps the trigger, an Up event is queued on it, and releasing it there mounts the
 * item, swaps clothing or turns a bandage into a decal. Mounting parents the item under the
 * trigger and turns off its gravity and ordering; pressing a mounted item releases it back to the
 * floor objects. For triggers named Right or Left, Update blends an animator hand layer toward 0,
 * 0.5 or 1, depending on how near the target item is and whether it is mounted.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class JuingongTrigger : BaneungMulchae
{
    public Juingong m_Parent;
    public MountRefactor m_MountedObject;
    /// <summary>
    /// Current and goal weight of animator layer m_HandLayer + 2; Update moves the current weight
    /// toward the goal at 3 units per second.
    /// </summary>
    public float m_CurrentHandWeight;
    public float m_HandWeightTarget;
    bool m_HandUp;

    /// <summary>
    /// 2 for a Right trigger, 3 for a Left one, 0 otherwise; 0 turns off the hand weight logic in
    /// OnEnable and Update.
    /// </summary>
    [HideInInspector]
    public int m_HandLayer;

    /// <summary>
    /// Last arms-up item accepted by this trigger; its distance drives the hand weight.
    /// </summary>
    public MountRefactor m_HandTarget;
    public List<MountType> m_AvailableTypes = new List<MountType>();
    float m_Timer = 1;

    protected override void Start()
    {
        base.Start();

        // The Right check comes first, so a name holding both words counts as Right.
        if (name.Contains("Right"))
        {
            m_HandLayer = 2;
        }
        else if (name.Contains("Left"))
        {
            m_HandLayer = 3;
        }
        else
        {
            return;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D c)
    {
        // No items are accepted while the owning character is being dragged or is locked, and
        // characters that enter are ignored.
        if (m_Parent.m_Pressed) { return; }
        if (m_Parent.isLocked) { return; }

        if (c.GetComponent<Juingong>() != null) { return; }

        MountRefactor[] tmpMounts = c.GetComponents<MountRefactor>();
        for (int i = 0; i < tmpMounts.Length; i++)
        {
            MountRefactor tmpMount = tmpMounts[i];
            // A held arms-up BandageB medicine becomes, on release, a new bandage copy parented to
            // this trigger. The copy takes the item's sprite, a random z rotation in -180..180 and
            // a local z that drops by 0.0002 for each existing child. The original item is
            // destroyed, and the break skips the remaining components of that collider.
            if (tmpMount.GetComponent<Medicine>() != null)
            {
                if (tmpMount.m_Pressed)
                {
                    Medicine tmpMedicine = tmpMount.GetComponent<Medicine>();
                    if (tmpMount.GetComponent<ArmsUpMount>() && tmpMedicine.medicineType == MedicineType.BandageB)
                    {
                        tmpMount.AddEvent(ActionType.Up, this.gameObject, new ActionDelegate(() =>
                        {
                            
                            GameObject addOnBandage = Instantiate (Singleton<BGHelper>.Instance.BandageB);
                            addOnBandage.transform.GetComponent<SpriteRenderer>().sprite = tmpMount.transform.GetComponent<SpriteRenderer>().sprite;
                            addOnBandage.transform.parent = this.transform;
                            addOnBandage.transform.position = tmpMount.transform.position;
                            addOnBandage.transform.localPosition = new Vector3(addOnBandage.transform.localPosition.x,addOnBandage.transform.localPosition.y, -0.002800f	-this.transform.childCount * 0.0002f);
                            float rot = Random.RandomRange(-180, 180);
                            addOnBandage.transform.localRotation = Quaternion.Euler(0f,0f,rot);
                            Destroy(tmpMount.gameObject);
                        }), 1f);
                        break;
                    }
                }
            }

            // Working clothes toggle on release: the first drop puts the work outfit on the
            // character and recolours the item, and a second drop of the same item restores the
            // original clothes.
            if (tmpMount.GetComponent<WorkingClothes>() != null)
            {
                if (tmpMount.m_Pressed)
                {
                    tmpMount.AddEvent(ActionType.Up, this.gameObject, new ActionDelegate(() =>
                        {
                            tmpMount.EnableGravity(true);
                        SpineChangeObj spineChange = m_Parent.GetComponent<SpineChangeObj>();
                        if (spineChange != null)
                        {
                            WorkingClothes workingClothes = tmpMount.GetComponent<WorkingClothes>();
                            if (!workingClothes.isChanged)
                            {
                                spineChange.PutOnWorkingClothes(workingClothes.isTypeA);
                                workingClothes.isChanged = true;
                                workingClothes.ChangeClothes(spineChange.topClothColor, spineChange.bottomClothColor);
                            }
                            else
                            {
                                m_Parent.GetComponent<SpineChangeObj>().PutOnOriginClothes();
                                workingClothes.isChanged = false;
                                workingClothes.ChangeClothes(spineChange.topClothColor, spineChange.bottomClothColor);
                            }
                        }
                    }), 1f);
                    break;
                }
            }

            // Any other held item whose mount type this trigger lists is queued for mounting on
            // release; animating items are refused while the character's animation is locked.
            if (tmpMount.m_Pressed && m_AvailableTypes.Contains(tmpMount.m_Type))
            {

                if (tmpMount.GetComponent<ArmsUpMount>())
                {
                    m_HandTarget = tmpMount;
                }

                if (tmpMount.GetComponent<AnimatingMount>() && m_Parent.m_LockedAnimation)
                {
                    Debug.Log("cant add on locked");
                }
                else
                {
                    // On release, the current mount is dropped first when it has the same type.
                    // The new item is then mounted and gets a Down event that releases it again,
                    // and arms-up items flip the hand sprite.
                    tmpMount.AddEvent(ActionType.Up, this.gameObject, new ActionDelegate(() =>
                    {
                        RemoveCurrentMount(tmpMount);

                        MountObject(tmpMount);
                        tmpMount.AddEvent(ActionType.Down, this.gameObject, new ActionDelegate(() =>
                        {
                            ReleaseObject(tmpMount);
                        }), 3f);
                        if (tmpMount.GetComponent<ArmsUpMount>() && transform.Find("Hand"))
                        {
                            (transform.Find("Hand")).GetComponent<SpriteRenderer>().flipY = true;
                        }
                    }), 1f);
                }
            }
        }
    }

    /// <summary>
    /// Leaving the trigger removes the Up events this trigger queued, so releasing the item
    /// elsewhere does nothing here; the loop also stops at the first null entry.
    /// </summary>
    void OnTriggerExit2D(Collider2D c)
    {
        if (m_Parent.m_Pressed) { return; }
        if (m_Parent.isLocked) { return; }
        MountRefactor[] tmpMounts = c.GetComponents<MountRefactor>();
        for (int i = 0; i < tmpMounts.Length && tmpMounts[i] != null; i++)
        {
            tmpMounts[i].RemoveEvent(ActionType.Up, this.gameObject);
        }
    }

    protected virtual void OnTriggerStay2D(Collider2D c)
    {

    }

    /// <summary>
    /// Does nothing when nothing is mounted or when nextMount has a different type, so an item of
    /// another type never displaces the current one. Otherwise the mounted item goes back to the
    /// floor objects on the character's floor with gravity and ordering on.
    /// </summary>
    public virtual void RemoveCurrentMount(MountRefactor nextMount = null, bool callFromSelf = true)
    {
        if (m_MountedObject == null || (nextMount != null && nextMount.m_Type != m_MountedObject.m_Type))
        {
            return;
        }

        MountRefactor tmpMount = m_MountedObject;
        tmpMount.RemoveEvent(ActionType.Down, this.gameObject);
        tmpMount.EnableGravity(true);
        tmpMount.EnableOrder(true);
        tmpMount.transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
        tmpMount.ResetVisual(this);
        tmpMount.isMounted = false;
        tmpMount.m_Floor = m_Parent.m_Floor;
        tmpMount.ApplyGravity(false);

        TweenMountDown(tmpMount.gameObject, Vector3.zero);

        if (tmpMount.GetComponent<ArmsUpMount>() && transform.Find("Hand"))
        {
            (transform.Find("Hand")).GetComponent<SpriteRenderer>().flipY = false;
        }
    }

    /// <summary>
    /// Both mounted flags are set; ReleaseObject checks m_IsMounted and clears only isMounted.
    /// </summary>
    protected virtual void MountObject(MountRefactor mount, bool playExpression = true)
    {
        if (mount == null) { return; }

        mount.EnableOrder(false);
        mount.SetParent(this.transform);
        mount.ApplyMountVisual(this);
        mount.EnableGravity(false);
        mount.m_IsMounted = true;
        mount.isMounted = true;

        m_MountedObject = mount;
    }

    /// <summary>
    /// Refuses when the item is not mounted, or when it cannot be unmounted and force is false.
    /// </summary>
    public void ReleaseObject(MountRefactor mount, bool force = false)
    {
        if (!mount.m_IsMounted ||
           (!mount.m_CanUnmount && !force))
        {
            return;
        }

        mount.transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
        mount.m_Floor = m_Parent.m_Floor;

        mount.EnableGravity(true);
        mount.EnableOrder(true);

        mount.ResetVisual(this);

        mount.isMounted = false;
        m_MountedObject = null;
    }

    /// <summary>
    /// Empty hook for subclasses; RemoveCurrentMount calls it with the unmounted item and a zero
    /// offset.
    /// </summary>
    protected virtual void TweenMountDown(GameObject g, Vector3 offset)
    {
    }

    void OnEnable()
    {
        if (m_HandLayer == 0) 
        {
            return;
        }
        // Reapplies the stored hand weight to the animator layer when the trigger is enabled.
        m_Parent.m_Animator.SetLayerWeight(m_HandLayer + 2, m_CurrentHandWeight);
    }

    void Update()
    {
        if (m_HandLayer == 0) { return; }

        // Without a mounted item, the goal is 0.5 within 0.5 units of the hand target and 0 beyond
        // 0.8. Between those distances the previous goal is kept, so the hand does not flicker at
        // the edge. With an item mounted and a target known, the goal is 1.
        if (m_MountedObject == null)
        {
            if (m_HandTarget != null)
            {
                if (Vector2.Distance(transform.position, m_HandTarget.transform.position) < 0.5f)
                {
                    m_HandWeightTarget = .5f;
                }
                if (Vector2.Distance(transform.position, m_HandTarget.transform.position) > 0.8f)
                {
                    m_HandWeightTarget = 0f;
                }
            }
        }
        else
        {
            if (m_HandTarget != null)
            {
                m_HandWeightTarget = 1f;
            }
        }

        if (m_CurrentHandWeight == m_HandWeightTarget) { return; }

        // A non-idle, active animation state forces the goal to 0, lowering the hand during other
        // animations.
        if (m_Parent.m_AnimationStateName != "Idle" &&
            m_Parent.m_AnimationStateName != string.Empty &&
            m_Parent.m_AnimationStateValue)
        {
            m_HandWeightTarget = 0f;
        }

        // Example: moving from 0 toward 1 at 60 frames per second adds 0.05 per frame, so the
        // weight reaches 1 in about a third of a second.
        m_CurrentHandWeight = Mathf.MoveTowards(m_CurrentHandWeight, m_HandWeightTarget, Time.deltaTime * 3.0f);

        m_Parent.m_Animator.SetLayerWeight(m_HandLayer + 2, m_CurrentHandWeight);

        // The animator is told whether a hand layer is in use from the goal, not from the current
        // weight.
        if (m_HandWeightTarget > 0)
        {
            m_Parent.RecalculateAnimator(true);
        }
        else
        {
            m_Parent.RecalculateAnimator(false);
        }
    }
}
