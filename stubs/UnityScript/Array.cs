// Replacement for UnityScript's runtime classes that the converted scripts call:
// UnityScript.Lang.Array (a growable list of objects) and UnityBuiltins.parseInt.
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public int length { get { return Count; } }
		public void push(object value) { Add(value); }
		public void clear() { Clear(); }

		/// <summary>A built-in array becomes an Array holding its elements, as in UnityScript.</summary>
		public static implicit operator Array(System.Array items)
		{
			Array a = new Array();
			a.AddRange(items);
			return a;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}
}
