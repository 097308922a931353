// Replacement for the script language's runtime services (Boo.Lang.Runtime), written from its
// callers in src/: late-bound member access, coercion, calls and operators, done by reflection.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityScript.Lang;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

        // A property (its setter runs) or else a field; the value is coerced to its type.
        public static void SetProperty(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name, Members);
            if (property != null)
            {
                property.SetValue(target, Coerce(value, property.PropertyType));
                return;
            }
            var field = target.GetType().GetField(name, Members);
            field.SetValue(target, Coerce(value, field.FieldType));
        }

        public static object GetSlice(object target, string name, object[] args) =>
            ((IList)UnityRuntimeServices.GetProperty(target, name))[Convert.ToInt32(args[0])];

        public static object Coerce(object value, Type toType) =>
            value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);

        public static bool ToBool(object value) => value is bool b ? b : value != null;

        // The public method of that name whose parameters fit the runtime types of args.
        public static object Invoke(object target, string name, object[] args)
        {
            var method = target.GetType().GetMethods(Members).First(m => m.Name == name && Fits(m.GetParameters(), args));
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static bool Fits(ParameterInfo[] parameters, object[] args) =>
            parameters.Length == args.Length && parameters.Zip(args, (p, a) =>
                a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(fits => fits);

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName != "op_Addition")
                throw new NotSupportedException(operatorName);
            if (lhs is string || rhs is string)
                return string.Concat(lhs, rhs);
            return lhs is int a && rhs is int b ? a + b : (object)(Convert.ToDouble(lhs) + Convert.ToDouble(rhs));
        }

        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);

        public static string op_Addition(string lhs, object rhs) => lhs + rhs;
    }
}
