/*
 * Faucet control button. Each press plays the open sound and toggles the water, setting both its
 * own waterOn flag and the faucet's isWaterOn. A cold button drives particles ptcA and ptcB, and a
 * hot button also drives ptcC. While the water is on, the assigned clip loops on this object's
 * AudioSource.
 */
using UnityEngine;

public class FaucetButton:BaneungMulchae
{
    public bool isHotButton;

    /// <summary>
    /// Per-button state that decides whether the next press turns water on or off.
    /// </summary>
    private bool waterOn;

    public ParticleSystem ptcA;
    public ParticleSystem ptcB;
    public ParticleSystem ptcC;

    public Faucet faucet;

    private AudioSource m_Source;
    public AudioClip m_MusicSound;

    protected override void Start()
    {
        base.Start();
        m_Source = GetComponent<AudioSource> ();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        // The open sound plays on every press, whether it turns the water on or off.
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.FaucetOpen);

        // The hot and cold branches differ only in whether ptcC is started and stopped.
        if (!isHotButton)
        {
            if (!waterOn)
            {
                faucet.isWaterOn = true;
                waterOn = true;
                ptcA.Play();
                ptcB.Play();

                m_Source.clip = m_MusicSound;
                    
                    m_Source.loop = true;
                    m_Source.Play();
            }
            else
            {
                faucet.isWaterOn = false;
                waterOn = false;
                ptcA.Stop();
                ptcB.Stop();

                    // Clearing the clip as well as stopping leaves the source empty until the next
                    // press assigns it again.
                    m_Source.clip = null;
                    m_Source.loop = false;
                    m_Source.Stop();
                    
            }
        }
        else
        {
            if (!waterOn)
            {
                faucet.isWaterOn = true;
                waterOn = true;
                ptcA.Play();
                ptcB.Play();
                ptcC.Play();



                    m_Source.clip = m_MusicSound;
                    
                    m_Source.loop = true;
                    m_Source.Play();
                
            }
            else
            {
                faucet.isWaterOn = false;
                waterOn = false;
                ptcA.Stop();
                ptcB.Stop();
                ptcC.Stop();

                    m_Source.clip = null;
                    m_Source.loop = false;
                    m_Source.Stop();
                
            }
        }
    }
    
    public void OnEnable()
    {
        // When the object is re-enabled with water on, ptcA and ptcB are played again; ptcC and
        // the looping sound are left as they are.
        if (waterOn)
        {
            waterOn = true;
            ptcA.Play();
            ptcB.Play();
        }

    }
}
