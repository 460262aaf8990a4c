/*
 * Fades a particle system's emission rate toward 2 while hot and toward 0 while cooling, moving
 * 0.03 per frame. It also scales itself to the parent PantryFood's particleSize.
 */
using UnityEngine;

public class ParticleCook : MonoBehaviour {

    public ParticleSystem ptc;
    ParticleSystem.EmissionModule ptcEm;
    public float tempPtcEmisstionRate;
    public bool isTempHigh = true;

    public void Start()
    {
        ptcEm = ptc.emission;
        
        // Start needs a parent, and the scale is set only when that parent carries a PantryFood.
        if(transform.parent.GetComponent<PantryFood>() != null)
        {
            transform.localScale = Vector3.one * transform.parent.GetComponent<PantryFood>().particleSize;
        }
    }

    public void SetInitStart()
    {
        isTempHigh = true;
        tempPtcEmisstionRate = 0f;
    }

    public void SetCooling()
    {
        isTempHigh = false;
        tempPtcEmisstionRate = 2;
    }

    void Update()
    {
        if(isTempHigh)
        {
            // The 0.03 steps can pass the limit: from 1.99 one step gives 2.02, and then the rate
            // stops rising.
            if (tempPtcEmisstionRate < 2)
            {
                tempPtcEmisstionRate += 0.03f;
            }
            
        }
        else
        {
            if (tempPtcEmisstionRate > 0)
            {
                tempPtcEmisstionRate -= 0.03f;
            }
        }

        ptcEm.rate = tempPtcEmisstionRate;
    }

    public void DeleteObject()
    {
        
    }
}
