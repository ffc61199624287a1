/*
 * Provides drawing calls that forward to one PixelDraw, ImageFont and MyWork held in static fields
 * and shared by every instance; the first parameterless constructor creates them. An instance
 * built from an ImageSet works in buffer mode, where each draw call points PixelDraw at that
 * image's pixel array before drawing and releases it afterwards. Normal-mode instances draw
 * straight through. The current colour is set both in the shared ImageFont, for text, and in a
 * field used by fillRect.
 */
using UnityEngine;

public class Graphics  {

	public static int FLIP_NONE = 0;
	public static int FLIP_VERTICAL = 2;
	public static int FLIP_HORIZONTAL = 1;
	private static MyWork w;

	private PixelDraw.ImageSet buf_img;
	public static PixelDraw pd;
	public static ImageFont ifont;
	
	private Color[] buf_c;
	private int buf_w;
	private int buf_h;
	private Mode mode = Mode.NORMAL;
	
	public enum Mode {NORMAL, BUFFER}

	private PixelDraw.FlipMode flipMode;
	
	private Color color = Color.black;

	public Graphics() {
		if(pd == null) {
			pd = new PixelDraw();
			ifont = new ImageFont();
			w = new MyWork();
		}
	}

	/// <summary>
	/// Uses the shared pd without creating it, so a parameterless Graphics must have been built
	/// first; the image's pixels are cleared to transparent black at once.
	/// </summary>
	public Graphics(PixelDraw.ImageSet buf_img) {
		this.buf_img = buf_img;
		buf_c = buf_img.colors;
		bufPixelClear();
		buf_w = buf_img.width;
		buf_h = buf_img.height;
		mode = Mode.BUFFER;
	}

	/// <summary>
	/// Each draw method calls this before and bufmodeEnd after its PixelDraw or ImageFont call; in
	/// normal mode both return immediately.
	/// </summary>
	private void bufmodeStart() {
		if(mode == Mode.NORMAL)
			return;
		pd.onBufferDraw(buf_c, buf_w, buf_h);
	}
	
	private void bufmodeEnd() {
		if(mode == Mode.NORMAL)
			return;
		pd.offBufferDraw();
	}
	
	public void bufPixelClear() {
		Color cl = new Color(0f, 0f, 0f, 0f);
		for(int i = 0; i < buf_c.Length; i++) {
			buf_c[i] = cl;
		}
	}
	
	public void drawString(string str, int x, int y) {
		bufmodeStart();
		ifont.drawString(str, x, y);
		bufmodeEnd();
	}
	
	public void setColor(int r, int g, int b) {
		ifont.setColor(r, g, b);
		// The font colour is shared by every instance, so a colour set here also changes text
		// colour for other Graphics objects.
		color = w.newColor(r, g, b, 255);
	}
	public void setColor(int r, int g, int b, int a) {
		ifont.setColor(r, g, b, a);
		color = w.newColor(r, g, b, a);
	}
	/// <summary>
	/// An array of three or fewer entries gets alpha 255; rgba[2] is still read, so an array
	/// shorter than three throws IndexOutOfRangeException.
	/// </summary>
	public void setColor(int[] rgba) {
		if(rgba.Length <= 3) {
			ifont.setColor(rgba[0], rgba[1], rgba[2], 255);
			color = w.newColor(rgba[0], rgba[1], rgba[2], 255);
		} else {
			ifont.setColor(rgba[0], rgba[1], rgba[2], rgba[3]);
			color = w.newColor(rgba[0], rgba[1], rgba[2], rgba[3]/255f);
		}
	}
	public void setColor(Color c) {
		ifont.setColor(c);
		color = c;
	}

	public void drawImage(Image img, int x, int y) {
		bufmodeStart();
		pd.setAlpha(img.alpha);
		pd.drawImg(img.imgset, x, y);
		bufmodeEnd();
	}
	
	public void drawImage(Image img, int x, int y, int xx, int yy, int w, int h) {
		bufmodeStart();
		pd.setAlpha(img.alpha);
		pd.drawImg(img.imgset, x, y, xx, yy, w, h);
		bufmodeEnd();
	}

	public void fillRect(int x, int y, int w, int h) {
		bufmodeStart();
		pd.fillRect(color, x, y, w, h);
		bufmodeEnd();
	}

	public void drawScaledImage(Image img, int x, int y, int w, int h, int x2, int y2, int w2, int h2) {
		bufmodeStart();
		pd.setAlpha(img.alpha);
		pd.drawImgScale(img.imgset, x, y, w, h, x2, y2, w2, h2);
		bufmodeEnd();
	}

	/// <summary>
	/// Centres a w by h destination on (x, y) with integer halving and uses the whole image as the
	/// source; x 120 and w 40 put the left edge at 100.
	/// </summary>
	public void drawScaledImageCenter(Image img, int x, int y, int w, int h) {
		drawScaledImage(img, x - w/2, y - h/2, w, h, 0, 0, img.getWidth(), img.getHeight());
	}

	public void drawScaledImageCenter(Image img, int x, int y, int w, int h, int x2, int y2, int w2, int h2) {
		drawScaledImage(img, x - w/2, y - h/2, w, h, x2, y2, w2, h2);
	}

	/// <summary>
	/// Returns an array in the layout setColor(int[]) reads, with alpha 255.
	/// </summary>
	public static int[] getColorOfRGB(int r, int g, int b) {
		return new int[] {r, g, b, 255};
	}
	
	public static int[] getColorOfRGB(int r, int g, int b, int a) {
		return new int[] {r, g, b, a};
	}
	
	/// <summary>
	/// The int is cast to PixelDraw.FlipMode and set on the shared pd, so the flip applies to later
	/// draws from every Graphics until it is changed.
	/// </summary>
	public void setFlipMode(int mode) {
		flipMode = (PixelDraw.FlipMode)mode;
		pd.setFlipMode(flipMode);
	}
	

}
