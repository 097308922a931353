// Replacement for the script language's engine runtime services (UnityScript.Lang), written from
// its callers in src/: late-bound reads and calls, with coroutines started as the engine would.
using System;
using System.Collections;
using System.Reflection;
using Boo.Lang.Runtime;
using UnityEngine;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name)
        {
            var property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return property != null
                ? property.GetValue(target)
                : target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        // As RuntimeServices.Invoke; an IEnumerator returned by a script runs as its coroutine.
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            var result = RuntimeServices.Invoke(target, name, args);
            if (scriptBaseType.IsInstanceOfType(target) && result is IEnumerator routine)
                ((MonoBehaviour)target).StartCoroutine(routine);
            return result;
        }
    }
}
