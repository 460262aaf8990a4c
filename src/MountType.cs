/// <summary>
/// Where an item can be worn or held; a trigger takes the items whose type is in its
/// m_AvailableTypes.
/// </summary>
public enum MountType
{
	Hand,
	Mouth,
	Eye,
	Head,
	Foot
}
