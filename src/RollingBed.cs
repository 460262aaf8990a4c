/*
 * A draggable bed that can be parked in an ambulance slot. While it is dragged, ActionStay scans
 * around it each frame and flags when it overlaps an object named "EmbulanceArea", turning gravity
 * off there. Releasing with that flag set parents the bed under ambulanceHolder at a fixed scale.
 * Pressing it while it is parked moves it back under the camera's floor objects and turns sliding
 * and gravity back on. OffCharacter and OnCharacter swap a character's box collider to a fixed
 * size and back, keeping the original values between the two calls.
 */
using UnityEngine;

public class RollingBed : BwhalsungMulchae
{
    /// <summary>
    /// Written only by the latest ActionStay scan and cleared again by PutInAmbulance, so a release
    /// parks the bed only if the most recent drag frame overlapped the area.
    /// </summary>
    private bool isPossible;
    public Transform ambulanceHolder;
    public Transform characterHolder;

    public bool isInCharacter;

    public Juingong currentJuingong;
    Vector2 originOffset;
    Vector2 originSize;

    /// <summary>
    /// Applied uniformly while the bed is parked; ActionDown resets it to Vector3.one when the bed
    /// is pulled out.
    /// </summary>
    float initScale = 0.795f;

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TouchUpWheelChair);
        if (isPossible)
        {
            PutInAmbulance();

        }
    }
	public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        characterHolder.transform.localPosition = new Vector3(characterHolder.transform.localPosition.x,characterHolder.transform.localPosition.y, 0.4f);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.TouchMetal);
        // Only a press on a parked bed detaches it; otherwise the base drag runs with the bed's
        // current parent.
        if (transform.parent == ambulanceHolder)
        {
            transform.parent = JungangJojulja._Instance.m_Camera.m_FloorObjects.transform;
            transform.localScale = Vector3.one;
            IsCanSlide = true;
            m_UseGravity = true;
        }
    }

    public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);
        

        isPossible = false;
        m_UseGravity = true;

        // With a zero direction and radius 1, the cast only finds colliders overlapping a unit
        // circle at the bed's current position.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 1, Vector2.zero);
        for (int i = 0; i < hits.Length; i++)
        {
            
            if (hits[i].collider.transform.name == "EmbulanceArea")
            {
                // Any matching hit sets the flag, and later hits in the same loop never clear it.
                isPossible = true;
                m_UseGravity = false;
            }
        }

        
    }

    void PutInAmbulance()
    {
        // Clearing the drag velocity keeps the bed from carrying leftover motion after it snaps
        // into the slot.
        DragVel = 0;

        isPossible = false;
        IsCanSlide = false;
        transform.parent = ambulanceHolder;
        transform.localScale = new Vector3(initScale, initScale, initScale);
        transform.localPosition = Vector3.zero;
    }

    protected override void Update()
    {
        base.Update();
    }

    public void OffCharacter(Juingong juingong)
    {
        currentJuingong = juingong;
        characterHolder.transform.localPosition = new Vector3(characterHolder.transform.localPosition.x, characterHolder.transform.localPosition.y, 0.4f);
        // The original offset and size are saved before they are overwritten, and OnCharacter
        // restores whatever the latest call saved.
        originOffset = currentJuingong.GetComponent<BoxCollider2D>().offset;
        originSize = currentJuingong.GetComponent<BoxCollider2D>().size;
        currentJuingong.GetComponent<BoxCollider2D>().size = new Vector2(7, 20);
        currentJuingong.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
    }

    public void OnCharacter()
    {
        // With no stored character this does nothing; clearing the reference makes repeated calls
        // no-ops.
        if(currentJuingong != null)
        {
            currentJuingong.GetComponent<BoxCollider2D>().size = originSize;
            currentJuingong.GetComponent<BoxCollider2D>().offset = originOffset;
            currentJuingong = null;
        }
    }
}
