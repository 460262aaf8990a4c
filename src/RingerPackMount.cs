/*
 * Works like RingerLineMount but recolours instead. A RingerPack found under it while dragged is
 * tinted to tgColor on release, with a sound, and then the mount destroys itself. Released
 * elsewhere, nothing changes.
 */
using UnityEngine;

public class RingerPackMount : ArmsUpMount {
    public Color tgColor;
    RingerPack curRingerPack;
    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);
        Ray ray = new Ray(transform.position, new Vector3(0,0,-1));
        // Only a RingerPack under the mount now counts, so moving away from it forgets it.
        RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, 1f, Vector2.zero,20f);
        curRingerPack = null;
        for(int i = 0; i < hit.Length; i ++)
        {
            // Later hits overwrite earlier ones, so with two packs in range only the last one in
            // the cast results gets the colour.
            if (hit[i].collider.transform.GetComponent<RingerPack>() != null)
                curRingerPack = hit[i].collider.transform.GetComponent<RingerPack>();
        }
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if(curRingerPack != null)
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.RingerPack);
            curRingerPack.ChangeColor(tgColor);
            Destroy(gameObject);
        }

    }
}
