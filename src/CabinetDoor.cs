/*
 * Toggles a cabinet door between open and closed on each press. Each toggle plays a sound and
 * swaps which of the two child visuals is shown. It also sets the BoxCollider2D offset and size
 * for the new state and turns the gravityList objects on only while the door is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class CabinetDoor : BaneungMulchae
{
    public Transform OnTrs;
    public Transform OffTrs;
    /// <summary>
    /// Starts false, so the first press opens the door.
    /// </summary>
    private bool isOpen;
    public Vector2 closedOffset;
    public Vector2 closedScale;
    public Vector2 openedOffset;
    public Vector2 openedScale;
    public List<Transform> gravityList;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (isOpen)
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DoorClose);

            OnTrs.gameObject.SetActive(false);
            OffTrs.gameObject.SetActive(true);
            isOpen = false;
            // The collider is reshaped so the clickable area matches the shown visual.
            GetComponent<BoxCollider2D>().offset = closedOffset;
            GetComponent<BoxCollider2D>().size = closedScale;

            if (gravityList.Count > 0)
            {
                // Objects in gravityList exist only while the door is open and are deactivated
                // again when it closes.
                for (int i = 0; i < gravityList.Count; i++)
                {
                    gravityList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DoorOpen);
            OnTrs.gameObject.SetActive(true);
            OffTrs.gameObject.SetActive(false);
            isOpen = true;
            GetComponent<BoxCollider2D>().offset = openedOffset;
            GetComponent<BoxCollider2D>().size = openedScale;

            if (gravityList.Count > 0)
            {
                for (int i = 0; i < gravityList.Count; i++)
                {
                    gravityList[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
