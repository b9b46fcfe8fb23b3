using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace LorveRo.UI
{
    /// <summary>
    /// Binds handlers by field name to the PropertyBindModel fields of a view model. Add records
    /// the handlers; Bind and UnBind attach them to, or detach them from, one model.
    /// </summary>
    public class PropertyBind<T>
    {
        private readonly List<Action<T>> binders = new List<Action<T>>();
        private readonly List<Action<T>> unBinders = new List<Action<T>>();

        public void Add<TProperty>(string name, PropertyBindModel<TProperty>.ValueChangedHandler handler)
        {
            // Public instance fields, inherited ones included.
            FieldInfo field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field == null || !typeof(PropertyBindModel<TProperty>).IsAssignableFrom(field.FieldType))
            {
                Debug.LogError(string.Format("{0} has no field {1} of type PropertyBindModel<{2}>", typeof(T).Name, name, typeof(TProperty).Name));
                return;
            }

            binders.Add(model => ((PropertyBindModel<TProperty>)field.GetValue(model)).Notification += handler);
            unBinders.Add(model => ((PropertyBindModel<TProperty>)field.GetValue(model)).Notification -= handler);
        }

        public void Bind(T model)
        {
            if (model == null) { return; }
            foreach (var binder in binders)
            {
                binder(model);
            }
        }

        public void UnBind(T model)
        {
            if (model == null) { return; }
            foreach (var unBinder in unBinders)
            {
                unBinder(model);
            }
        }
    }
}
