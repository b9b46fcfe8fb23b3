/// <summary>
/// Helper handed to the receive processors with an Argument; param is the object they read from.
/// </summary>
public class ArgumentHelper
{
    public object param;
}
