/// <summary>
/// What a character suffers from; Healthy when nothing.
/// </summary>
public enum DiseasesTypes
{
	Healthy,
	Cold,
	VirusA,
	VirusB,
	VirusD,
	Bandage
}
