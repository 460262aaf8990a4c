/*
 * A draggable bucket that raises its liquid sprite while it is held over a running faucet.
 */
using UnityEngine;

public class Bucket : ArmsUpMount
{
    public Transform liquidTrs;
    protected override void Start()
    {
        base.Start();
    }


    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        // When a manual initial scale is enabled, it is reapplied after the base handler on every
        // pick-up.
        if (m_UseManualInitScale)
        {
            transform.localScale = m_ManualInitScale;
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));
        // With a zero direction the cast reports colliders overlapping the radius-2 circle at the
        // bucket. Each running Faucet hit adds one fill step per frame.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 2f, Vector2.zero, 20f);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.transform.GetComponent<Faucet>() != null)
            {
                if (hits[i].collider.transform.GetComponent<Faucet>().isWaterOn == true)
                {
                    FillingWater();
                }
            }
        }
    }



    public void FillingWater()
    {
        // The check comes before the step, so the liquid can end up to 0.005 past -0.07.
        if(liquidTrs.localPosition.y < -0.07f)
        {
            liquidTrs.localPosition += new Vector3(0f, 0.005f, 0f);
        }
    }
}
