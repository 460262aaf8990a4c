using UnityEngine;

/// <summary>
/// Empty Start and Update leave all behaviour to SnapperHolder.
/// </summary>
public class BowlBeakerSnapperHolder : SnapperHolder
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
