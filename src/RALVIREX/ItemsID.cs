/*
 * Item identifiers 100001 to 100003, the same numbers TopType uses for Power, Gold and Love.
 */
using Ralvirex.UI;

namespace Ralvirex
{
       //item ID
       public enum ItemsID : int
       {
              power = 100001,
              gold = 100002,
              love = 100003,
      }

}
