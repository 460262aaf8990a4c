/// <summary>
/// The levels, by their scene names; the position is the level number. Robby is the first.
/// </summary>
public enum SceneList
{
	Robby,
	Garden,
	DoctorOffice,
	XRay,
	Restaurant
}
