/*
 * Cup whose liquid moves in 0.01 steps between local Y 0.167 and 0.218. Grabbing the cup moves it
 * under the camera's floor-objects transform.
 */
using UnityEngine;

public class VendingCoffeCup : BaneungMulchae {

	Transform juice;
	bool isLiquidUp = false;
	public Transform liquid;

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
		transform.SetParent(JungangJojulja._Instance.m_Camera.m_FloorObjects.transform);
	}

	float minY = 0.167f;
	float maxY = 0.218f;

	public void FillUp()
	{
		// The bound is checked before stepping, so the level can pass maxY by under one step; for
		// example, 0.215 becomes 0.225.
		if (liquid.localPosition.y < maxY)
			liquid.localPosition = new Vector3 (liquid.localPosition.x, liquid.localPosition.y + 0.01f, liquid.localPosition.z);
	}

	public void FillDown()
	{
		Vector3 curPos = liquid.localPosition;
		if (liquid.localPosition.y > minY)
			liquid.localPosition = new Vector3 (curPos.x, curPos.y - 0.01f, curPos.z);
	}

	public void DrinkCoffee()
	{
		isLiquidUp = false;
		FillDown ();
	}
}
