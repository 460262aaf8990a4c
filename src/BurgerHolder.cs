/*
 * A pickable base whose childHolder child receives the stacked burger or hotdog parts.
 */
using UnityEngine;

public class BurgerHolder : BaneungMulchae
{
    public GameObject cornObject;
    public bool isPink;
    public bool isPicked;
    public Transform childHolder;
    public bool isHotdog;
    public bool isOnDish;
    protected override void Start()
    {
        base.Start();
        childHolder = this.transform.Find("childHolder");
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // isPicked limits the 1.2 enlargement and the rotation reset to the first pick-up.
        if (!isPicked)
        {
            isPicked = true;
            this.transform.localScale = this.transform.localScale * 1.2f;
            this.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// Grows the box 0.4 taller while keeping its bottom edge at local y -0.5: size 1 becomes 1.4,
    /// offset becomes 0.2, and 0.2 - 0.7 = -0.5.
    /// </summary>
    public void ColliderReSize()
    {
        BoxCollider2D collid = this.GetComponent<BoxCollider2D>();
        collid.size += new Vector2(0, 0.4f);
        collid.offset = new Vector2(collid.offset.x, collid.size.y/2-0.5f);
    }
}
