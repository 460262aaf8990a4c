/// <summary>
/// Body poses; each name is an animator bool parameter. Idle is the value a character starts
/// with.
/// </summary>
public enum StateTypes
{
	Idle,
	SitDown,
	LieOnMat,
	LieOnParasol,
	SitDownWood,
	Guitar,
	Dance,
	Board,
	GuiChange,
	Swimming,
	DrinkAction,
	SitDownHouse
}
