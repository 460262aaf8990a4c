/*
 * A burger or hotdog part that becomes a fixed layer of a BurgerHolder's stack when it is released
 * near one. On release it finds an overlapping holder and computes the layer height from how many
 * parts are already under childHolder. It grows the holder's collider if the holder is not on a
 * dish, disables its own dragging and collider, and reparents itself. Last it moves the holder's
 * top image A above the new layer. Hotdog and burger holders differ in layer step, depth direction
 * and the extra lift for A.
 */
using UnityEngine;

public class BurgerSnapper : BaneungMulchae
{
    public Vector3 snappedScale;
    public bool changeSprite;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // With changeSprite set, every pick-up hides the base sprite and shows child image A.
        if (changeSprite)
        {
            this.GetComponent<SpriteRenderer>().enabled = false;
            transform.Find("spriteImg").Find("A").gameObject.SetActive(true);
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // Radius 0.5 around the part's pivot; the break at the end means only the first
        // BurgerHolder found is used.
        Collider2D[] holderCol = Physics2D.OverlapCircleAll(this.transform.position, 0.5f);

        for(int i = 0; i< holderCol.Length ; i ++)
        {
            if(holderCol != null)
            {
                if (holderCol[i].GetComponent<BurgerHolder>() != null)
                {
                    float stackHeight = 0;

                    Transform holderTrs = holderCol[i].transform;
                    // The first time anything is stacked, the holder's own renderer is hidden and
                    // its spriteImg child is shown.
                    if (holderTrs.transform.Find("spriteImg").gameObject.activeSelf == false)
                    {
                        holderTrs.GetComponent<SpriteRenderer>().enabled = false;
                        holderTrs.transform.Find("spriteImg").gameObject.SetActive(true);
                    }

                    if (holderTrs.GetComponent<BurgerHolder>().isHotdog)
                    {
                        Debug.Log("dddd");
                        
                        // The loop amounts to childCount × 0.07, so with three hotdog parts
                        // already stacked the new one starts at 0.21.
                        int stackCount = holderTrs.GetComponent<BurgerHolder>().childHolder.childCount;
                        for(int j = 0; j < stackCount; j ++)
                        {
                            stackHeight += 0.07f;
                        }

                        // A holder that is not on a dish gains 0.4 of collider height for each
                        // added layer.
                        if(holderTrs.GetComponent<BurgerHolder>().isOnDish == false)
                        {
                           holderTrs.GetComponent<BurgerHolder>().ColliderReSize();

                        }

                        // With the snapper, its ArmsUpMount and its collider disabled, the part
                        // can no longer be picked up or snap again.
                        this.GetComponent<BurgerSnapper>().enabled = false;
                        this.GetComponent<ArmsUpMount>().enabled = false;
                        this.GetComponent<BoxCollider2D>().enabled = false;
                        // SetParent keeps the world pose, so the local position and scale are
                        // overwritten right after.
                        this.transform.SetParent(holderTrs.GetComponent<BurgerHolder>().childHolder);

                        this.transform.localPosition = new Vector3(0, stackHeight, 0);
                        this.transform.localScale = Vector3.one*0.8333f;

                        // A zero-length tween jumps straight to the target: the layer height plus
                        // this part's ObjectBottom.m_Width, at depth (stackCount + 1) × 0.05. This
                        // requires an ObjectBottom on this object.
                        TweenPosition.Begin(
                            this.gameObject, 0, Vector3.zero + new Vector3(0, stackHeight + this.transform.GetComponent<ObjectBottom>().m_Width, (stackCount + 1) * 0.05f));

                        
                        // Image A is kept just above the newest layer, at twice the part's z
                        // depth.
                        holderTrs.transform.Find("spriteImg").Find("A").localPosition = new Vector3(0, stackHeight + this.transform.GetComponent<ObjectBottom>().m_Width, (stackCount + 1) * 0.1f);

                        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, this.transform.position + new Vector3(0, 0, -4), 2);
                        
                    }

                    else
                    {
                       
                        // Burger layers step by 0.25, so with two already stacked stackHeight is
                        // 0.5.
                        int stackCount = holderTrs.GetComponent<BurgerHolder>().childHolder.childCount;
                        for (int j = 0; j < stackCount; j++)
                        {
                            stackHeight += 0.25f;
                        }

                        if (holderTrs.GetComponent<BurgerHolder>().isOnDish == false)
                        {
                            holderTrs.GetComponent<BurgerHolder>().ColliderReSize();

                        }

                        this.GetComponent<BurgerSnapper>().enabled = false;
                        this.GetComponent<ArmsUpMount>().enabled = false;
                        this.GetComponent<BoxCollider2D>().enabled = false;
                        this.transform.SetParent(holderTrs.GetComponent<BurgerHolder>().childHolder);

                        this.transform.localPosition = new Vector3(0, stackHeight, 0);
                        this.transform.localScale = Vector3.one * 0.8333f;

                        // Burger depth is stackCount × -0.05, so later layers go further toward
                        // negative z, the opposite direction from hotdogs.
                        TweenPosition.Begin(
                            this.gameObject, 0, Vector3.zero + new Vector3(0, stackHeight + this.transform.GetComponent<ObjectBottom>().m_Width, stackCount * -0.05f));


                        // Continuing the two-layer example with width w, the part lands at y 0.5 +
                        // w, z -0.1, and image A at y 0.75 + w, z -0.15.
                        holderTrs.transform.Find("spriteImg").Find("A").localPosition = new Vector3(0, stackHeight + this.transform.GetComponent<ObjectBottom>().m_Width+0.25f, (stackCount+1)*-0.05f);
                        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, this.transform.position + new Vector3(0, 0, -4), 2);
                       
                    }
                    

                    break;
                }
            }
        }
    }
}
