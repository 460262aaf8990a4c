using UnityEngine;

/// <summary>
/// Snapper holder for stove placement, with no behaviour of its own.
/// </summary>
public class StoveHolder : SnapperHolder
{
    
}
