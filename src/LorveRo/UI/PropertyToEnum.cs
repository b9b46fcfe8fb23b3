/*
 * Two Unity PropertyAttribute types: one goes on enums and records a class type and a property
 * name, and the other is a data-free marker for fields.
 */
using System;
using UnityEngine;

namespace LorveRo.UI
{
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = true)]
    public class PropertyToEnumAttribute : PropertyAttribute
    {
        public PropertyToEnumAttribute(Type classType, string propertyName)
        {
            this.classType = classType;
            this.propertyName = propertyName;
        }

        /// <summary>
        /// Setters are protected, so the values are fixed once constructed.
        /// </summary>
        public Type classType { get; protected set; }
        public string propertyName { get; protected set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyToEnumDrawerAttribute : PropertyAttribute
    {
        public PropertyToEnumDrawerAttribute()
        {
        }
    }
}
