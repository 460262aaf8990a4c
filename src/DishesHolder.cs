/*
 * A dish that can be dropped into a DishingMachine and that collects food. ActionDown records
 * where the dish was picked up and sets isUnlocked, which DishesSnapper needs before it puts food
 * into the dish's "foods" child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DishesHolder : SnapperHolder
{
    public Vector3 pickedPos;
    public bool isUnlocked = false;
    /// <summary>
    /// 그릇 드래그 놓기 했을 때, 물체를 Snap 체크
    /// </summary>
    /// <param name="mousePosition"></param>
    public override void ActionUp(Vector3 mousePosition)        
    {
        base.ActionUp(mousePosition);
        
        // A 1x1 box cast with zero distance works as an overlap test. On release, every
        // DishingMachine it touches takes this dish.
        RaycastHit2D[] rays = Physics2D.BoxCastAll(transform.position, Vector2.one, 0 ,new Vector2(0,0));
        for (int i = 0; i < rays.Length; i++)
        {
            if (rays != null && rays[i].collider.GetComponent<DishingMachine>() != null)
            {
                rays[i].collider.GetComponent<DishingMachine>().Dishing(gameObject);
            }
        }
    }

    public override void ActionDown(UnityEngine.Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        pickedPos = transform.position;
        isUnlocked = true;
    }

    protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
    {
        // The sound flag is forced on, whatever the caller passed.
        base.MoveToHolder(g, offset, true);
    }

    public void EatFinished()
    {
        if(transform.Find("foods").childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink inside
            // the loop and every food child is removed.
            for(int i=0;i<transform.Find("foods").childCount;i++)
            {
                Destroy(transform.Find("foods").GetChild(i).gameObject);
            }
        }
    }

    protected virtual void OnTriggerStay2D(Collider2D c)
    {
        base.OnTriggerStay2D(c);
        
    }

    private IEnumerator DelayDeleteCo()
    {
        
        yield return new WaitForSeconds(2.0f);
        Destroy(this.gameObject);
        yield return null;
    }
}
