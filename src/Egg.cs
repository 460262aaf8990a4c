/*
 * An egg that can be dropped into a frying pan. On release it looks for a collider named "FryPan"
 * within radius 1. If one is found, the egg is parented to the pan's holder at a small random
 * offset and stops falling. When the pan is cooking it starts the egg's cooking particle and the
 * pan's sound. Picking the egg up again stops the pan sound and cools the particle.
 */
using UnityEngine;

public class Egg : ArmsUpMount
{
    public Sprite EggImgA;
    public Sprite EggImgB;

    bool isBreaked = false;

    FryPan curFryPan;

    public override void ActionUp(Vector3 mousePosition)
    {
        // Out of a pan the egg falls and is ordered again; a pan below turns both off.
        m_UseGravity = true;
        m_CanOrder = true;
        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));
        // With zero direction and zero distance, the cast only gathers colliders overlapping a
        // circle of radius 1 around the egg.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 1f, Vector2.zero, 0);

        for (int i = 0; i < hits.Length; i++)
        {
            // Pans are recognised by transform name, so a renamed pan object is ignored.
            if (hits[i].collider.transform.name == "FryPan")
            {
                curFryPan = hits[i].collider.transform.GetComponent<FryPan>();
                transform.parent = curFryPan.holder;

                m_UseGravity = false;
                m_CanOrder = false;

                // The random placement is local to the pan holder: x within ±0.15 and y within
                // ±0.1.
                transform.localPosition = new Vector3(Random.RandomRange(-0.15f, 0.15f), Random.RandomRange(-0.1f, 0.1f), 0);

                if (curFryPan.isCooking)
                {
                    SetParticle(true);
                    curFryPan.OnSound();
                }

                // An egg with no child plays the break sound and takes one of two sprites at even
                // odds; an egg with a child skips this.
                if (transform.childCount == 0)
                {
                    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.EggBreake);
                    if (Random.Range(0f, 1f) > 0.5f)
                    {
                        GetComponent<SpriteRenderer>().sprite = EggImgA;
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().sprite = EggImgB;
                    }
                }

            }
        }
        // Called last, so the base class sees the gravity and ordering flags as set for the pan.
        base.ActionUp(mousePosition);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (curFryPan != null)
        {
            curFryPan.OffSound();
        }
        SetParticle(false);
    }

    void SetParticle(bool Cook)
    {
        if (Cook == false)
        {
            // Cools only a single ParticleCook child that still smokes (emission rate above 0).
            if (transform.childCount == 1 && transform.GetChild(0).GetComponent<ParticleCook>() != null && transform.GetChild(0).GetComponent<ParticleCook>().tempPtcEmisstionRate > 0)
            {
                transform.GetChild(0).GetComponent<ParticleCook>().SetCooling();
            }
        }
        else
        {
            if (transform.childCount == 1 && transform.GetChild(0).GetComponent<ParticleCook>() != null)
            {
                transform.GetChild(0).GetComponent<ParticleCook>().SetInitStart();
            }
        }
    }
}
