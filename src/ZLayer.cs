/// <summary>
/// Depth layer; each step above Idle draws 5 units further forward.
/// </summary>
public enum ZLayer
{
	Idle,
	Selected
}
