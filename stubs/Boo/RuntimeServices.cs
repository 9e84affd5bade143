// Replacement for Boo.Lang.Runtime.RuntimeServices, the dynamic helpers that UnityScript code
// compiled to C# calls: string addition, truth of an object, and conversion to a type.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
		}

		/// <summary>null, false, zero and the empty string are false; anything else is true.</summary>
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is string) return ((string)value).Length > 0;
			if (value is IConvertible) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}
	}
}
