using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDoor : BaneungMulchae
{
	public Transform DoorR;
	public Transform DoorL;
	public float doorOffsetX;

	public bool isDoorOpen;

	public float tempTime = 0;

	Vector3 closedR;
	Vector3 closedL;

	protected override void Start()
	{
		base.Start();
		// The leaves' closed spots, so a press during the close still opens to the same places.
		closedR = DoorR.position;
		closedL = DoorL.position;
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		if(isDoorOpen == false)
        {
			DoOpenDoor();
		}

	}

	/// <summary>
	/// An open door closes itself after 6 seconds; presses are ignored while it is open.
	/// </summary>
	public void Update()
    {
		if(isDoorOpen==true)
        {
			tempTime += Time.deltaTime;
			if (tempTime > 6)
			{
				// Close sets isDoorOpen to false first, so it runs only once per opening.
				DoCloseDoor();
			}
		}
    }

	public void DoOpenDoor()
	{
		StartCoroutine(OpenDoorCo());
	}

	public void DoCloseDoor()
	{
		StartCoroutine(CloseDoorCo());
	}


	private IEnumerator OpenDoorCo()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ElevatorDoor);
		tempTime = 0;
		isDoorOpen = true;
		// The targets are the closed world positions plus or minus the offset, so opening then
		// closing brings each leaf back to where it started.
		TweenPosition.Begin(DoorR.gameObject, 0.7f, new Vector3(closedR.x + doorOffsetX, closedR.y, closedR.z));
		TweenPosition.Begin(DoorL.gameObject, 0.7f, new Vector3(closedL.x - doorOffsetX, closedL.y, closedL.z));
		// The collider is off while the door is open so it cannot be pressed again.
		GetComponent<BoxCollider2D>().enabled = false;

		yield return null;
	}

	private IEnumerator CloseDoorCo()
	{
		JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.ElevatorDoor);
		isDoorOpen = false;
		TweenPosition.Begin(DoorR.gameObject, 0.7f, new Vector3(DoorR.transform.position.x - doorOffsetX, DoorR.transform.position.y, DoorR.transform.position.z));
		TweenPosition.Begin(DoorL.gameObject, 0.7f, new Vector3(DoorL.transform.position.x + doorOffsetX, DoorL.transform.position.y, DoorL.transform.position.z));
		GetComponent<BoxCollider2D>().enabled = true;

		yield return null;
	}


}
