/*
 * Lets a stick of bread take a topping. On release it looks for StickBreadSauce colliders near its
 * position, then plays a sound and a particle effect and swaps its sprite to butter or chocolate.
 */
using UnityEngine;

public class StickBread : BaneungMulchae
{
    public Sprite choco;
    public Sprite butter;
    public void PillingChoco()
    {
        GetComponent<SpriteRenderer>().sprite = choco;
    }
    public void PillingButter()
    {
        GetComponent<SpriteRenderer>().sprite = butter;
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // The search radius is 0.25 world units around the object's position.
        Collider2D[] all = Physics2D.OverlapCircleAll(transform.position, 0.25f);
        for (int i = 0; i < all.Length; i++)
        {
            if (all != null)
            {
                if (all[i].GetComponent<StickBreadSauce>() != null)
                {
                    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Bang);
                    JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, transform.position, 2.0f);
                    // Only the butter flag is read, so any sauce with butter false gives
                    // chocolate. If several sauces overlap, the last one in the array decides the
                    // sprite.
                    if (all[i].GetComponent<StickBreadSauce>().butter)
                    {
                        PillingButter();
                    }
                    else
                    {
                        PillingChoco();
                    }
                }
            }
        }
    }
}
public class StickBreadSauce : MonoBehaviour
{
    public bool choco;
    public bool butter;
}
