/*
 * Slides the elevator's two doors apart or together over 0.7 seconds with TweenPosition. Each door
 * moves doorOffsetX in opposite directions. isDoorOpen tells ElevaBtn whether a trip can start.
 * isAimIng is held true for the duration of the slide so button presses are ignored meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public Transform DoorR;
    public Transform DoorL;

    public float doorOffsetX;

    public ElevaBtn UpBtn;
    public ElevaBtn DownBtn;

    public bool isDoorOpen = false;
    public bool isAimIng = false;

    public void DoOpenDoor()
    {
        StartCoroutine(OpenDoorCo());
    }

    public void DoCloseDoor()
    {
        StartCoroutine(CloseDoorCo());
    }

    protected void OnTriggerEnter2D(Collider2D c)
    {
    }

    IEnumerator OpenDoorCo()
    {
        // isDoorOpen is set at the start, before the slide finishes.
        isAimIng = true;
        isDoorOpen = true;
        // Targets are offsets from the doors' current positions, so opening and closing must
        // alternate or the doors drift; the right door moves +x to open and the left door -x.
        TweenPosition.Begin(DoorR.gameObject, 0.7f, new Vector3(DoorR.transform.position.x + doorOffsetX, DoorR.transform.position.y, DoorR.transform.position.z));
        TweenPosition.Begin(DoorL.gameObject, 0.7f, new Vector3(DoorL.transform.position.x - doorOffsetX, DoorL.transform.position.y, DoorL.transform.position.z));

        // Opening blinks both call buttons.
        UpBtn.ButtonSpriteAnimation();
        DownBtn.ButtonSpriteAnimation();

        yield return new WaitForSeconds(0.7f);
        isAimIng = false;
        yield return null;
    }

    IEnumerator CloseDoorCo()
    {
        isAimIng = true;
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ElevatorDoor);
        isDoorOpen = false;
        TweenPosition.Begin(DoorR.gameObject, 0.7f, new Vector3(DoorR.transform.position.x - doorOffsetX, DoorR.transform.position.y, DoorR.transform.position.z));
        TweenPosition.Begin(DoorL.gameObject, 0.7f, new Vector3(DoorL.transform.position.x + doorOffsetX, DoorL.transform.position.y, DoorL.transform.position.z));

        yield return new WaitForSeconds(0.7f);
        isAimIng = false;
        yield return null;
    }
}
