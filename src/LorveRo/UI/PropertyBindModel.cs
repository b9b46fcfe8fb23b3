using System.Collections.Generic;

namespace LorveRo.UI
{
    /// <summary>
    /// A value that notifies its handlers with the old and new value when it changes. The first
    /// assignment always notifies; assigning an equal value again does not.
    /// </summary>
    public class PropertyBindModel<T>
    {
        public delegate void ValueChangedHandler(T oldValue, T newValue);

        public event ValueChangedHandler Notification;

        private T _value;
        private bool _assigned;

        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_assigned && EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                T oldValue = _value;
                _value = value;
                _assigned = true;
                if (Notification != null)
                {
                    Notification(oldValue, value);
                }
            }
        }
    }
}
