/*
 * Lets a rolling bed take a character only while it is empty, and keeps the bed informed when one
 * is placed or removed.
 */
using UnityEngine;

public class RollingBedSnapper : AnimationSnapper
{
	public RollingBed rollingBed;

	protected override void MoveToHolder(GameObject g, Vector3 offset = default(Vector3), bool withSound = true)
	{
		if (this.rollingBed.currentJuingong != null)
		{
			return;
		}
		// The extra -1 moves the snapped object one unit toward negative z. Sound is always
		// requested here, whatever withSound was.
		base.MoveToHolder(g, offset + new Vector3(0f, 0f, -1f), true);
		this.rollingBed.OffCharacter(g.GetComponent<Juingong>());
	}

	protected override void RemoveSnapDelegate(Snapper go)
	{
		base.RemoveSnapDelegate(go);
		this.rollingBed.OnCharacter();
	}
}
