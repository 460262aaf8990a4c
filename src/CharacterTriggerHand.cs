/*
 * Handles items dragged into a character's hand trigger. When a pressed item enters,
 * OnTriggerEnter2D chooses a branch from the item's components (bandage, medicine, glove, or any
 * other accepted mount) and registers an Up callback on it, so the effect only happens if the item
 * is released while it still overlaps the hand. OnTriggerExit2D removes those callbacks. A pick-up
 * always runs RemoveCurrentMount, then MountObject, then adds a Down callback that calls
 * ReleaseObject, so grabbing the held item again lets it go.
 */
using UnityEngine;

public class CharacterTriggerHand : JuingongTrigger
{
    /// <summary>
    /// Body trigger of the same character, fetched from m_Parent on the first RemoveCurrentMount
    /// call.
    /// </summary>
    private JuingongTrigger m_BodyTrigger = null;
    
    protected override void Start()
    {
        base.Start();
    }

    public override void RemoveCurrentMount(MountRefactor nextMount = null, bool callFromSelf = true)
    {
        base.RemoveCurrentMount(nextMount);
        // The body trigger is cached before the early return, so the field is filled even when the
        // call came from the body trigger.
        if (m_BodyTrigger == null) m_BodyTrigger = m_Parent.m_BodyTrigger;
        // A call coming back from the body trigger passes false and stops here, so the two
        // triggers do not keep calling each other.
        if (callFromSelf == false) return;
        // Emptying the hand also empties the body trigger: its removal runs with false, and then
        // its m_MountedObject is set to null directly.
        m_BodyTrigger.RemoveCurrentMount(null, false);
        m_BodyTrigger.m_MountedObject = null;
    }

    // 손에 주요 아이템을 장착하는 함수 (주사기from의료함)
    public void ChangeHandItem(MountRefactor target)
    {
        RemoveCurrentMount(target);
        MountObject(target);
        // Clears every event already on the item, such as an Up callback from entering a trigger,
        // so only the releasing Down stays.
        target.RemoveAllEvents();
        target.AddEvent(ActionType.Down, gameObject, delegate
        {
            ReleaseObject(target, false); // 손 떼지 않는 상태에서 다시 집어 테이블에 놓으려면, true 넣어줘야함
        }, 3f);
    }

    public void GetBandage()
    {
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (m_Parent.m_Pressed) return;
        // Bandage, Medicine and pressed glove items return after the first MountRefactor, because
        // their component checks look at the whole object. Other items run the generic case once
        // per MountRefactor.
        MountRefactor[] mounts = c.GetComponents<MountRefactor>();

        foreach (MountRefactor mount in mounts)
        {
            MountRefactor target = mount;
            if (target.GetComponent<Bandage>() != null)
            {
                // A bandage is used only while it is held and only if its m_Type is in
                // m_AvailableTypes. The return below skips every other check in both cases.
                if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
                {
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        // On release the bandage is used up: BodyData applies it to this hand, and
                        // the dragged bandage object is destroyed.
                        m_Parent.transform.GetComponent<BodyData>().DoBandageHand(transform);
                        Destroy(c.gameObject);
                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {
                            // do nothing, but work it in ReleaseObject function
                        }, 3f);
                    }, 1.5f);
                }
                return;
            }
            else if (target.GetComponent<Medicine>() != null)
            {
                // Medicine is accepted without the m_AvailableTypes check that bandages and
                // generic items need.
                if (target.m_Pressed)
                {
                    Medicine medicine = target.GetComponent<Medicine>();
                    // A BandageB counts as m_HandTarget only while this hand has no "BandageHand"
                    // child.
                    if (target.GetComponent<ArmsUpMount>() && medicine.medicineType != MedicineType.BandageB)
                        m_HandTarget = target;
                    else if (target.GetComponent<ArmsUpMount>() && medicine.medicineType == MedicineType.BandageB && transform.Find("BandageHand") == null)
                        m_HandTarget = target;

                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        // A BandageB dropped on a hand that already has a "BandageHand" child
                        // heals that bandage and is destroyed. Otherwise it is picked up like
                        // other medicine.
                        if (medicine.medicineType == MedicineType.BandageB)
                        {
                            // 빵댄지 치료 방식 >> 만약 손에 붕대가 붙어있다면... else 들고오는 로직
                            if (transform.Find("BandageHand") != null)
                            {
                                m_Parent.transform.GetComponent<BodyData>().DoHealBandage(transform.Find("BandageHand"));
                                Destroy(target.gameObject);
                            }
                            else
                            {
                                JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Pick);
                                m_Parent.PlayFacialMomentExpression(ExpressionType.Smile);

                                RemoveCurrentMount(target);
                                MountObject(target);
                                target.AddEvent(ActionType.Down, gameObject, delegate
                                {
                                    ReleaseObject(target, false); // 손 떼지 않는 상태에서 다시 집어 테이블에 놓으려면, true 넣어줘야함
                                }, 3f);
                            }

                        }
                        else if (medicine.medicineType == MedicineType.BottleA)
                        {
                            medicine.GetComponent<SpriteRenderer>().sprite = medicine.bottleASprite;
                            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Pick);
                            m_Parent.PlayFacialMomentExpression(ExpressionType.Smile);

                            RemoveCurrentMount(target);
                            MountObject(target);
                            medicine.DoEmitParticle();
                            target.AddEvent(ActionType.Down, gameObject, delegate
                            {
                                ReleaseObject(target, false); // 손 떼지 않는 상태에서 다시 집어 테이블에 놓으려면, true 넣어줘야함
                            }, 3f);
                        }
                        else
                        {
                            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Pick);
                            m_Parent.PlayFacialMomentExpression(ExpressionType.Smile);
                            RemoveCurrentMount(target);
                            MountObject(target);
                            target.AddEvent(ActionType.Down, gameObject, delegate
                            {
                                ReleaseObject(target, false); // 손 떼지 않는 상태에서 다시 집어 테이블에 놓으려면, true 넣어줘야함
                            }, 3f);
                        }
                        target.AddEvent(ActionType.Down, gameObject, delegate
                        {
                            // do nothing, but work it in ReleaseObject function
                        }, 3f);
                    }, 1.5f);
                }
                return;
            }
            else if (target.GetComponent<WorkingGlobe>() != null)
            {
                WorkingGlobe Globe = target.GetComponent<WorkingGlobe>();
                // An unpressed glove falls through to the generic check, which also needs
                // m_Pressed, so nothing is registered for it.
                if (target.m_Pressed)
                {
                    // WorkingGlobe의 존재 유무에 따른, 의료용 장갑을 점원의 양손에 출력하는 부분입니다
                    target.AddEvent(ActionType.Up, gameObject, delegate
                    {
                        if (m_Parent.GetComponent<SpineChangeObj>() != null)
                        {
                            SpineChangeObj spineChange = m_Parent.GetComponent<SpineChangeObj>();
                            spineChange.PutOnGlobes(Globe.isTypeA);

                            // 최초 슬롯됐니?
                            if(spineChange.GlobSlot == null)
                            {
                                // First glove: it is kept in GlobSlot and hidden.
                                spineChange.GlobSlot = Globe.gameObject;
                                Globe.gameObject.SetActive(false);
                            }
                            else
                            {
                                // Swap: the glove worn until now reappears at this hand's
                                // position, and the new glove takes its place in GlobSlot, hidden.
                                spineChange.GlobSlot.transform.position = transform.position;
                                spineChange.GlobSlot.gameObject.SetActive(true);
                                spineChange.GlobSlot = Globe.gameObject;
                                Globe.gameObject.SetActive(false);
                            }
                        }
                    }, 1f);
                    return;
                }
            }

            if (target.m_Pressed && m_AvailableTypes.Contains(target.m_Type))
            {                
                if (target.GetComponent<ArmsUpMount>()) m_HandTarget = target;
                // These flags are set as soon as the item overlaps, before release. They are read
                // from the collider's object, and OnTriggerExit2D clears the Syringe and
                // Thermometer flags.
                if (c.transform.GetComponent<Syringe>() != null)
                    c.transform.GetComponent<Syringe>().isInTrigger = true;

                if (c.transform.GetComponent<Thermometer>() != null)
                    c.transform.GetComponent<Thermometer>().isInTrigger = true;

                if (c.transform.GetComponent<FireExtinguish>() != null)
                    c.transform.GetComponent<FireExtinguish>().curGetJuingong = m_Parent;

                target.AddEvent(ActionType.Up, gameObject, delegate
                {
                    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Pick);
                    m_Parent.PlayFacialMomentExpression(ExpressionType.Smile);
                    RemoveCurrentMount(target);
                    MountObject(target);
                    target.AddEvent(ActionType.Down, gameObject, delegate
                    {
                        ReleaseObject(target, false); // 손 떼지 않는 상태에서 다시 집어 테이블에 놓으려면, true 넣어줘야함
                    }, 3f);
                }, 1.5f);
            }
        }
    }

    protected void OnTriggerExit2D(Collider2D c)
    {
        // Leaving cancels every pending Up callback this hand registered, so releasing the item
        // elsewhere neither mounts it nor uses it up.
        MountRefactor[] mounts = c.GetComponents<MountRefactor>();

        foreach (MountRefactor mount in mounts)
        {
            mount.RemoveEvent(ActionType.Up, gameObject);
        }

        if (c.transform.GetComponent<Syringe>() != null)
            c.transform.GetComponent<Syringe>().isInTrigger = false;

        if (c.transform.GetComponent<Thermometer>() != null)
            c.transform.GetComponent<Thermometer>().isInTrigger = false;
    }
}
