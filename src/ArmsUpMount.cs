/*
 * Mountable tool for a character's hands and other triggers, with optional manual start scale and
 * rotation, touch sounds and z flips. Pointer events are passed on to an InputChildComponent on
 * the same object when one exists. On release, an object tagged Tool that has a ToolBaseHolder
 * under it is parented to that holder with gravity off, and the next press lifts it back out. When
 * gravity is applied, a Trash found under the object receives it. ApplyMountVisual places the tool
 * according to the trigger's name and mirrors the left-hand pose.
 */
using UnityEngine;

// ArmsUpMount Component can be mounted to Right / Left Hand triggers of the character.
// Used for air fork, ball, etc.
public class ArmsUpMount : MountRefactor
{
    /// <summary>
    /// When false, hand triggers fall through to the generic placement branch instead of the
    /// mirrored hand poses.
    /// </summary>
    public bool m_UseMirroring = true;

    public bool m_UseManualInitScale;
    public Vector3 m_ManualInitScale;

    public bool m_UseManualInitRotation;
    public Vector3 m_ManualInitRotation;

    public bool UseAutoBgParent = false;

    public bool touchSoundOn;
    public SoriJongryu touchSound;

    public bool addCustomInitTrs;

    public bool rightHandZNegate;

    public bool leftHandZNegate;

    protected override void Start()
    {
        base.Start();

        // The manual values replace the init scale and rotation after base.Start, so they override
        // whatever the base recorded.
        if (m_UseManualInitScale)
        {
            m_InitScale = m_ManualInitScale;
        }

        if (!m_UseManualInitRotation)
        {
            return;
        }
        
        m_InitRotation = m_ManualInitRotation;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        if (GetComponent<InputChildComponent>() != null)
        {
            GetComponent<InputChildComponent>().ActionUp(mousePosition);
        }

        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ActionUp);

        // Restored only while the tool is loose, so a mounted tool keeps the pose ApplyMountVisual
        // gave it.
        if (m_UseManualInitRotation && !m_IsMounted)
        {
            transform.localEulerAngles = m_ManualInitRotation;
        }

        if (transform.tag == "Tool")
        {
            // Casts along +z from the tool's position to find a 2D collider under it, up to 10000
            // units.
            Ray r = new Ray(transform.position, new Vector3(0, 0, 1));
            RaycastHit2D hit = Physics2D.GetRayIntersection(r, 10000.0f);

            if (hit.collider != null)
            {
                if (hit.collider.GetComponent<ToolBaseHolder>() != null)
                {
                    m_UseGravity = false;
                    transform.SetParent(hit.collider.transform);
                    // Keeps the x and y found after reparenting and sets local z to 0 inside the
                    // holder.
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
                }
            }
        }

        // The base release runs last, so it already sees m_UseGravity false when a holder was
        // found.
        base.ActionUp(mousePosition);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (UseAutoBgParent)
        {
            transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
        }

        if (m_UseManualInitScale)
        {
            // Resets to the manual scale on every press, which also clears any z flip applied
            // while mounted.
            transform.localScale = m_ManualInitScale;
        }

        if (GetComponent<InputChildComponent>() != null) 
        {
            GetComponent<InputChildComponent>().ActionDown(mousePosition);
        }

        // Leaving a stand climbs three levels from the tool to the holder's grandparent, undoing
        // the parenting and the gravity switch done on release.
        if (transform.parent != null && transform.parent.name == "ToolBaseHolder")
        {
            transform.parent = transform.parent.parent.parent;
            m_UseGravity = true;
        }

        if (touchSoundOn)
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(touchSound);
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        if (GetComponent<InputChildComponent>() != null)
        {
            GetComponent<InputChildComponent>().ActionStay(mousePosition);
        }
    }

	public override void ApplyGravity(bool withsound = true)
	{
		// Handed to the gravity system's ApplyGravity; when invoked, it casts along +z for a Trash
		// and plays the drop sound.
		EventDelegate ev = new EventDelegate(delegate
		{
			Ray r = new Ray(transform.position, new Vector3(0, 0, 1));
			RaycastHit2D hit = Physics2D.GetRayIntersection(r, 1000f);
			if (hit.collider != null)
			{
				if (hit.collider.GetComponent<Trash>() != null)
				{
					hit.collider.GetComponent<Trash>().Trashing(gameObject);
				}
			}
			JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Drop);
		});
		JungangJojulja._Instance.m_Gravity.HitGround(this);
		JungangJojulja._Instance.m_Gravity.ApplyGravity(this, withsound, default(Vector3), ev);
	}

    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        // The left hand is mirrored by 180 degrees about y and z. Custom offsets add m_Rotation
        // and negate m_Position.y and drop z, so (0.2, 0.3, 1) becomes (0.2, -0.3, 0).
        if ((ct.name == "LeftHand") && (m_UseMirroring))
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = new Vector3(0, 180, 180);
            transform.localPosition = new Vector3(0, 0, 0);

            if (addCustomInitTrs)
            {
                transform.localEulerAngles = new Vector3(0, 180, 180) + m_Rotation;
                transform.localPosition = new Vector3(0, 0, 0) + new Vector3(m_Position.x, -m_Position.y, 0);
            }

            if (leftHandZNegate)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -transform.localScale.z);
            }

        }
        else if ((ct.name == "RightHand") && (m_UseMirroring))
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = new Vector3(0, 0, 0);
            transform.localPosition = new Vector3(0, 0, 0);

            if (addCustomInitTrs)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0) + m_Rotation;
                // The right hand uses m_Position as it is, z included.
                transform.localPosition = new Vector3(0, 0, 0) + m_Position;
            }

            if (rightHandZNegate)
            {
                // Negates the current z scale, so two mounts without a reset in between cancel
                // each other out.
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -transform.localScale.z);
            }

        }
        else if (ct.name == "Mouth")
        {
            // Skip Mouth
        }
        else
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = m_Rotation;
            transform.localPosition = new Vector3(m_Position.x, m_Position.y, m_Position.z);

        }

        // Colliders are turned off in every branch, including Mouth, which sets neither m_Trigger
        // nor m_IsMounted.
        EnableColliders(false);
    }
}
