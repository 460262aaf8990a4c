/// <summary>
/// A subclass of BwhalsungMulchae that adds no members of its own.
/// </summary>
public class SlidingChair : BwhalsungMulchae
{
}
