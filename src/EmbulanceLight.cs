/*
 * Toggles the ambulance light on each press, playing the on or off animation and starting or
 * stopping looped music on its AudioSource. OnEnable replays the on animation when the object is
 * re-enabled while the light is on.
 */
using UnityEngine;

public class EmbulanceLight : BaneungMulchae
{
    Animation anim;
    public Transform embulanceLightGrpTrs;
    bool isOpen = false;

    AudioSource m_Source;
    public AudioClip m_MusicSound;

    protected override void Start()
    {
        base.Start();
        anim = GetComponent<Animation>();

        // The AudioSource is fetched here, so ActionDown needs Start to have run first.
        m_Source = GetComponent<AudioSource>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (isOpen)
        {
            anim.Play("AmbulanceLightOff");
            isOpen = false;
            // Clearing the clip and loop leaves the source idle until the next press sets it
            // again.
            m_Source.clip = null;
            m_Source.loop = false;
            m_Source.Stop();
        }
        else
        {
            anim.Play("AmbulanceLightOn");
            isOpen = true;
            m_Source.clip = m_MusicSound;
            m_Source.loop = true;
            m_Source.Play();
        }
    }

    public void OnEnable()
    {
        // On first activation OnEnable runs before Start, so anim is still null then; the check
        // skips that call.
        if(anim != null  && isOpen == true)
        {
            anim.Play("AmbulanceLightOn");
        }
    }
}
