/*
 * Wraps an int; parseInt uses Int32.Parse, so null throws ArgumentNullException and non-numeric
 * text throws FormatException.
 */
using System;

public class Integer  {

	private int x;

	public Integer(int id) {
		x = id;
	}

	public static int parseInt(string s) {
		return Int32.Parse(s);
	}

	public int intValue() {
		return x;
	}

}
