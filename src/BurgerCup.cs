/*
 * Swaps the cup's plain sprite for child image A on the first pick-up, and swaps A for B when
 * eating finishes.
 */
using UnityEngine;

public class BurgerCup : BaneungMulchae
{
    public Vector3 snappedScale;
    public bool changeSprite;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Testing the renderer's enabled flag makes the swap happen only once.
        if (GetComponent<SpriteRenderer>().enabled)
        {
            this.GetComponent<SpriteRenderer>().enabled = false;
            transform.Find("spriteImg").Find("A").gameObject.SetActive(true);
        }
    }
    public void EatFinished()
    {
        transform.Find("spriteImg").Find("A").gameObject.SetActive(false);
        transform.Find("spriteImg").Find("B").gameObject.SetActive(true);

    }
}
