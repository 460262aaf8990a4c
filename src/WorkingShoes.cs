/// <summary>
/// Marks a shoe item as work shoes that CharacterTriggerFoot puts on a character.
/// </summary>
public class WorkingShoes : ShoeMount
{
}
