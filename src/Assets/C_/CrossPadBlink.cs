/*
 * Fades the Image's alpha up to 0.2 while blinking is on and down to 0 while it is off, at 2 alpha
 * units per second. A full fade therefore takes 0.1 seconds. Only one of the two loops acts in a
 * given frame.
 */
using UnityEngine;

public class CrossPadBlink : MonoBehaviour {
	private UnityEngine.UI.Image img;
	private bool blinkon;
	private Color c;
	float speed = 2;
	float a_max = 0.2f;

	// Use this for initialization
	void Start () {
		img = this.gameObject.GetComponent<UnityEngine.UI.Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		blinkonLoop ();
		blinkoffLoop ();
	}

	public void blinkOn () {
		blinkon = true;
	}
	public void blinkOff () {
		blinkon = false;
	}

	void blinkonLoop () {
		if (blinkon == false) return;
		if (img.color.a < a_max) {
			c = img.color;
			// Only alpha changes; the image's RGB values stay as they were set.
			c.a += speed * Time.deltaTime;
			if (c.a > a_max) {
				c.a = a_max;
			}
			img.color = c;
		}
	}
	void blinkoffLoop () {
		if (blinkon == true) return;
		if (img.color.a > 0) {
			c = img.color;
			c.a -= speed * Time.deltaTime;
			if (c.a < 0) {
				c.a = 0;
			}
			img.color = c;
		}
	}
}
