/*
 * Names an animator state from id - 100 as two digits and the type's enum name, e.g. id 103 with
 * free_pose gives "act_03_free_pose".
 */
using UnityEngine;
using Ralvirex;

namespace Ralvirex
{

    public class CharacterAction  {

        public int id;

        public bool CrossFade = true;

        public CharacterActionType type;

        public string StateName {
            get {
                string s = (id - 100).ToString("D2");
                return string.Format("act_{0}_{1}",s,type.ToString());
            }
        }
    }

}
