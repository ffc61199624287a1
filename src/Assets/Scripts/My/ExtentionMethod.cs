/*
 * Adds extension methods named charAt, substring, indexOf, get and put that forward to .NET string
 * and Hashtable calls, plus getBytes for UTF-8 encoding.
 */
using System;
using System.Text;

public static class ExtentionMethod {

	public static byte[] getBytes(this string str) {
		return System.Text.Encoding.UTF8.GetBytes(str.ToCharArray());
	}

	/// <summary>
	/// Char.Parse of a one-character substring returns that character; an x outside the string
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public static char charAt(this string str, int x) {
		return Char.Parse(str.Substring(x,1));
	}

	/// <summary>
	/// The third argument is an exclusive end index converted to a length; "hello" with 1 and 3
	/// becomes Substring(1, 2), which is "el".
	/// </summary>
	public static string substring(this string str, int index, int end_index) {
		return str.Substring(index, end_index-index);
	}
		
	public static string substring(this string str, int index) {
		return str.Substring(index);
	}
		
	public static int indexOf(this string str, string search) {
		return str.IndexOf(search);
	}
		
	public static object get(this System.Collections.Hashtable hash, string key) {
		return hash[key];
	}

	public static void put(this System.Collections.Hashtable hash, string key, object o) {
		hash[key] = o;
	}
}
