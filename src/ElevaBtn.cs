/*
 * An elevator call button. A press lights the sprite and, unless the button is disabled, starts
 * ChangeFloor. ChangeFloor closes the doors, then asks the scene controller to switch levels and
 * the elevator rig to move. Presses are ignored while the doors are animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElevaBtn : BaneungMulchae
{
    public Elevator eleVatorControl;

    public Sprite OnBtn;
    public Sprite OffBtn;
    public string sceneName;
    public bool isUpBtn = false;
    public bool isDisableButton = false;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        // Returning here also skips lighting the sprite, so a press during a door animation shows
        // no feedback.
        if (eleVatorControl.isAimIng) { return; }

        if (isDisableButton == false)
        {
            StartCoroutine(ChangeFloor());
        }

        ChangeButton(true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        ChangeButton(false);
    }

    public void ChangeButton(bool on)
    {
        if (on)
        {
            GetComponent<SpriteRenderer>().sprite = OnBtn;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = OffBtn;
        }
    }

    public void ButtonSpriteAnimation()
    {
        StartCoroutine(ButtonSpriteAnimationCo());
    }

    /// <summary>
    /// Blinks on, off, on, off at 0.25-second steps, about 0.75 seconds in all; Elevator calls it
    /// when the doors open.
    /// </summary>
    IEnumerator ButtonSpriteAnimationCo()
    {
        ChangeButton(true);
        yield return new WaitForSeconds(0.25f);
        ChangeButton(false);
        yield return new WaitForSeconds(0.25f);
        ChangeButton(true);
        yield return new WaitForSeconds(0.25f);
        ChangeButton(false);
        yield return null;
    }

    IEnumerator ChangeFloor()
    {
        // Nothing happens if the doors are already closed, which also stops a second press from
        // starting another trip.
        if (eleVatorControl.isDoorOpen == false) { yield break; }
        eleVatorControl.DoCloseDoor();
        // The 1-second wait outlasts the 0.7-second door close before the level change and rig
        // move begin.
        yield return new WaitForSeconds(1f);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ElevatorIng);
        JungangJojulja._Instance.sceneJojulja.MoveNextLevelElevator(sceneName, isUpBtn);
        // A delay of 2 makes the rig tween last 3 seconds.
        JungangJojulja._Instance.Elevator.MoveElevator(isUpBtn, 2f);
        yield return null;
    }
}
