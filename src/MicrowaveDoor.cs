/*
 * Toggles a microwave door on each press. Opening and closing swap which of two child visuals is
 * shown and play the matching sound. They also reshape the BoxCollider2D to the configured open or
 * closed offset and size. Every object in gravityList is switched on when the door opens and off
 * when it closes. isOpen is public, so its Inspector value sets the state that the first press
 * flips.
 */
using UnityEngine;
using System.Collections.Generic;

public class MicrowaveDoor : BaneungMulchae
{
    public Transform OnTrs;
    public Transform OffTrs;

    public bool isOpen;

    public Vector2 closedOffset;
    public Vector2 closedScale;

    public Vector2 openedOffset;
    public Vector2 openedScale;

    public List<Transform> gravityList;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        PushDoor();
    }

    public void PushDoor()
    {
        if (isOpen)
        {
            DoClose();

            if (gravityList.Count > 0)
            {
                for (int i = 0; i < gravityList.Count; i++)
                {
                    gravityList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            DoOpen();
            
            if (gravityList.Count > 0)
            {
                for (int i = 0; i < gravityList.Count; i++)
                {
                    gravityList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Calling this directly closes the door without toggling, but it leaves gravityList alone, and
    /// it plays the sound even when the door is already closed.
    /// </summary>
    public void DoClose()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicrowaveClose);

        OnTrs.gameObject.SetActive(false);
        OffTrs.gameObject.SetActive(true);
        isOpen = false;

        GetComponent<BoxCollider2D>().offset = closedOffset;
        GetComponent<BoxCollider2D>().size = closedScale;
    }


    public void DoOpen()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicrowaveOpen);

        OnTrs.gameObject.SetActive(true);
        OffTrs.gameObject.SetActive(false);
        isOpen = true;

        GetComponent<BoxCollider2D>().offset = openedOffset;
        GetComponent<BoxCollider2D>().size = openedScale;
    }
}
