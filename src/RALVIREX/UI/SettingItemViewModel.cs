/*
 * Holds two bindable flags, HightLight and Open, for one settings row; nothing here sets them.
 */
using UnityEngine;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SettingItemViewModel : ViewModelBase
    {

        public PropertyBindModel<bool> HightLight = new PropertyBindModel<bool>();
        public PropertyBindModel<bool> Open = new PropertyBindModel<bool>();
        public SettingItemViewModel()
        {

        }
    }
}
