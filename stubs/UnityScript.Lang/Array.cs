// Stand-in for the UnityScript runtime (UnityScript.Lang): its dynamic Array and the builtins the
// compiled scripts call, doing their plain work.
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable untyped array.</summary>
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(params object[] items) { foreach (object item in items) Add(item); }
		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public int length { get { return Count; } }
		public int Add(object value) { return InnerList.Add(value); }
		public int Push(object value) { Add(value); return Count; }
		public int push(object value) { return Push(value); }
		public void clear() { Clear(); }
		public bool Contains(object value) { return InnerList.Contains(value); }
		public void Remove(object value) { InnerList.Remove(value); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}
}
