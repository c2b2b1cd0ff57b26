// Stand-ins for the two script runtimes that the game's scripts were compiled against, which no
// package registry serves: UnityScript.Lang (Array, Extensions, UnityBuiltins) and Boo.Lang
// (RuntimeServices, Builtins). Small working replacements, written from how the scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace UnityScript.Lang
{
	// A growable list of any values; reading past its end gives null, as in the script language.
	public class Array : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public Array() { }

		public Array(int length)
		{
			for (int i = 0; i < length; i++) items.Add(null);
		}

		public object this[int index]
		{
			get => index >= 0 && index < items.Count ? items[index] : null;
			set
			{
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public int length => items.Count;

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array builtin = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) builtin.SetValue(items[i], i);
			return builtin;
		}

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) => array.Length;
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object lhs, object rhs) => string.Concat(lhs, rhs);

		// Numbers of any type are equal when their values are; anything else by Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value) => Convert.ToInt32(value);

		private static bool IsNumber(object value) => value is int || value is long || value is short || value is byte || value is float || value is double || value is decimal;
	}
}

namespace Boo.Lang
{
	public static class Builtins
	{
		// Runs the command and gives back what it printed.
		public static string shell(string filename, string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(filename, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}
	}
}
