/// <summary>
/// Holds the key codes that InputKey sends to commonCanvas.processEvent; the values run 1 to 18 and
/// then 20 for KEY_SOFT2. They are static fields rather than const, so they can be reassigned at
/// run time and cannot serve as switch case labels.
/// </summary>
public class Display  {

	public Display() {}

	public static int KEY_SELECT = 1;
	public static int KEY_DOWN = 2;
	public static int KEY_UP = 3;
	public static int KEY_LEFT = 4;
	public static int KEY_RIGHT = 5;
	public static int KEY_0 = 6;
	public static int KEY_1 = 7;
	public static int KEY_2 = 8;
	public static int KEY_3 = 9;
	public static int KEY_4 = 10;
	public static int KEY_5 = 11;
	public static int KEY_6 = 12;
	public static int KEY_7 = 13;
	public static int KEY_8 = 14;
	public static int KEY_9 = 15;
	public static int KEY_ASTERISK = 16;
	public static int KEY_POUND = 17;
	public static int KEY_SOFT1 = 18;
	public static int KEY_SOFT2 = 20;

}
