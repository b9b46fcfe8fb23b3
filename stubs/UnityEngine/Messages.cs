// Stand-in for the Unity engine's message calls by method name (as animation events and inspector-wired UI events do).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Calls the instance method <paramref name="method"/> (private too, inherited too) on every script
        /// (or, unless <paramref name="scriptsOnly"/>, every component) of <paramref name="go"/> that has one, else on the
        /// GameObject itself. <paramref name="args"/> maps the method's parameters to the arguments, or null when that
        /// form can't be called. Returns how many methods were called.</summary>
        internal static int Send(GameObject go, string method, bool scriptsOnly, Func<ParameterInfo[], object[]> args)
        {
            if (go == null || string.IsNullOrEmpty(method)) return 0;
            int count = 0;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c != null && (!scriptsOnly || c is MonoBehaviour) && Call(c, method, args)) count++;
            }
            if (count == 0 && !scriptsOnly && Call(go, method, args)) count++;
            return count;
        }

        private static bool Call(object target, string method, Func<ParameterInfo[], object[]> args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != method || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    object[] a = args(ps);
                    if (a == null) continue;
                    try
                    {
                        m.Invoke(target, a);
                    }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>Converts a text argument to the parameter type (string, numbers, bool, enums by name or number).</summary>
        internal static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(string)) value = text;
                else if (type.IsEnum) value = Enum.Parse(type, text, true);
                else if (type.IsPrimitive) value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                else return false;
                return true;
            }
            catch (FormatException) { return false; }
            catch (ArgumentException) { return false; }
            catch (OverflowException) { return false; }
        }
    }
}
