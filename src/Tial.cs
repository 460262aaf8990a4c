/*
 * Picks a tool's mounted pose from the name of the trigger it attaches to: mirrored for a left
 * hand, a separate pose for the mouth, and the default otherwise. Each branch records the trigger
 * and marks the tool mounted, then its colliders are turned off.
 */
using UnityEngine;

public class Tial : ArmsUpMount
{
    public Vector3 mouthRotation;
    public Vector3 mouthPosition;

    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        if (ct.name == "LeftHand" && m_UseMirroring)
        {
            m_Trigger = ct;
            m_IsMounted = true;

            // Mirroring adds 180 to the y rotation and negates x, so m_Position (0.2, 0.1, 0)
            // becomes (-0.2, 0.1, 0). Without m_UseMirroring, a left hand gets the default pose.
            transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y + 180, m_Rotation.z);
            transform.localPosition = new Vector3(m_Position.x * -1, m_Position.y, m_Position.z);
        }
        else if (ct.name == "RightHand" && m_UseMirroring)
        {
            m_Trigger = ct;
            m_IsMounted = true;
            transform.localEulerAngles = m_Rotation;
            transform.localPosition = new Vector3(m_Position.x, m_Position.y, m_Position.z);
        }
        else if(ct.name == "Mouth")
        {
            m_Trigger = ct;
            m_IsMounted = true;


            transform.localEulerAngles = new Vector3(mouthRotation.x, mouthRotation.y, mouthRotation.z);
            transform.localPosition = new Vector3(mouthPosition.x, mouthPosition.y, mouthPosition.z);

        }
        else
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = m_Rotation;
            transform.localPosition = new Vector3(m_Position.x, m_Position.y, m_Position.z);
        }



        EnableColliders(false);

    }

}
