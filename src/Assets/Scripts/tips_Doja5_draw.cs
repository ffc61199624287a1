/*
 * Drawing helpers that mostly pass straight on to Graphics: clearing a 240×240 area, colours with
 * a 0–1 alpha, outlined and shadowed text, scaled drawing, numbers cut from a strip of ten digit
 * cells, flipping and image alpha. For a fade, set feedIn_run or feedOut_run to true, then call
 * the matching method on the same image repeatedly until the flag clears itself. Both methods
 * share feed_a and continue from its current value, so a fade-out right after a full fade-in
 * starts at 255.
 */
using UnityEngine;

// 描画クラスです（数字画像、拡大、反転、アルファ、フェード、フレーム終了）
public class tips_Doja5_draw:tips_Doja4_draw {

	// フェード中か（trueにすると次のfeedIn/feedOutから始まる）
	public bool feedIn_run;
	public bool feedOut_run;
	// フェードのアルファ値（0～255）
	private int feed_a;

	public tips_Doja5_draw() {}

	// 画面とソフトキーを初期化する
	public void gSet(Graphics g, Frame f) {
		g.setColor(0, 0, 0);
		g.fillRect(0, 0, 240, 240);
		f.setSoftLabel(Frame.SOFT_KEY_1, string.Empty);
		f.setSoftLabel(Frame.SOFT_KEY_2, string.Empty);
	}

	// 1フレームの描画終了（画面テクスチャに反映）
	public void unlock(Graphics g) {
		PixelDraw.end();
	}

	// 色指定（アルファ値は0～1）
	public void setColor(Graphics g, int r, int gg, int b, float a) {
		// r, gg and b are 0–255 and are divided by 255, while a is used as given. For example,
		// (255, 128, 0, 0.5f) gives Color(1, about 0.502, 0, 0.5).
		g.setColor(new Color(r / 255f, gg / 255f, b / 255f, a));
	}

	public void drawStringKage(Graphics g, string str, int x, int y) {
		drawStringKage(g, str, x, y, 255, 255, 255);
	}

	public void drawStringHuti(Graphics g, string str, int x, int y) {
		drawStringHuti(g, str, x, y, 0, 0, 0, 255, 255, 255);
	}

	// 縁取り文字（縁の色、文字の色）
	public void drawStringHuti(Graphics g, string str, int x, int y, int hr, int hg, int hb, int r, int gg, int b) {
		drawHuti(g, str, x, y, hr, hg, hb, r, gg, b);
	}

	// 拡大描画（画像全体をw×hで）
	public void drawScaledImage(Graphics g, Image img, int x, int y, int w, int h) {
		g.drawScaledImage(img, x, y, w, h, 0, 0, img.getWidth(), img.getHeight());
	}

	// 拡大描画（画像の一部sx,sy,sw,shをw×hで）
	public void drawScaledImage(Graphics g, Image img, int x, int y, int w, int h, int sx, int sy, int sw, int sh) {
		g.drawScaledImage(img, x, y, w, h, sx, sy, sw, sh);
	}

	// 拡大描画（画像の一部を倍率で）
	public void drawScaledImage(Graphics g, Image img, int x, int y, float scaleX, float scaleY, int sx, int sy, int sw, int sh) {
		g.drawScaledImage(img, x, y, (int)(sw * scaleX), (int)(sh * scaleY), sx, sy, sw, sh);
	}

	// 中心指定の拡大描画
	public void drawScaledImageC(Graphics g, Image img, int x, int y, float scale) {
		g.drawScaledImageCenter(img, x, y, (int)(img.getWidth() * scale), (int)(img.getHeight() * scale));
	}

	public void drawScaledImageC(Graphics g, Image img, int x, int y, int w, int h) {
		g.drawScaledImageCenter(img, x, y, w, h);
	}

	// 数字画像（0～9を横に並べたもの）で数値を描画
	public void drawImageNum(Graphics g, Image img, int num, int x, int y) {
		string s = "" + num;
		// Each digit cell is a tenth of the image width. With a 100-wide image and num 42, w is
		// 10: '4' is cut from x 40 and drawn at x, and '2' is cut from x 20 and drawn at x + 10.
		int w = img.getWidth() / 10;
		for(int i = 0; i < s.Length; i++) {
			g.drawImage(img, x + w * i, y, w * (s[i] - '0'), 0, w, img.getHeight());
		}
	}

	// 桁数spaceで右詰め
	public void drawImageNumSpace(Graphics g, Image img, int num, int x, int y, int space) {
		// The start moves right by the number of missing digits. With space 5, num 42 and 10-wide
		// cells, drawing starts at x + 30.
		drawImageNum(g, img, num, x + img.getWidth() / 10 * (space - ("" + num).Length), y);
	}

	// 倍率つき
	public void drawImageNumScale(Graphics g, Image img, int num, int x, int y, float scale) {
		string s = "" + num;
		int w = img.getWidth() / 10;
		for(int i = 0; i < s.Length; i++) {
			// Sizes and positions are truncated to int after scaling, so 10-wide cells at scale
			// 1.5 draw digits 15 wide and 15 apart.
			g.drawScaledImage(img, x + (int)(w * scale * i), y, (int)(w * scale), (int)(img.getHeight() * scale), w * (s[i] - '0'), 0, w, img.getHeight());
		}
	}

	public void flipX(Graphics g) {
		g.setFlipMode(Graphics.FLIP_HORIZONTAL);
	}

	public void flipReset(Graphics g) {
		g.setFlipMode(Graphics.FLIP_NONE);
	}

	public void setAlpha(Image img, float a) {
		img.setAlpha(a);
	}

	public void resetAlpha(Image img) {
		img.setAlpha(1f);
	}

	// フェードイン（feedIn_runの間、画像のアルファ値を上げる）
	public void feedIn(Image img) {
		if(!feedIn_run) {
			return;
		}
		// Each call adds 51 times Etc.getFrameIncrement(), capped at 255. With an increment of 1,
		// a fade from 0 needs five calls.
		feed_a = System.Math.Min(feed_a + 51 * Etc.getFrameIncrement(), 255);
		img.setAlpha(feed_a);
		// The flag turns itself off at 255, so later calls do nothing until it is set again.
		feedIn_run = feed_a < 255;
	}

	// フェードアウト（feedOut_runの間、画像のアルファ値を下げる）
	public void feedOut(Image img) {
		if(!feedOut_run) {
			return;
		}
		feed_a = System.Math.Max(feed_a - 51 * Etc.getFrameIncrement(), 0);
		img.setAlpha(feed_a);
		feedOut_run = feed_a > 0;
	}
}
