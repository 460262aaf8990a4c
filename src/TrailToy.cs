/*
 * Draggable toy kept on a horizontal track: each frame, after the base update, its position is
 * clamped to the minX to maxX range with fixed Y and Z.
 */
using UnityEngine;

public class TrailToy : BwhalsungMulchae {
	 
	public float minX;
	public float maxX;
	float initY;

	void Start()
	{
		initY = transform.position.y;
	}

	protected override void Update()
	{
		base.Update ();
		transform.position = LimitPosition (transform.position);
	}

	public Vector3 LimitPosition(Vector3 pos)
	{
		if (pos.x < minX)
		{
			pos.x = minX;
		}

		if (pos.x > maxX)
		{
			pos.x = maxX;
		}

		// Y is locked to the height recorded in Start.
		pos.y = initY;
		pos.z = -5.49f;
		return pos;
	}
}
