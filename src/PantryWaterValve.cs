/*
 * Each press toggles a faucet and plays the faucet sound either way. The SinkDae flag, both
 * particle systems and a looping audio clip are switched on together and off together.
 */
using UnityEngine;

public class PantryWaterValve : BaneungMulchae {
    bool waterOn;

    public ParticleSystem ptcA;
    public ParticleSystem ptcB;
    public SinkDae Sincdae;

    AudioSource m_Source;
    public AudioClip m_MusicSound;

    protected override void Start()
    {
        base.Start();
        // Cached in Start, which has to run before the first press reaches m_Source.
        m_Source = GetComponent<AudioSource>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.FaucetOpen);

        if (waterOn == false)
        {
            Sincdae.isWaterOn = true;
            waterOn = true;
            ptcA.Play();
            ptcB.Play();

            m_Source.clip = m_MusicSound;
            m_Source.loop = true;
            m_Source.Play();
        }
        else
        {
            Sincdae.isWaterOn = false;
            waterOn = false;

            ptcA.Stop();
            ptcB.Stop();

            m_Source.clip = null;
            m_Source.loop = false;
            m_Source.Stop();
        }
    }
}
