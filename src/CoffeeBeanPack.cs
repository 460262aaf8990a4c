/*
 * A bean pack that, while dragged over a CoffeeMachine, loads the machine with beans and tilts
 * toward 40 degrees. Update eases the pack back to upright whenever the last drag frame found no
 * machine.
 */
using UnityEngine;

public class CoffeeBeanPack : ArmsUpMount
{
    private bool isStaying;

    public override void ActionUp(Vector3 mousePosition)
    {
        isStaying = false;
        base.ActionUp(mousePosition);
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        // The check runs every drag frame within 0.25 units of the pack. isStaying is reset first,
        // so moving away from the machine lets Update straighten the pack.
        Collider2D[] colls = Physics2D.OverlapCircleAll(transform.position, 0.25f);
        isStaying = false;

        for(int i=0;i<colls.Length;i++)
        {
            if(colls != null && colls[i].GetComponent<CoffeeMachine>() != null)
            {
                // Only an empty machine is filled, so the particle and FillWondu run once until
                // the machine calls UseWondu.
                if (colls[i].GetComponent<CoffeeMachine>().isFilled == false)
                {
                    JungangJojulja._Instance.m_Particles.CreateParticle
                        (ParticleJongryu.ClothesWear, colls[i].GetComponent<CoffeeMachine>().particleEmitPos.position, 2);
                    colls[i].GetComponent<CoffeeMachine>().FillWondu();
                }

                isStaying = true;
                transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 40), Time.deltaTime * 20);
            }
        }
    }

    public virtual void Update()
    {
        if (!isStaying)
        {
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), Time.deltaTime * 20);
        }
    }
}
