/// <summary>
/// Holds the last text passed to processIMEEvent; ime_any returns it unchanged, while ime_num
/// parses it with Integer.parseInt and then empties it, both ignoring their other arguments.
/// </summary>
public class tips_IME  {

	private string ime_Str = string.Empty;

	public tips_IME() {}

	public string ime_any (string x, int mode, Frame f) {
		return ime_Str;
	}

	public int ime_num (int x, Frame f) {
		int a = Integer.parseInt(ime_Str);
		ime_Str = string.Empty;
		return a;
	}

	public void processIMEEvent (int type, string text) {
		ime_Str = text;
	}

	public void paint (Graphics g) {}

}
