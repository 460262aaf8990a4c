/// <summary>
/// Kinds of medicine: a type A bottle or a type B band-aid box.
/// </summary>
public enum MedicineType
{
	BottleA,
	BandageB
}
