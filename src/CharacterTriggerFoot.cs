/*
 * Acts as a character's foot trigger. When a pressed item enters it, it queues an action to run
 * when the item is released: a bandage wraps the foot, a BandageB medicine heals an existing foot
 * bandage, and work shoes are put on. Leaving the trigger removes those queued release actions.
 * Unmounting is mirrored to the body trigger.
 */
using UnityEngine;

public class CharacterTriggerFoot : JuingongTrigger
{
    private JuingongTrigger m_BodyTrigger;

    protected override void Start()
    {
        base.Start();
    }

    public override void RemoveCurrentMount(MountRefactor nextMount = null, bool callFromSelf = true)
    {
        // The base always gets true, whatever the caller passed.
        base.RemoveCurrentMount(nextMount, true);

        if (m_BodyTrigger == null)
        {
            // The body trigger is taken from the parent on first use and cached.
            m_BodyTrigger = m_Parent.m_BodyTrigger;
        }

        // When false, the call came from the body side, so it is not passed back.
        if (!callFromSelf) return;

        m_BodyTrigger.RemoveCurrentMount(null, false);
        m_BodyTrigger.m_MountedObject = null;
    }

    public void ChangeHandItem(MountRefactor target)
    {
        RemoveCurrentMount(target,true);
        // The current mount is removed before the new one is mounted.
        MountObject(target,true);
        // Pressing the item again releases it from this foot.
        target.AddEvent(ActionType.Down, gameObject, () => { ReleaseObject(target,false); }, 3);
    }

    public void GetBandage()
    {

    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        // No item is applied while the character itself is pressed.
        if (m_Parent.m_Pressed) return;

        foreach (MountRefactor mount in c.GetComponents<MountRefactor>())
        {
            var mountTarget = mount;

            //Bandage puttingOn
            if (mountTarget.GetComponent<Bandage>() != null)
            {
                // The bandage acts only if it is held and its type is one this trigger accepts. On
                // release it wraps the foot and destroys the bandage object.
                if (mountTarget.m_Pressed && m_AvailableTypes.Contains(mountTarget.m_Type))
                {
                    mountTarget.AddEvent(ActionType.Up, gameObject, () =>
                    {
                        m_Parent.transform.GetComponent<BodyData>().DoBandageFoot(transform);
                        Destroy(c.gameObject);
                        mountTarget.AddEvent(ActionType.Down, this.gameObject, () => { }, 3);

                    }, 1.5f);

                }
                // Only the first matching component is handled: the loop stops after a bandage
                // even when nothing was queued.
                break;
            }
            else if (mountTarget.GetComponent<Medicine>() != null)
            {
                if (mountTarget.m_Pressed)
                {
                    mountTarget.AddEvent(ActionType.Up, gameObject, () =>
                    {
                        // The medicine is used up only if it is BandageB and the foot already has
                        // a "BandageFoot" child.
                        if (mountTarget.GetComponent<Medicine>().medicineType == MedicineType.BandageB && transform.Find("BandageFoot") != null)
                        {
                            m_Parent.transform.GetComponent<BodyData>().DoHealBandage(transform.Find("BandageFoot"));
                            Destroy(mountTarget.gameObject);
                        }
                        mountTarget.AddEvent(ActionType.Down, this.gameObject, () => { }, 3);

                    }, 1.5f);

                }
                break;
            }
            //WorkingShoes putting on
            else if (mountTarget.GetComponent<WorkingShoes>() != null)
            {
                WorkingShoes workingShoes = mountTarget.GetComponent<WorkingShoes>();
                if(mountTarget.m_Pressed)
                {

                    mountTarget.AddEvent(ActionType.Up, gameObject, () =>
                    {
                        if (m_Parent.GetComponent<SpineChangeObj>() != null)
                        {

                            m_Parent.GetComponent<SpineChangeObj>().PutOnShoes();
                            SpineChangeObj spineChangeObj = m_Parent.GetComponent<SpineChangeObj>();
                            spineChangeObj.PutOnShoes();


                            // An empty slot simply stores the new shoes and hides them. If older
                            // shoes are held, they reappear at the foot's position and the new
                            // pair takes their place.
                            if (spineChangeObj.ShoesSlot == null)
                            {
                                spineChangeObj.ShoesSlot = workingShoes.gameObject;
                                workingShoes.gameObject.SetActive(false);

                            }
                            else    // 신발이 두개의 옵젝트로 모델화되면서 생긴 버그대처. 원래는 없어도됨.
                            {
                                spineChangeObj.ShoesSlot.transform.position = transform.position;
                                spineChangeObj.ShoesSlot.gameObject.SetActive(true);

                                spineChangeObj.ShoesSlot = workingShoes.gameObject;
                                workingShoes.gameObject.SetActive(false);
                            }

                        }

                    }, 1f);
                    // The loop stops here only when shoes were pressed; otherwise it goes on to
                    // the collider's next component.
                    break;
                }
            }

        }
    }

    protected void OnTriggerExit2D(Collider2D c)
    {
        foreach (MountRefactor mount in c.GetComponents<MountRefactor>())
        {
            // Removes this foot's queued release actions, so an item dragged out before release
            // does nothing.
            mount.RemoveEvent(ActionType.Up, gameObject);
        }
    }
}
