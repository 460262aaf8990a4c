/*
 * Stackable tube toy. On release it looks for another unpressed tube toy on the blockToy layer and
 * attaches itself to the end of that toy's first-child chain. Pressing it again moves it back
 * under the current level's transform before the base press runs.
 */
using UnityEngine;

public class TubeToy : ArmsUpMount {

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp (mousePosition);
		// A toy whose parent is itself a tube toy is already stacked, so it stays where it is.
		if (transform.parent.GetComponent<TubeToy>() != null)
		{
			return;
		}

		Vector2 dir = Vector3.back;
		int layerMask = 1 << LayerMask.NameToLayer ("blockToy");
		RaycastHit2D[] hitArr = Physics2D.RaycastAll (transform.position, dir,5,layerMask);
		foreach (RaycastHit2D h in hitArr)
		{
            // Skips toys already stacked beneath this one, so the toy never attaches into its own
            // chain.
            if (FindRecursiveInChild(transform, h.collider.transform))
            {
                continue;
            }

            if (h.collider.GetComponent<TubeToy>() != null && !h.collider.GetComponent<TubeToy> ().m_Pressed 
                && h.collider.GetComponent<TubeToy>() != this)
			{
				// Attaching to the last first-child keeps the stack a single chain. The loop does
				// not break, so a later qualifying hit overrides an earlier one.
				transform.parent = FindRecursiveChildTrs (h.collider.transform);
				Vector3 pos = transform.localPosition;
				transform.localPosition = new Vector3 (pos.x, h.collider.transform.GetComponent<ObjectBottom> ().m_Height / 2, -0.05f);
				AddEvent (ActionType.Down, gameObject, delegate 
				{
					transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
				});
			}
		}
	}

	Transform FindRecursiveChildTrs(Transform trs)
	{
		if (trs.childCount != 0)
		{
			return FindRecursiveChildTrs (trs.GetChild(0));
		} else
		{
			return trs;
		}
	}

    /// <summary>
    /// Walks only first children: it returns true if target appears anywhere along parent's chain
    /// of GetChild(0) links, and false once a childless transform is reached.
    /// </summary>
    bool FindRecursiveInChild(Transform parent, Transform target)
    {
        if (parent.childCount == 0)
            return false;

        if (parent.GetChild(0) != target)
        {
            return FindRecursiveInChild(parent.GetChild(0), target);
        }
        else
        {
            return true;
        }
    }

	public override void ActionDown (Vector3 mousePosition)
	{
		transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform ();	
		base.ActionDown (mousePosition);
	}
}
