using UnityEngine;

/// <summary>
/// Depth rule for a position with no collider of its own: the floor-rect depth of
/// SunserMulchae.GetOrderedPosition, read through this object's ObjectBottom.
/// </summary>
[RequireComponent(typeof(ObjectBottom))]
public class Zorder : SunserMulchae
{
}
