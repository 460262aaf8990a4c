/*
 * Lets the player drag a syringe onto a Juingong character and inject it. ActionDown records the
 * pick-up position and parent. ActionStay searches each frame for a nearby character, aims the
 * needle child at it, and sets isPossible, which also stops gravity from applying. ActionUp starts
 * ActionUpCo only when a target was found and isInTrigger is false. ActionUpCo plays the
 * injection, bursts particles, tweens back, heals the target and briefly makes it smile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Syringe : ArmsUpMount {

    public ParticleSystem ptc;

    Vector3 pickedPos;
    Transform pickedParent;

    public bool isInTrigger;

    Vector3 targetPos;
    bool isPossible;
    Juingong curPossibleCharacter;

    public override void ActionUp(Vector3 mousePosition) {
        base.ActionUp(mousePosition);

        if (isPossible && !isInTrigger) {
            StartCoroutine(ActionUpCo());
        }
    }

    public override void ActionDown(Vector3 mousePosition) {
        pickedPos = transform.position;

        // The parent is only recorded when it is not a CharacterTriggerHand, so the syringe later
        // returns to the last ordinary parent.
        if (transform.parent.GetComponent<CharacterTriggerHand>() == null) {
            pickedParent = transform.parent;
        }

        base.ActionDown(mousePosition);
    }

    public override void ActionStay(Vector3 mousePosition) {

        base.ActionStay(mousePosition);

        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));

        // A cast with zero distance along Vector2.zero works as an overlap test of a circle with
        // radius 1.5 around the syringe.
        var hits = Physics2D.CircleCastAll(transform.position, 1.5f, Vector2.zero, 0f);
        var count = 0;

        // Only the first Juingong in the hit array is used, because the loop breaks after it.
        for (int i = 0; i < hits.Length; i++) {
            if (hits[i].collider.GetComponent<Juingong>() != null) {
                curPossibleCharacter = hits[i].collider.transform.GetComponent<Juingong>();
                targetPos = hits[i].collider.transform.position;

                Vector3 dir = targetPos - transform.position;
                // Z is dropped so the needle only rotates in the 2D plane. For example, a target
                // directly to the right gives dir (1,0,0), which rotates the child -90 degrees
                // about z.
                dir = new Vector3(dir.x, dir.y, 0f);

                transform.GetChild(0).rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f), dir.normalized);

                count = count + 1;
                break;
            }

        }

        if (count == 0) {
            curPossibleCharacter = null;
            isPossible = false;
            // FromToRotation from up to up is the identity, so this clears any earlier aim.
            transform.GetChild(0).rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f),
                new Vector3(0f, 1f, 0f));
            return;
        }

        isPossible = true;
    }

    public override void ApplyGravity(bool withsound = true) {
        // Gravity is skipped while hovering over a target, which keeps the syringe in place for
        // the injection.
        if (isPossible) return;
        base.ApplyGravity(withsound);
    }

    IEnumerator ActionDownCo() {
        ptc.Play();

        yield return new WaitForSeconds(0.2f);

        ptc.Stop();
        yield return null;
    }

    IEnumerator ActionUpCo() {
        // Only z changes, to -20. X and y stay where the syringe was dropped.
        transform.position = new Vector3(transform.position.x, transform.position.y, -20f);

        transform.GetChild(0).GetChild(0).GetComponent<Animation>().Play("syringeAnim");
        if (curPossibleCharacter != null) {
            curPossibleCharacter.SetAnimatorStateMoment("syringeAction");
        }

        // The wait is split at half the clip length. For a 1 s clip, particles start at 0.5 s and
        // the return begins at 1.0 s.
        yield return new WaitForSeconds(
            transform.GetChild(0).GetChild(0).GetComponent<Animation>().GetClip("syringeAnim").length / 2f);

        StartCoroutine(ActionDownCo());

        yield return new WaitForSeconds(
            transform.GetChild(0).GetChild(0).GetComponent<Animation>().GetClip("syringeAnim").length / 2f);

        // Reparenting waits for the 0.4 s tween to finish, but the needle rotation below resets
        // right away.
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.4f, pickedPos);
        EventDelegate.Set(tween.onFinished, delegate {
            // 원위치 파츠에 배치
            transform.parent = pickedParent;
        });

        transform.GetChild(0).rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 0f));

        // The target can be null here, since the tween callback does not depend on it.
        if (curPossibleCharacter != null) {
            if (curPossibleCharacter.GetComponent<BodyData>() != null)
                curPossibleCharacter.GetComponent<BodyData>().DoHealing();

            curPossibleCharacter.PlayFacialExpressionFast(ExpressionType.Smile, default(Color));
            // The smile lasts 0.6 s before the face returns to neutral.
            yield return new WaitForSeconds(0.6f);
            curPossibleCharacter.PlayFacialExpressionFast(ExpressionType.Neutral, default(Color));
        }

        yield return null;
    }
}
