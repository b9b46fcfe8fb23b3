/*
 * Two addition kinds: Amount (1) and Time (2).
 */
namespace Ralvirex
{
   public  enum GetAddType
    {
        Amount = 1,  //数量
        Time = 2,    //时间
    }
}
