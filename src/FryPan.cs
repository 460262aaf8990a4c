/*
 * Pan on a stove. Cooking adds or restarts a smoke particle under each item in the holder and
 * starts a looping sizzle sound. Finishing stops the loop, and isCooking tracks the state between
 * DoCook and FinishCook.
 */
using UnityEngine;

public class FryPan : StoveObject
{

    public Transform holder;

    public bool isCooking;

    private AudioSource m_Source;
    public AudioClip m_MusicSound;

    protected override void Start()
    {
        base.Start();

        m_Source = GetComponent<AudioSource> ();

    }

    public override void DoCook()
    {
        base.DoCook();






        // With an empty holder nothing smokes and no sound plays, yet isCooking is still set
        // below.
        if (holder.transform.childCount > 0)
        {
            for (int i = 0; i < holder.transform.childCount; i++)
            {
                // Inactive children are searched too, so an existing smoke effect is restarted
                // with SetInitStart instead of a second one being created.
                if (holder.transform.GetChild(i).GetComponentInChildren<ParticleCook>(true) == null)
                    JungangJojulja._Instance.m_Particles.CreateLocalParticle(ParticleJongryu.CookSmoke, holder.transform.GetChild(i), true);
                else
                    holder.transform.GetChild(i).GetComponentInChildren<ParticleCook>(true).SetInitStart();
            }

            OnSound();

        }
        isCooking = true;
    }

    public void OnSound()
    {

        
            m_Source.clip = m_MusicSound;

            m_Source.loop = true;
            m_Source.Play();
    }

    public void OffSound()
    {

            m_Source.clip = null;
            m_Source.loop = false;
            m_Source.Stop();
        
    }

    public override void FinishCook()
    {
        base.FinishCook();

        isCooking = false;

        

            // Unlike OffSound, this stops the loop but leaves the clip assigned.
            m_Source.loop = false;
            m_Source.Stop();
        
    }
}
