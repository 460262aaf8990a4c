using UnityEngine;

/// <summary>
/// An empty Update leaves all behaviour to SnapperHolder.
/// </summary>
public class BowlBeakerSnapperHolder : SnapperHolder
{
    private void Update()
    {
    }
}
