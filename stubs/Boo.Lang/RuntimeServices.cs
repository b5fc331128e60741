// Stand-in for the Boo runtime helpers (Boo.Lang.Runtime) that compiled UnityScript calls; no package
// registry here serves Boo.Lang. Each does the plain work of the dynamic operator it stands for.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The "in" operator: whether the list holds a value equal to lhs.</summary>
		public static bool op_Member(object lhs, IList rhs)
		{
			foreach (object item in rhs) if (EqualityOperator(lhs, item)) return true;
			return false;
		}

		/// <summary>The == operator on untyped values: numbers compare by value, else by Equals.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return IsNull(lhs) && IsNull(rhs);
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			if (value is string s) return s.Length != 0;
			// An engine object converts to false once destroyed, through its own bool operator.
			var op = value.GetType().GetMethod("op_Implicit", new[] { value.GetType() });
			if (op != null && op.ReturnType == typeof(bool)) return (bool)op.Invoke(null, new[] { value });
			return true;
		}

		public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
		public static float UnboxSingle(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

		private static bool IsNull(object o) { return o == null || !ToBool(o) && !(o is bool) && !IsNumber(o) && !(o is string); }
		private static bool IsInteger(object o) { return o is int || o is long || o is short || o is byte; }
		private static bool IsNumber(object o) { return IsInteger(o) || o is float || o is double || o is decimal; }
	}
}
