/*
 * A food item that, while dragged over an unlocked DishesHolder, sets up an Up callback. On
 * release it is parented into the holder's "foods", stacked in z and fixed in place. Away from any
 * holder, the callback is removed and gravity returns.
 */
using UnityEngine;

public class DishesSnapper : BaneungMulchae
{
    bool isOnDishes = false;
    Transform tgTrs;
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));
        RaycastHit2D[] hit = Physics2D.CircleCastAll(this.transform.position, 0.3f, Vector2.zero, 0);
        int holderCount = 0;
        for(int j=0;j<hit.Length;j++)
        {
            if(hit[j].transform.GetComponent<DishesHolder>() != null)
            {
                // A locked holder ends the whole check for this frame, so neither the callback nor
                // the no-holder reset runs.
                if (hit[j].transform.GetComponent<DishesHolder>().isUnlocked == false)
                    return;
                holderCount++;
                tgTrs = hit[j].transform;

                isOnDishes = true;
                ArmsUpMount mount = this.transform.GetComponent<ArmsUpMount>();
                AddEvent(ActionType.Up, gameObject, delegate
                {
                    JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, (transform.position + new Vector3(0,0,-0.2f)), 2);

                    RemoveAllEvents();
                    mount.m_UseGravity = false;
                    mount.m_CanDrag = false;

                    transform.parent = tgTrs.transform.Find("foods");
                    // childCount already counts this item, so the first food sits 0.2 below the
                    // holder's z and the second 0.3, which gives each item its own depth.
                    float z = ((tgTrs.transform.Find("foods").childCount + 1) * 0.1f);
                    Vector3 newPos = new Vector3(transform.position.x, transform.position.y, tgTrs.GetComponent<DishesHolder>().transform.position.z - z);
                    transform.position = newPos;
                    // With the mount and the box collider disabled, the food can no longer be
                    // dragged and stays part of the dish.
                    mount.enabled = false;
                    GetComponent<BoxCollider2D>().enabled = false;
                }, 1.5f);
            }
        }
        if(holderCount == 0)
        {
            RemoveEvent(ActionType.Up, gameObject);
            isOnDishes = false;
            tgTrs = null;
            transform.GetComponent<ArmsUpMount>().m_UseGravity = true;
        }
    }
}
