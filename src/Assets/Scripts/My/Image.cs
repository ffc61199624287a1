/*
 * Wraps a PixelDraw.ImageSet with an alpha value that Graphics applies before drawing it;
 * getGraphics returns a buffer-mode Graphics that draws into this image's own pixels.
 */
using UnityEngine;


public class Image  {

	public PixelDraw.ImageSet imgset;
	public float alpha = 1.0f;

	public Image(PixelDraw.ImageSet img) {
		imgset = img;
	}
	
	public static Image createImage(int w, int h) {
		PixelDraw.ImageSet img = new PixelDraw.ImageSet(string.Empty, new Texture2D(w, h));
		return new Image(img);
	}

	public Graphics getGraphics() {
		return new Graphics(imgset);
	}
		
	public int getWidth() {
		return imgset.width;
	}

	public int getHeight() {
		return imgset.height;
	}
	
	public void dispose() {
		PixelDraw.imgDispose(imgset.name);
	}

	/// <summary>
	/// Maps 0 to 255 onto 0 to 1; for example 128 gives about 0.502.
	/// </summary>
	public void setAlpha(int a) {
		alpha = a/255f;
		if(a == 255)
			alpha = 1f;
	}
	public void setAlpha(float a) {
		alpha = a;
	}
	public void setTransparentColor(int[] rgb) {}
	public void setTransparentEnabled(bool b) {}

}
