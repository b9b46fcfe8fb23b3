/// <summary>
/// Contract for a step that takes an Argument and returns an Argument.
/// </summary>
public interface IPostReceive
{
       Argument Process(Argument arg);
}
