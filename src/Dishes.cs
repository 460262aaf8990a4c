/*
 * A dish mount whose ApplyMountVisual places it on the trigger at m_Position and m_Rotation,
 * mirrored for the left hand when m_UseMirroring is set, and then turns its colliders off.
 */
using UnityEngine;

// Dishes 그릇 자체를 스크립트로 사용
// DishesHolder 그릇이 놓여질 홀더 역할 스크립트
public class Dishes : ArmsUpMount
{
    public override void ActionDown(UnityEngine.Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
    }

    public bool isFixed = false;

    /// <summary>
    /// 점원이 음식을 내오면 점원의 머리에 붙음
    /// </summary>
    /// <param name="ct"></param>
    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        // An object without a DishesHolder is not mounted on a trigger whose first child already
        // has a DishesHolder.
        if (ct.transform.childCount != 0 && ct.transform.GetChild(0).GetComponent<DishesHolder>() != null && GetComponent<DishesHolder>() == null)
            return;

        if (ct.name == "LeftHand" && m_UseMirroring)
        {
            m_Trigger = ct;
            m_IsMounted = true;

            // Left-hand mirroring negates rotation z and position x, so m_Position (0.2, 0.1, 0)
            // becomes (-0.2, 0.1, 0).
            transform.localEulerAngles = new Vector3(m_Rotation.x, m_Rotation.y, -m_Rotation.z);
            transform.localPosition = new Vector3(m_Position.x * -1, m_Position.y, m_Position.z);
        }
        else if (ct.name == "RightHand" && m_UseMirroring)
        {
            m_Trigger = ct;
            m_IsMounted = true;

            transform.localEulerAngles = m_Rotation;
            transform.localPosition = new Vector3(m_Position.x, m_Position.y, m_Position.z);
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
