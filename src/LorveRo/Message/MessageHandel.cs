/*
 * Declares a general handler signature taking an untyped sender and an untyped argument.
 */
namespace LorveRo.Message
{
       public delegate void MessageHandle(object sender, object args);

}
