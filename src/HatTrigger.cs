/*
 * Head slot trigger: items held over it register drop handlers that run on release. Bandages call
 * the body's head-bandage routine, and BandageB medicine heals an existing head bandage. Other
 * accepted items replace the current hat with a particle burst, a sound and a smile. Entry and
 * exit are both ignored while the character is pressed or locked, and exit removes this trigger's
 * pending Up handlers.
 */
using System;
using UnityEngine;

public class HatTrigger:JuingongTrigger
{


    protected override void Start()
    {
        base.Start();

        // An item mounted at start gets a Down handler that returns it to the floor layer with
        // gravity and ordering on, then empties the slot.
        if(m_MountedObject != null)
        {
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

    protected override void MountObject(MountRefactor mount, bool playExpression = true)
    {
        base.MountObject(mount, playExpression);
        
        // The burst is placed at the item's position, 0.2 lower in z.
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, mount.transform.position + new Vector3(0, 0, -0.2f), 2);

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.HatTrigger);

        m_Parent.PlayFacialMomentExpression(ExpressionType.Smile);
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (m_Parent.m_Pressed) return;

        // A locked character accepts nothing here.
        if (m_Parent.isLocked) return;

        var mounts = c.GetComponents<MountRefactor>();
        foreach (var mount in mounts)
        {
            var target = mount;

            if (target.GetComponent<Bandage>() != null)
            {
                if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
                {
                    if (target.GetComponent<ArmsUpMount>())
                        m_HandTarget = target;

                    // Dropping the bandage calls DoBandageHead with this trigger and destroys the
                    // collider's object.
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        m_Parent.transform.GetComponent<BodyData>().DoBandageHead(transform);
                        Destroy(c.gameObject);

                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {

                        }, 3);
                    }, 1.5f);
                }
                break;
            }
                        
            else if (target.GetComponent<Medicine>() != null)
            {
                if (target.tag == "Food") return;

                // Medicine only needs to be held: its type is not checked against
                // m_AvailableTypes, and its kind is tested at drop time.
                if (target.m_Pressed)
                {
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        // Healing needs a BandageHead child; if there is none, the drop does
                        // nothing and the item is kept.
                        if (target.GetComponent<Medicine>().medicineType == MedicineType.BandageB && transform.Find("BandageHead") != null)
                        {
                            m_Parent.transform.GetComponent<BodyData>().DoHealBandage(transform.Find("BandageHead"));
                            Destroy(target.gameObject);
                        }

                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {

                        }, 3);
                    }, 1.5f);
                }
                // Medicine always ends the loop, whether or not a handler was registered.
                break;
            }
            else if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
            {
                if (target.GetComponent<ArmsUpMount>())
                    m_HandTarget = target;

                // Animating items are refused while the character's animation is locked; only a
                // log line results.
                if (target.GetComponent<AnimatingMount>() && m_Parent.m_LockedAnimation)
                {
                    Debug.Log("cant add on locked");
                }
                else
                {
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        // Replaces the current hat; the overridden MountObject adds the particle,
                        // sound and smile.
                        RemoveCurrentMount(target);
                        MountObject(target);

                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {
                            ReleaseObject(target, false);
                        }, 3);

                        // Arms-up items flip the Hand child vertically when one exists.
                        if (target.GetComponent<ArmsUpMount>() && transform.Find("Hand"))
                            transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = true;


                    }, 1);
                }
            }
        }
    }


    protected void OnTriggerExit2D(Collider2D c)
    {

        // These are the same pressed and locked guards as on entry, so while either holds, pending
        // Up handlers stay registered.
        if (m_Parent.m_Pressed) return;

        if (m_Parent.isLocked) return;
        
        var mounts = c.GetComponents<MountRefactor>();
        foreach (MountRefactor mount in mounts)
        {
            mount.RemoveEvent(ActionType.Up, gameObject);


        }
    }
}
