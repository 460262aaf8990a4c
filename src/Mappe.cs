/*
 * Drives a draggable Mappe piece that picks up liquid by being released over a bucket. While it is
 * held, a circle cast around the head records whether a Bucket lies under it. Releasing it there
 * makes DoInBucket parent it to that bucket and show the wet head. The next press lifts it out and
 * starts the liquid particles and looping sound, which stop on release. Each release away from a
 * bucket uses up one charge of liquid.
 */
using UnityEngine;

public class Mappe : ArmsUpMount {
    public Transform headTrs;
    public Transform headDry;
    public Transform headliquid;

    bool isInbucketIng;
    bool isInbucket;
    Transform curBucket;
    bool isLiquid;
    int liquidNum;

    public ParticleSystem liquidA;

    AudioSource m_Source;
    public AudioClip m_MusicSound;

    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
        m_Source = GetComponent<AudioSource>();
    }

    public override void ActionStay(Vector3 mousePosition) {
        base.ActionStay(mousePosition);

        Ray ray;

        Vector2 headPos = headTrs.position;

        ray = new Ray(transform.position, new Vector3(0, 0, -1));

        // With a zero direction the cast reports only colliders overlapping the radius-1 circle at
        // the head.
        var hits = Physics2D.CircleCastAll(headPos, 1f, Vector2.zero, 20);

        // The head counts as in a bucket when any hit is a bucket; the first bucket hit ends the
        // search.
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.transform.GetComponent<Bucket>() != null)
            {
                curBucket = hits[i].collider.transform;
                isInbucketIng = true;
                break;

            }else
            {
                isInbucketIng = false;
            }
        }
        // An empty hit array skips the loop, so this clears a flag left set by an earlier frame.
        if(hits.Length == 0)
        {
            isInbucketIng = false;
        }



    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        m_Source.clip = null;
        m_Source.loop = false;
        m_Source.Stop();

        // curBucket is the bucket found by the last ActionStay. Releasing over it dunks the piece
        // and stops any flow.
        if (isInbucketIng)
        {
            liquidA.Stop();
            DoInBucket(curBucket);
        }
        else
        {
            if (isLiquid)
            {
                // The first three releases raise liquidNum from 0 to 1, 2 and then 3. The fourth
                // release finds 3 and clears isLiquid, so the next press plays no liquid.
                if (liquidNum < 3)
                {
                    liquidNum++;
                }
                else
                {
                    isLiquid = false;
                    liquidNum = 0;
                }
                ChangeMappeHead(false);

                liquidA.Stop();
            }
        }
    }

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);

        // A press on a dunked piece lifts it out: gravity returns, it rejoins the floor objects
        // and becomes liquid-carrying, so the block below starts flow on this same press.
        if (isInbucket)
        {
            m_UseGravity = true;

            transform.parent = JungangJojulja._Instance.m_Camera.m_FloorObjects.transform;
            
            isInbucket = false;
            isLiquid = true;
        }

        if (isLiquid)
        {

            m_Source.clip = m_MusicSound;
            m_Source.loop = true;
            m_Source.Play();

            liquidA.Play();
        }

        // Reparenting keeps the world scale, so the local scale shifts with the new parent; this
        // restores the configured local scale.
        if (m_UseManualInitScale)
        {
            transform.localScale = m_ManualInitScale;
        }
    }

    public void DoInBucket(Transform bucket)
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.WaterSplash);
        isInbucket = true;
        transform.parent = bucket;

        // The position is local to the bucket, so it follows the bucket's own transform.
        transform.localPosition = new Vector3(0.321f, 1.5f, -0.029f);

        m_UseGravity = false;

        ChangeMappeHead(true);

        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.MappeSplashParticle, headliquid.transform.position+new Vector3(0,0,-4), 4);
    }

    public void ChangeMappeHead(bool isLiquid)
    {
        if (isLiquid)
        {
            headDry.gameObject.SetActive(false);
            headliquid.gameObject.SetActive(true);

        }
        else
        {
            headDry.gameObject.SetActive(true);
            headliquid.gameObject.SetActive(false);
        }
    }
}
