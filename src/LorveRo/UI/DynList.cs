using System.Collections.Generic;

namespace LorveRo.UI
{
    /// <summary>
    /// A list-valued property: assigning another list notifies OnValueChanged; ChangedIndex tells
    /// the views that one item moved. Changing the list in place notifies nothing.
    /// </summary>
    public class DynList<T>
    {
        public delegate void ValueChangedHandler(List<T> oldValue, List<T> newValue);
        public delegate void ChangedIndexHandler(T item, int index);

        public event ValueChangedHandler OnValueChanged;
        public event ChangedIndexHandler OnChangedIndex;

        private List<T> _value;
        private bool _assigned;

        public List<T> Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_assigned && ReferenceEquals(_value, value))
                {
                    return;
                }
                List<T> oldValue = _value;
                _value = value;
                _assigned = true;
                if (OnValueChanged != null)
                {
                    OnValueChanged(oldValue, value);
                }
            }
        }

        public int IndexOf(T item)
        {
            return _value == null ? -1 : _value.IndexOf(item);
        }

        public void ChangedIndex(T item, int index)
        {
            if (OnChangedIndex != null)
            {
                OnChangedIndex(item, index);
            }
        }
    }
}
