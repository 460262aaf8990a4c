/*
 * Cup that plays a tap sound on every press and moves under the camera's floor objects. On its
 * first press while still at the dispenser, it also asks for a replacement cup and resets its
 * liquid and front images to their Start positions.
 */
using UnityEngine;

public class WaterCup : ArmsUpMount {

	Waterpurifrier waterpurifrier;

	public Transform liquidTrs;
	public Transform frontImgTrs;

	public Vector3 liquidTrsInitPos;
	public Vector3 frontImgTrsInitPos;

	public bool isAtWallNapkain =true;

	protected override void Start ()
	{
		base.Start ();
		liquidTrsInitPos = liquidTrs.transform.localPosition;
		frontImgTrsInitPos = frontImgTrs.transform.localPosition;
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Tap);
		if (isAtWallNapkain)
        {
			// The grandparent lookup must happen before the SetParent below, which takes the cup
			// out of the dispenser's hierarchy.
			waterpurifrier = gameObject.transform.parent.parent.GetComponent<Waterpurifrier> ();
			waterpurifrier.EmitCup ();
			isAtWallNapkain = false;
			liquidTrs.localPosition = liquidTrsInitPos;	
			frontImgTrs.localPosition = frontImgTrsInitPos;
		}

		transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
	}

}
