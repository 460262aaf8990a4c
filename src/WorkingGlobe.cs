using UnityEngine;

/// <summary>
/// Work gloves that CharacterTriggerHand puts on a character; type A and type B use different
/// attachments.
/// </summary>
public class WorkingGlobe : MonoBehaviour
{
	public bool isTypeA = true;
}
