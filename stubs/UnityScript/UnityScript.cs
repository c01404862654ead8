// Stand-in for the UnityScript and Boo runtimes: UnityScript.Lang.Array (a growable list of any values),
// UnityScript.Lang.UnityBuiltins.parseInt and Boo.Lang.Runtime.RuntimeServices.ToBool. Only the members the
// game calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public int Count { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void Clear()
		{
			items.Clear();
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		/// Ascending, by the values' own order.
		public void Sort()
		{
			items.Sort(Comparer<object>.Default);
		}

		public void Reverse()
		{
			items.Reverse();
		}

		public string Join(string seperator)
		{
			return string.Join(seperator, items.Select(i => i.ToString()));
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value.Trim());
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// Boo's truth: null, false, zero and the empty string are false.
		public static bool ToBool(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			if (value is string)
				return ((string)value).Length > 0;
			return Convert.ToDouble(value) != 0.0;
		}
	}
}
