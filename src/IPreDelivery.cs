/// <summary>
/// Same shape as IPostReceive: one method mapping an Argument to a returned Argument.
/// </summary>
public interface IPreDelivery
{
       Argument Process(Argument arg);
}
