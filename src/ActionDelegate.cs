/// <summary>
/// Extra callback registered on a BaneungMulchae with AddEvent.
/// </summary>
public delegate void ActionDelegate();
