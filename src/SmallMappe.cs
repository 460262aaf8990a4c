/*
 * Makes a pressable mount that plays dust particles and a looping clip and flips its image upside
 * down while held, then undoes all of it on release. ActionDown and ActionUp set and clear
 * isStaying, and Update reads that flag every frame to choose the image's target rotation.
 */
using UnityEngine;

public class SmallMappe : ArmsUpMount
{
    private bool isStaying;
    public Transform mappeImg;
    public ParticleSystem dustPtc;
    private AudioSource m_Source;
    public AudioClip m_MusicSound;

    protected override void Start()
    {
        base.Start();
        // Start must run before any press, because ActionDown and ActionUp use m_Source without a
        // null check; it needs an AudioSource on the same object.
        m_Source = GetComponent<AudioSource>();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        isStaying = true;
        dustPtc.Play();
        m_Source.clip = m_MusicSound;
        m_Source.loop = true;
        m_Source.Play();
        // When the inherited flag is set, the scale is reset after the base press handling has
        // run.
        if (m_UseManualInitScale)
        {
            transform.localScale = m_ManualInitScale;
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        isStaying = false;
        dustPtc.Stop();
        // The clip is cleared so that the next press assigns m_MusicSound again.
        m_Source.clip = null;
        m_Source.loop = false;
        m_Source.Stop();
    }

    public void Update()
    {
        Quaternion targetRotation = Quaternion.identity;
        if (isStaying)
        {
            targetRotation = Quaternion.Euler(0, 0, -180f);
        }
        else
        {
            targetRotation = Quaternion.Euler(0, 0, 0);
        }
        // With t = deltaTime × 15 at 60 fps, t is about 0.25, so each frame closes about a quarter
        // of the remaining angle; the image eases towards the target instead of snapping.
        mappeImg.transform.localRotation = Quaternion.Lerp(mappeImg.transform.localRotation, targetRotation, Time.deltaTime * 15);
    }
}
