/*
 * Draws text from a glyph sheet. The constructor loads a character list and its matching texture
 * for the current language. drawString walks the string, finds each character's index in that
 * list, and turns the index into a 16x16 cell in a grid 75 cells wide. It copies that cell's
 * pixels and passes them to PixelDraw in the current color. Cell positions are kept per character
 * code in imgPosList, and copied pixel blocks are kept in a 500-entry ring cache. font_size is
 * static, so setSize affects every instance.
 */
using UnityEngine;

public class ImageFont {
	MyWork w;
	string moji = string.Empty;
	Texture2D tex;
	Color[] tex_colors;
	public static int font_size = 12;
	public Color font_color = Color.white;
	int tex_w, tex_h;
	/// <summary>
	/// Indexed by character code. Codes of 66000 or more get no position and are not drawn.
	/// </summary>
	MyWork.TilePos[] imgPosList = new MyWork.TilePos[66000];
	int img_offset = 16;
	int img_size = 75;

	Color[][] char_color_cache = new Color[CHAR_COLOR_CACHE_MAX][];
	int[] char_color_chache_id = new int[CHAR_COLOR_CACHE_MAX];
	int char_color_chache_index = 0; // 順に使っていく、末尾まで来たら先頭に戻る
	/// <summary>
	/// Because this is static, it is set before any instance sizes the two arrays above.
	/// </summary>
	static int CHAR_COLOR_CACHE_MAX = 500;

	public ImageFont () {
		w = new MyWork ();
		string tale = LanguageData.GetTale ();
		moji = w.loadRText ("ImageFont/charlist" + tale);
		tex = (Texture2D)w.loadR ("ImageFont/charlistimg" + tale);
		tex_colors = tex.GetPixels ();
		tex_w = tex.width;
		tex_h = tex.height;
	}
	public void setSize (int x) {
		font_size = x;
	}
	public void setColor (int r, int g, int b) {
		setColor (r, g, b, 255);
	}
	public void setColor (int r, int g, int b, int a) {
		font_color = w.newColor (r, g, b, a);
	}
	public void setColor (Color c) {
		font_color = c;
	}
	public void drawString (string str, int x, int y_baseline) {
		str = Localize.GetLocalize (str);
		int x2 = 0;
		int size = font_size;
		if (str.Trim ().Length > 1) {
			size = font_size;
		}
		for (int a = 0; a < str.Length; a++) {
			string c = str.Substring (a, 1);
			float rate = 1;
			// Characters for which MyWork.lengthBStatic returns 1 advance by half the font size.
			// With size 12 they move the pen 6 pixels; other characters move it 12.
			if (MyWork.lengthBStatic (c) == 1) {
				rate = 0.5f;
			}
			int x3 = x + x2;
			// Both half-width and full-width spaces advance the pen without drawing.
			if (c.Equals (" ") || c.Equals ("　")) {
				x2 += (int)(size * rate);
				continue;
			} else {
				// Glyphs are drawn 5 pixels below the given baseline. drawChar then subtracts
				// font_size to get the top edge.
				drawChar (c, x3, y_baseline+5);
				x2 += (int)(size * rate);
			}
		}
	}
	/// <summary>
	/// Uses the same advance rule as drawString but measures the string as given, without
	/// localisation.
	/// </summary>
	public static int getStrWidth (string str, int font_size) {
		int x2 = 0;
		for (int a = 0; a < str.Length; a++) {
			string c = str.Substring (a, 1);
			float rate = 1;
			if (MyWork.lengthBStatic (c) == 1) {
				rate = 0.5f;
			}
			x2 += (int)(font_size * rate);
		}
		return x2;
	}
	void drawChar (string c, int x, int y_baseline) {
		Color[] c_c = getCharColors (c);
		if (c_c == null)
			return;
		PixelDraw.pixelDraw (c_c, x, y_baseline - font_size, img_offset, img_offset, 1, font_color, PixelDraw.FlipMode.NONE);


	}
	Color[] getCharColorsCache (string c) {
		int c_int = char.Parse (c);
		for (int a = 0; a < char_color_chache_id.Length; a++) {
			// An id of 0 marks the first unused slot, so the scan stops there. Until the ring
			// wraps, slots fill in order from 0.
			if (char_color_chache_id [a] == 0) break;
			if (c_int == char_color_chache_id [a]) {
				return char_color_cache [a];
			}
		}
		return null;
	}
	void addCharColorsCache (Color[] cc, string c) {
		char_color_cache [char_color_chache_index] = cc;
		char_color_chache_id [char_color_chache_index] = char.Parse (c);
		// Once 500 characters are cached, the index returns to 0 and the oldest entry is
		// overwritten.
		char_color_chache_index++;
		if (char_color_chache_index >= char_color_chache_id.Length) {
			char_color_chache_index = 0;
		}
	}
	Color[] getCharColors (string c) {
		if (c == null || c.Length < 1) {
			return null;
		}
		Color[] cc = getCharColorsCache (c);
		if (cc != null)
			return cc;
		MyWork.TilePos pos = getImgPos (c);
		if (pos == null) {
			return null;
		}
		int xy = img_offset;
		cc = new Color[xy * xy];
		try {
			int x, y;
			x = pos.x;
			// Sheet rows are counted from the top, but GetPixels rows start at the bottom, so y is
			// flipped. On a 256-high sheet, cell y 0 reads rows 240 to 255.
			y = tex_h - pos.y - xy;
			int x2 = x + xy;
			int y2 = y + xy;
			int len = 0;
			for (int a = y; a < y2; a++) {
				for (int b = x; b < x2; b++) {
					int pix = b + a * tex_w;
					// Indices outside the pixel array are clamped to its first or last pixel.
					if (pix < 0)
						pix = 0;
					if (pix >= tex_colors.Length)
						pix = tex_colors.Length - 1;
					cc [len] = tex_colors [pix];
					len++;
				}
			}
		} catch (System.Exception e) {
			return null;
		}
		addCharColorsCache (cc, c);
		return cc;
	}

	MyWork.TilePos getImgPos (string c) {
		c = c.Trim ();
		if (c.Length < 1) {
			return null;
		}
		int c_int = char.Parse (c);
		if (c_int >= imgPosList.Length) {

			return null;
		}
		// The first lookup stores the scan result. A null result for a character not in the list
		// leaves the slot empty, so that character is scanned again on every lookup.
		if (imgPosList [c_int] != null) {
			return imgPosList [c_int];
		} else {
			imgPosList [c_int] = getImgPosBase (c);
		}
		return imgPosList [c_int];
	}
	MyWork.TilePos getImgPosBase (string c) {
		if (c.Trim ().Length < 1) {
			return null;
		}

		int len = -1;
		for (int a = 0; a < moji.Length; a++) {
			if (c.Equals (moji.Substring (a, 1).Trim ())) {
				len = a;
				break;
			}
		}
		if (len == -1) {
			return null;
		}
		// Converts the list index to a cell position. With 75 cells per row and 16 pixels per
		// cell, index 80 gives x = (80 % 75) * 16 = 80 and y = (80 / 75) * 16 = 16.
		int len_x = (len % img_size) * img_offset;
		int len_y = len / img_size;
		len_y = (len_y * img_offset);

		return new MyWork.TilePos (len_x, len_y);
	}
	void makeImgPosArray () {
		// Builds a table sized to the highest character code in the list. Each slot gets the cell
		// from getImgPosBase, which reports a character's first occurrence, so a repeated
		// character keeps its first cell.
		System.Collections.Generic.List<MyWork.TilePos> list = new System.Collections.Generic.List<MyWork.TilePos> ();
		int max = -1;
		for (int a = 0; a < moji.Length; a++) {
			char c = char.Parse (moji.Substring (a, 1));
			MyWork.TilePos p = getImgPosBase (string.Empty + c);
			int c_int = (int)c;
			if (c_int > max) {
				max = c_int;
			}
			list.Add (p);
		}
		imgPosList = new MyWork.TilePos[max + 1];
		for (int a = 0; a < moji.Length; a++) {
			char c = char.Parse (moji.Substring (a, 1));
			imgPosList [(int)c] = list [a];
		}
	}
}
