/*
 * A slide seat that captures a dragged character. While a held Snapper with a Juingong overlaps
 * the trigger, the character tilts to 50 degrees and an Up-action callback is registered.
 * Releasing over the seat parents the character to it, blocks ordering and gravity, and plays
 * "SlidingOn". FinishAnim hands the character to CharInitHolder, asks Sliding for a new seat,
 * triggers the pool animation and destroys this seat.
 */
using UnityEngine;

public class SlidingSnapper : MonoBehaviour
{
    Animation anim;
    public Sliding sliding;

    public Juingong curJuingong;

    private void Start()
    {
        anim = GetComponent<Animation>();
    }

    protected void OnTriggerEnter2D(Collider2D c)
    {
        Snapper snapper = c.GetComponent<Snapper>();

        // Only a held object that has both a Snapper and a Juingong is handled.
        if (snapper == null || !snapper.m_Pressed) return;
        if (c.GetComponent<Juingong>() == null) return;

        AddSnappEvent(snapper);
    }

    protected virtual void OnTriggerStay2D(Collider2D c)
    {
        Snapper snapper = c.GetComponent<Snapper>();

        if (snapper == null || !snapper.m_Pressed) return;
        if (c.GetComponent<Juingong>() == null) return;

        c.GetComponent<Juingong>().isUsingLocalRotation = true;
        c.GetComponent<Juingong>().TargetRotation = new Vector3(0, 0, 50);
            
    }

    protected virtual void OnTriggerExit2D(Collider2D c)
    {
        Snapper snapper = c.GetComponent<Snapper>();

        // An exit while the Snapper is not pressed returns here, leaving the tilt and the
        // registered callback as they are.
        if (snapper == null || !snapper.m_Pressed) return;

        Juingong juingong = c.GetComponent<Juingong>();
        if (juingong != null)
        {
            juingong.isUsingLocalRotation = false;
            juingong.TargetRotation = Vector3.zero;
        }
        RemoveSnapDelegate(snapper);
    }

    protected virtual void AddSnappEvent(Snapper go)
    {
        // The callback is keyed by this gameObject, so RemoveEvent with the same key unregisters
        // it.
        go.AddEvent(ActionType.Up, gameObject, () => {
            curJuingong = go.GetComponent<Juingong>();
            curJuingong.m_CanOrder = false;
            curJuingong.m_UseGravity = false;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            // Local rotation is switched off before the rotation is reset, so the tilt set in
            // OnTriggerStay2D is dropped.
            curJuingong.isUsingLocalRotation = false;
            curJuingong.transform.localRotation = Quaternion.identity;

            anim.Play("SlidingOn");

            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.SlidingEffect);

        }, 1.0f);
    }

    protected virtual void RemoveSnapDelegate(Snapper go)
    {
        go.RemoveEvent(ActionType.Up, gameObject);
    }

    public void FinishAnim()
    {
        // This relies on curJuingong having been set by the Up callback, and it only runs once a
        // Sliding has linked this seat.
        if (sliding != null)
        {
            curJuingong.GetComponent<Snapper>().RemoveEvent(ActionType.Up, gameObject);
            curJuingong.transform.parent = JungangJojulja._Instance.CharInitHolder;
            curJuingong.m_CanOrder = true;
            curJuingong.m_UseGravity = true;
            sliding.GenerateSlidingHolder();
            sliding.Pool.DoAnimA();
            Destroy(gameObject);
       
        }
    }
}
