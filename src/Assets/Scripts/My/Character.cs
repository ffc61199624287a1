/*
 * digit parses the one character as a decimal integer with Int32.Parse and ignores its second
 * argument, so a non-digit such as 'a' throws FormatException.
 */
using System;

public class Character  {

	public Character() {}

	public static int digit(char c, int x) {
		return Int32.Parse(string.Empty + c);
	}

}
