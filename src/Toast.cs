using UnityEngine;

public class Toast : ArmsUpMount
{
    public Sprite cookedToast;

    public override void ActionUp(Vector3 mousePosition)
    {
        // Out of a slot the toast falls and is ordered again; a toaster below turns both off.
        m_UseGravity = true;
        m_CanOrder = true;
        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));
        // A zero-distance cast with radius 0.5 works as an overlap test for a nearby toaster.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.5f, Vector2.zero, 0);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.transform.name == "ToastMachine")
            {
                hits[i].collider.transform.GetComponent<Toaster>().PutInToast(transform);
            }
        }

        // The toast is inserted before the base release logic runs.
        base.ActionUp(mousePosition);
    }

    public void DoCook()
    {
        GetComponent<SpriteRenderer>().sprite = cookedToast;
    }




}
