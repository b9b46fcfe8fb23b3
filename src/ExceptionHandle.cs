/// <summary>
/// Callback signature that is handed a NetworkException and returns nothing.
/// </summary>
public delegate void ExceptionHandle(NetworkException exp);
