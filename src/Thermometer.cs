/*
 * Lets a carried thermometer take a character's temperature. While dragged, it searches a radius
 * of 2 for a Juingong and points its first child toward it; gravity is suppressed while a
 * character is found. Released over a character outside a trigger, it plays a syringe animation
 * and shows a floating readout that counts up to the character's BodyData temperature. It then
 * tweens back to where it was picked up and returns to its earlier parent.
 */
using UnityEngine;
using System.Collections;

public class Thermometer : ArmsUpMount
{

    public ParticleSystem ptc;

    Vector3 pickedPos;
    Transform pickedParent;

    public bool isInTrigger;
    Vector3 targetPos;
    bool isPossible = false;

    Juingong curPossibleCharacter;

    public GameObject thermometerUIObject;


    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (isPossible && !isInTrigger)
        {
            StartCoroutine(ActionUpCo());
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {

        // The parent is remembered only when it is not a character hand, so a thermometer taken
        // from a hand later returns to the parent stored before.
        if (transform.parent.GetComponent<CharacterTriggerHand>() == null)
        {
            pickedParent = transform.parent;
        }
        base.ActionDown(mousePosition);

        pickedPos = transform.position;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));
        // A cast with zero distance is just an overlap test of a circle of radius 2 around the
        // thermometer; only the first Juingong hit is used.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 2f, Vector2.zero, 0);
        int possibleCount = 0;
        for (int i = 0; i < hits.Length; i++)
        {
            if(hits[i].collider.GetComponent<Juingong>() != null)
            {
                curPossibleCharacter = hits[i].collider.transform.GetComponent<Juingong>();

                targetPos = hits[i].collider.transform.position;
                var targetVector = targetPos - transform.position;
                targetVector = new Vector3(targetVector.x, targetVector.y, 0);
                // Only the XY direction is used, so the child's local up turns toward the
                // character in the screen plane.
                transform.GetChild(0).rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), targetVector.normalized);
                possibleCount++;
                break;
            }
        }
        if(possibleCount == 0)
        {
            curPossibleCharacter = null;
            isPossible = false;
            // FromToRotation between identical vectors is the identity, which restores the upright
            // pose.
            transform.GetChild(0).rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), new Vector3(0, 1, 0));
        }
        else
        {
            isPossible = true;
        }
    }

    public override void ApplyGravity(bool withsound = true)
    {
        // Skipping gravity keeps the thermometer where it was released while it points at a
        // character.
        if (isPossible)
            return;

        base.ApplyGravity(withsound);

    }


    IEnumerator ActionDownCo()
    {

        yield return null;
    }


    IEnumerator ActionUpCo()
    {
        var curEmotionType = ExpressionType.Neutral;
        float characterTemper = 0f;
        transform.position = new Vector3(transform.position.x, transform.position.y, -20);
        transform.GetChild(0).GetChild(0).GetComponent<Animation>().Play("syringeAnim");


        if (curPossibleCharacter != null)
        {
            curEmotionType = curPossibleCharacter.curStateMotionTypes;
            curPossibleCharacter.PlayFacialExpressionFast(ExpressionType.Open, default(Color));
            characterTemper = curPossibleCharacter.GetComponent<BodyData>().temperature;
        }

        GameObject thermometerUI = Instantiate(thermometerUIObject);
        thermometerUI.transform.parent = curPossibleCharacter.transform;

        thermometerUI.transform.localPosition = new Vector3(0.017f, 0.025f, 0);
        thermometerUI.transform.localRotation = Quaternion.Euler(0, 0, 0);
        thermometerUI.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);



        var animTimeLen = transform.GetChild(0).GetChild(0).GetComponent<Animation>().GetClip("syringeAnim").length;

        // The count-up starts at half the clip's length and runs 21 steps of half-length/20 each,
        // so it ends about one step after the clip does.
        yield return new WaitForSeconds(animTimeLen/2);

        for (int i = 0; i <= 20; i++)
        {
            // The bar length scales to the temperature mapped from 10–45 onto 0–1, times 4; for
            // example, 45 degrees on the final step gives 4.
            var upImgLen = HelperMethods.Remap(i, 0, 20, 0, 4 * HelperMethods.Remap(characterTemper,10,45,0,1));
            var remappedTemper = HelperMethods.Remap(i, 0, 20, 0, characterTemper);
            thermometerUI.transform.GetChild(1).GetComponent<TextMesh>().text = remappedTemper.ToString() + "ºC";
            thermometerUI.transform.GetChild(0).transform.localScale = new Vector3(1, upImgLen, 1);
            yield return new WaitForSeconds(animTimeLen / 2 / 20);
        }

        yield return new WaitForSeconds(1);
        Destroy(thermometerUI);


        // The parent is restored only when the 0.4-second tween finishes, after the readout has
        // stayed one second past the count.
        var tween = TweenPosition.Begin(gameObject, 0.4f, pickedPos);
        EventDelegate.Set(tween.onFinished, () =>
        {
           transform.parent = pickedParent;
        });
        transform.GetChild(0).rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), new Vector3(0, 1, 0));

        if (curPossibleCharacter != null)
        {
            curPossibleCharacter.PlayFacialExpressionFast(ExpressionType.Neutral, default(Color));
        }

        yield return null;
    }




}
