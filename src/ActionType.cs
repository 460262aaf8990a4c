/// <summary>
/// Kinds of pointer event a BaneungMulchae can hold extra callbacks for.
/// </summary>
public enum ActionType
{
	Down,
	Up,
	Click,
	Hold
}
