/*
 * Hero identifiers; the two heroes are numbered 1001 and 1002.
 */
using Ralvirex.UI;

namespace Ralvirex
{
       public enum HeroType : int
       {
       		 hero_01 = 1001,
       		 hero_02 = 1002
       }
    

}
