/*
 * A draggable dispenser that tilts toward 40 degrees on z while held and eases back to 0
 * otherwise. On release it checks a 0.25 radius around its child named point. Every PillingDessert
 * found there gets the orange sprite if orange is set, otherwise the strawberry one, and each also
 * gets a sound and a particle burst.
 */
using UnityEngine;


public class PillingJumoney : BaneungMulchae {

    public bool orange;
    public bool strawBerry;

    bool isStaying;
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.Find("point").position, 0.25f);
        // Cleared on release, so Update takes over and eases the tilt back to 0.
        isStaying = false;
        for (int i = 0; i < col.Length; i++)
        {
            if (col != null && col[i].GetComponent<PillingDessert>() != null)
            {
                JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bang);
                JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.Find("point").position + new Vector3(0,0,-0.5f), 2f);
                if (orange)
                {
                    col[i].GetComponent<PillingDessert>().PillingOrange();
                }
                else
                {
                    col[i].GetComponent<PillingDessert>().PillingStrawBerry();
                }
            }
        }
    }
    
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        isStaying = true;
        // Lerping Euler angles by deltaTime times 5 moves about a twelfth of the remaining way per
        // frame at 60 fps.
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 40), Time.deltaTime * 5);
    }

    public virtual void Update () 
    {
        if (isStaying == false)
        {
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), Time.deltaTime * 5);
        }
    }
}
