/*
 * Handheld extinguisher: child 0 and child 1 are its off and on images, and child 2 marks the
 * spray direction. Mounting it shows the on image and loops its sound. While the on image is
 * shown, Update sweeps a wide circle along the spray direction every frame and makes newly hit
 * characters frown. Picking it up switches back to the off image, and ResetVisual stops the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireExtinguish:ArmsUpMount
{
    private bool isOn;

    /// <summary>
    /// curGetJuingong is never made to frown; curJuingongLst holds the characters hit on the
    /// previous cast, so a frown fires only on entry.
    /// </summary>
    public Juingong curGetJuingong;
    public List<Juingong> curJuingongLst;
    private AudioSource m_Source;

    public AudioClip m_MusicSound;

    /// <summary>
    /// True between ApplyMountVisual and ResetVisual; OnEnable uses it to resume the sound loop.
    /// </summary>
    private bool isIng;

    protected override void Start()
    {
        base.Start();
        curJuingongLst = new List<Juingong>();

        m_Source = GetComponent<AudioSource> ();
    }

    public void ChangeImg(bool on)
    {
        if (on)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            isOn = true;
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            isOn = false;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        ChangeImg(false);
        // Restores unit scale when picked up.
        transform.localScale = new Vector3(1, 1, 1);
        
    }

    public override void ApplyMountVisual(JuingongTrigger ct)
    {
        base.ApplyMountVisual(ct);

        ChangeImg(true);                   
            m_Source.clip = m_MusicSound;
            m_Source.loop = true;
            m_Source.Play();
        isIng = true;
    }

    public override void ResetVisual(JuingongTrigger ct)
    {
        base.ResetVisual(ct);

        
            m_Source.clip = null;
            m_Source.loop = false;
            m_Source.Stop();
        isIng = false;
    }

    public void  Update()
    {
        if (isOn)
        {
            rayTrigging();
        }
    }

    private void rayTrigging()
    {
        // Direction from the extinguisher's origin toward child 2, flattened to 2D and normalised.
        Vector2 direction = transform.GetChild(2).position - transform.position;

        direction = new Vector3(direction.x,direction.y,  0);

        direction = direction.normalized;

        int layerMask = 1 << LayerMask.NameToLayer("character");

        // A circle of radius 2 is swept 5 units, hitting only colliders on the character layer.
        RaycastHit2D[] hitInfo = Physics2D.CircleCastAll(transform.position, 2, direction, 5, layerMask);

        foreach(RaycastHit2D hit in hitInfo)
        {
            Juingong juingong = hit.collider.transform.GetComponent<Juingong>();

            if (juingong != null)
            {
                // A character frowns only when it was not in last frame's list, so one that stays
                // in the spray frowns once.
                if (curGetJuingong == juingong )
                    continue;
                if (!curJuingongLst.Contains(juingong))                 
                    juingong.PlayFacialMomentExpression(ExpressionType.Frown);
            }
        }

        // The list is rebuilt from this cast only while curGetJuingong is set; when it is null the
        // list stays empty and hit characters frown again every frame.
        curJuingongLst.Clear();

        foreach (RaycastHit2D hit in hitInfo)
        {
            Juingong juingong = hit.collider.transform.GetComponent<Juingong>();
            if (juingong != null && curGetJuingong != null)
            {
                curJuingongLst.Add(juingong);
            }
        }
    }

    public void OnEnable()
    {
        // An AudioSource stops when its object is disabled, so re-enabling while still mounted
        // restarts the loop.
        if (isIng)
        {
            Debug.Log("pppp");
            m_Source.clip = m_MusicSound;
            m_Source.loop = true;
            m_Source.Play();
        }
    }
    
}
