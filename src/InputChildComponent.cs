using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the input its object receives on to the BaneungMulchae components of its children.
/// </summary>
public class InputChildComponent : MonoBehaviour
{
	public virtual void ActionDown(Vector3 mousePosition)
	{
		foreach (BaneungMulchae b in Children()) b.ActionDown(mousePosition);
	}

	public virtual void ActionStay(Vector3 mousePosition)
	{
		foreach (BaneungMulchae b in Children()) b.ActionStay(mousePosition);
	}

	public virtual void ActionUp(Vector3 mousePosition)
	{
		foreach (BaneungMulchae b in Children()) b.ActionUp(mousePosition);
	}

	List<BaneungMulchae> Children()
	{
		var list = new List<BaneungMulchae>();
		foreach (Transform child in transform)
		{
			list.AddRange(child.GetComponents<BaneungMulchae>());
		}
		return list;
	}
}
