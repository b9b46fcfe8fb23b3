/*
 * Holds one bindable string, Num, which a caller sets through Init with an already formatted
 * number.
 */
using UnityEngine;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class CheckPointAddViewModel : ViewModelBase
    {
        private float durcation;
        public readonly PropertyBindModel<string> Num = new PropertyBindModel<string>();
        public CheckPointAddViewModel()
        {

        }

        public void Init(string num)
        {
            Num.Value = num;

        }
    }
}
