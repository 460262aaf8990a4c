/// <summary>
/// Facial expressions; each name is the state the character's animator plays. Idle is the
/// value a character starts with.
/// </summary>
public enum ExpressionType
{
	Idle,
	Eat,
	Frown,
	Neutral,
	None,
	Open,
	Sleep,
	Smile
}
