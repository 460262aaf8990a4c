/*
 * Eye slot trigger on a character. Items dragged over it while held register drop handlers, and
 * each handler runs when the item is released. Bandages call the body's eye-bandage routine, and
 * arms-up BandageB medicine leaves a rotated patch copy stacked on the eye. Working goggles mount
 * with a swapped sprite, and other accepted types mount normally; every mounted item also gets a
 * Down handler that releases it when picked up again. OnTriggerExit2D removes the pending Up
 * handlers this trigger registered, so leaving the slot before release cancels the drop.
 */
using System;
using UnityEngine;

public class EyeTrigger:JuingongTrigger
{
    protected override void Start()
    {
        base.Start();

        if(m_MountedObject != null)
        {
            // An item already mounted at start gets a Down handler that drops it back onto the
            // floor layer with gravity and ordering on again, then empties the slot.
            m_MountedObject.AddEvent(ActionType.Down, gameObject, delegate
            {
                m_MountedObject.transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
                m_MountedObject.m_Floor = m_Parent.m_Floor;
                m_MountedObject.EnableGravity(true);
                m_MountedObject.EnableOrder(true);
                m_MountedObject = null;
            }, 3);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        // Nothing is offered while the character itself is being dragged.
        if (m_Parent.m_Pressed) return;

        var mounts = c.GetComponents<MountRefactor>();
        foreach (var mount in mounts)
        {
            var target = mount;

            // The break below ends the loop after the first bandage component set, whether or not
            // a handler was registered.
            if(target.GetComponent<Bandage>() != null)
            {
                // The item must still be held and of a type this slot accepts; m_HandTarget is
                // recorded before any drop happens.
                if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
                {
                    if (target.GetComponent<ArmsUpMount>())
                        m_HandTarget = target;

                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        m_Parent.transform.GetComponent<BodyData>().DoBandageEye(transform);
                        // The collider's object, the bandage item itself, is destroyed after the
                        // body applies the eye bandage.
                        Destroy(c.gameObject);

                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {

                        }, 3);
                    }, 1.5f);
                }
                break;
            }
            else if(target.GetComponent<Medicine>() != null)
            {
                // An item tagged Food ends the whole method, so later mount components on the same
                // collider are not considered.
                if (target.tag == "Food") return;

                Medicine medicine = target.GetComponent<Medicine>();

                // Only arms-up BandageB medicine is handled; other medicine has no break, so the
                // loop moves on to the next mount component.
                if (target.GetComponent<ArmsUpMount>() && medicine.medicineType == MedicineType.BandageB)
                {
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {

                        GameObject addOnBandage = Instantiate(Singleton<BGHelper>.Instance.BandageB);
                        addOnBandage.transform.GetComponent<SpriteRenderer>().sprite = target.transform.GetComponent<SpriteRenderer>().sprite;
                        addOnBandage.transform.parent = transform;
                        addOnBandage.transform.position = target.transform.position;
                        // Depth stacks the patches: childCount already counts the new patch, so
                        // with three children z is -0.001 - 3 * 0.0002 = -0.0016, each later patch
                        // below the earlier ones in z.
                        addOnBandage.transform.localPosition = new Vector3(addOnBandage.transform.localPosition.x, addOnBandage.transform.localPosition.y, -0.001f - transform.childCount * 0.0002f);
                        // A random roll between -180 and 180 degrees keeps repeated patches from
                        // looking identical.
                        float rot = UnityEngine.Random.RandomRange(-180f, 180f);
                        addOnBandage.transform.localRotation = Quaternion.Euler(0, 0, rot);
                        Destroy(target.gameObject);


                    }, 1);
                    break;

                }

            }
                
            else if(target.GetComponent<WorkingGoggle>()!= null)
            {
                if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
                {
                    if (target.GetComponent<ArmsUpMount>())
                        m_HandTarget = target;

                    // Animating items cannot be mounted while the character's animation is locked;
                    // the attempt is only logged.
                    if (target.GetComponent<AnimatingMount>() && m_Parent.m_LockedAnimation)
                    {
                        Debug.Log("cant add on locked");
                    }
                    else
                    {
                        target.AddEvent(ActionType.Up, gameObject, delegate
                        {
                            // Clears whatever occupies the slot, mounts the goggle and switches it
                            // to its worn sprite; the Down handler undoes both when it is picked
                            // up.
                            RemoveCurrentMount(target);
                            MountObject(target);
                            WorkingGoggle wgoggle = target.GetComponent<WorkingGoggle>();
                            wgoggle.ChangeGoggleSprite(true);

                            target.AddEvent(ActionType.Down, gameObject, delegate
                            {
                                ReleaseObject(target, false);
                                wgoggle.ChangeGoggleSprite(false);
                            }, 3);
                        }, 1);
                    }
                }

            }
            else if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
            {
                if (target.GetComponent<ArmsUpMount>())
                    m_HandTarget = target;

                // Same locked-animation check as the goggle branch, for every other accepted type.
                if (target.GetComponent<AnimatingMount>() && m_Parent.m_LockedAnimation)
                {
                    Debug.Log("cant add on locked");
                }
                else
                {
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        // Replaces the current occupant, then arms a Down handler so picking the
                        // item up again releases it.
                        RemoveCurrentMount(target);
                        MountObject(target);

                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {
                            ReleaseObject(target, false);
                        }, 3);

                        // Arms-up items flip the trigger's Hand child vertically when one exists.
                        if (target.GetComponent<ArmsUpMount>() && transform.Find("Hand"))
                            transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = true;


                    }, 1);
                }
            }
        }
    }


    protected void OnTriggerExit2D(Collider2D c)
    {
        // Unlike entry, this runs even while the character is pressed, removing the Up handler
        // keyed to this trigger on every mount component of the leaving collider.
        var mounts = c.GetComponents<MountRefactor>();
        foreach (MountRefactor mount in mounts)
        {
            mount.RemoveEvent(ActionType.Up, gameObject);


        }
    }
}
