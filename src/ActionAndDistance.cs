/// <summary>
/// An extra callback and the distance within which its target must be for it to fire.
/// </summary>
public struct ActionAndDistance
{
	public ActionDelegate m_Action;
	public float m_Distance;
}
