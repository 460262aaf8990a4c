/*
 * Burner that toggles its flame on each press and heats food or a snapped bowl beaker. Start finds
 * the fireGrp child and the audio source, then calls FireOn, which sets the BowlBeakerBottle held
 * by bowlBeakerSnapperHolder boiling. Each ActionDown flips isFireOn. It tweens the flame to 0.8
 * or 0.2 scale and either starts a looped clip or stops it.
 */
using UnityEngine;

public class BeakerRamp : BaneungMulchae
{
    bool isFireOn = false;
    GameObject fire;
    ParticleSystem smokePtc;

    AudioSource m_Source;
    public AudioClip m_MusicSound;

    public BowlBeakerSnapperHolder bowlBeakerSnapperHolder;

    protected override void Start()
    {
        base.Start();
        
        fire = transform.Find("fireGrp").gameObject;

        m_Source = GetComponent<AudioSource>();

        FireOn();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        if (!isFireOn)
        {
            isFireOn = true;
            TweenScale.Begin(fire.transform.gameObject, 0.9f, Vector3.one * 0.8f);

            m_Source.clip = m_MusicSound;
            m_Source.loop = true;
            m_Source.Play();
        }
        else
        {
            isFireOn = false;
            TweenScale.Begin(fire.transform.gameObject, 0.9f, Vector3.one * 0.2f);

            m_Source.loop = false;
            m_Source.Stop();
        }
    }

    public void FireOn()
    {
        bowlBeakerSnapperHolder.m_SnapObject.transform.GetComponent<BowlBeakerBottle>().BoilingOn();
    }

    public void FireOff()
    {
        bowlBeakerSnapperHolder.m_SnapObject.transform.GetComponent<BowlBeakerBottle>().BoilingOff();
    }

    /// <summary>
    /// Food entering the trigger is marked on fire only while the flame is on; nothing here clears
    /// the mark.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D c)
    {
        var bake = c.GetComponent<BakableFood>();
        if (bake != null)
        {
            if (isFireOn)
            {
                bake.isOnFire = true;
            }
        }
    }
}
