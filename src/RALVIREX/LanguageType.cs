/*
 * Language identifiers 1 to 4, each with a short alias of the same value, so ToString on 1 may
 * yield ch_desc or CN.
 */
using Ralvirex.UI;

namespace Ralvirex
{
       public enum LanguageType : int
       {
              ch_desc = 1,
              tra_desc = 2,
              en_desc = 3,
              jap_desc = 4,
              CN = ch_desc,
              CT = tra_desc,
              EN = en_desc,
              HN = jap_desc,
      }
    
    

}
