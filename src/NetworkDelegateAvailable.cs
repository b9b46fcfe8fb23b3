/// <summary>
/// Signature for a callback that is given an untyped argument and returns an int.
/// </summary>
public delegate int NetworkDelegateAvailable(object arg);
