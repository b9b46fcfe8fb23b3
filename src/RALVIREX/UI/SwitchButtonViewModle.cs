/*
 * Toggle model: Switch flips IsOn, then passes the new value to Notifation if a listener is set.
 */
using UnityEngine.Events;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SwitchButtonViewModle : ViewModelBase
    {
        public UnityAction<bool> Notifation;

        public PropertyBindModel<bool> IsOn = new PropertyBindModel<bool>();

        public void Switch()
        {
            IsOn.Value = !IsOn.Value;
            Notifation?.Invoke(IsOn.Value);
        }
    }
}
