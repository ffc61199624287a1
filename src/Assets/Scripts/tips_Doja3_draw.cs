// 描画クラスです（DoJaの描画をGraphicsに渡します）
public class tips_Doja3_draw {
	public tips_Doja3_draw() {}

	// 画像読み込み（ルートからのパス、Resourcesは拡張子なし）
	public Image load_image(string name) {
		// Drops the extension and prefixes the root path: "img/a.png" loads root plus "img/a".
		return new Image(PixelDraw.loadImgSet(Etc.getRootPath() + System.IO.Path.ChangeExtension(name, null)));
	}

	public void drawImage(Graphics g, Image img, int x, int y) {
		g.drawImage(img, x, y);
	}

	// 画像の一部（sx,syからw×h）を描画
	public void drawImage(Graphics g, Image img, int x, int y, int sx, int sy, int w, int h) {
		g.drawImage(img, x, y, sx, sy, w, h);
	}

	public void setColor(Graphics g, int r, int gg, int b) {
		g.setColor(r, gg, b);
	}

	public void drawString(Graphics g, string str, int x, int y) {
		g.drawString(str, x, y);
	}

	// 影付き文字（影は黒）
	public void drawStringKage(Graphics g, string str, int x, int y, int r, int gg, int b) {
		g.setColor(0, 0, 0);
		// The black shadow is drawn one pixel down-right first, so the text lands on top.
		g.drawString(str, x + 1, y + 1);
		g.setColor(r, gg, b);
		g.drawString(str, x, y);
	}

	// 縁取り文字（縁は黒）
	public void drawStringHuti(Graphics g, string str, int x, int y, int r, int gg, int b) {
		drawHuti(g, str, x, y, 0, 0, 0, r, gg, b);
	}

	// 縁取り文字（縁の色、文字の色）
	protected void drawHuti(Graphics g, string str, int x, int y, int hr, int hg, int hb, int r, int gg, int b) {
		g.setColor(hr, hg, hb);
		// i from 0 to 8 gives offsets -1 to 1 on each axis, so i=5 draws at (x+1,y); the outline
		// colour fills a 3x3 block before the text goes at the centre.
		for(int i = 0; i < 9; i++) {
			g.drawString(str, x + i % 3 - 1, y + i / 3 - 1);
		}
		g.setColor(r, gg, b);
		g.drawString(str, x, y);
	}
}
