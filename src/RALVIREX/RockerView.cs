/*
 * A MonoBehaviour that gathers the Button components under it and maps a clicked object's name to
 * a number from 1 to 8 in _value. RandomAni doubles _value, builds a free_pose CharacterAction
 * with that value as its id, and then waits one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex
{
    public class RockerView : MonoBehaviour
    {
        public int _value = 0;
        

        public UnityEngine.UI.Button[] arrows;

        private void awake()
        {
            // Collects each Button on this object and on its children into arrows.
            arrows = this.GetComponentsInChildren<UnityEngine.UI.Button>();
            StartCoroutine("RandomAni");
        }

        public IEnumerator RandomAni()
        {
            // For example, a _value of 3 becomes 6.
            _value = _value + _value;
            if (_value >= ActionsIDRange.end+1)
            {
                yield return null;
            }
      
            CharacterAction action = new CharacterAction
            {
                id = _value,
                type = CharacterActionType.free_pose
            };

            yield return new WaitForSeconds(1);

          
        }


        public int ClickVaule(GameObject go)
        {

            // Any name other than the eight listed leaves _value unchanged, so the method returns
            // whatever the last match set.
            switch (go.name)
            {
                case "l_left":
                    _value = 1;
                    break;
                case "l_right":
                    _value = 2;
                    break;
                case "l_up":
                    _value = 3;
                    break;
                case "l_down":
                    _value = 4;
                    break;
                case "r_left":
                    _value = 5;
                    break;
                case "r_right":
                    _value = 6;
                    break;
                case "r_up":
                    _value = 7;
                    break;
                case "r_down":
                    _value = 8;
                    break;
            }
            return _value;
        }


    }
}
