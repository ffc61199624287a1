/*
 * Holds the customize screen's three settings (rotation lock, show-clear point mode and text
 * speed), copying saved values from gd.sd into the controls on Start and writing each control
 * change both into gd.sd and to its live effect. setCustomizeAll is static, so saved values can be
 * applied without the screen open. For rotation lock it only arms a deferred lock, which
 * rotateLockWhenInit_loop finishes once the screen shape matches the saved orientation, so that
 * loop has to be called repeatedly. buttonOutside saves, resumes tempQVGA3_Canvas and destroys the
 * screen.
 */
using UnityEngine;

public class ConfigCustomize : MonoBehaviour {
	My.GameData gd;
	public UnityEngine.UI.Toggle toggle_rotatelock;
	public UnityEngine.UI.Toggle toggle_showclear;
	public UnityEngine.UI.Slider slider_textspeed;
	static DeviceOrientation rotateLockWhenInit_loop_ori = DeviceOrientation.Portrait;
	/// <summary>
	/// Seconds the screen must already match the target orientation before the lock is applied. It
	/// is counted down with Time.deltaTime only while the shape matches and is never reset, so a
	/// second arming locks as soon as the orientation matches.
	/// </summary>
	static float rotateLockWhenInit_loop_wait = 0.5f;
	static bool rotateLockWhenInit_loop_on;

	void Start () {
		gd = GameObject.Find ("GameData").GetComponent<My.GameData> ();
		init ();
	}
	void Update () {
	}
	public static void setCustomizeAll (My.GameData gd) {
		rotateLockWhenInit (gd.sd.customize_rotatelock, gd.sd.customize_rotatelock_orientation);
		showclear (gd.sd.customize_showclear);
		textspeed (gd.sd.customize_textspeed);
	}
	void init () {
		toggle_rotatelock.isOn = gd.sd.customize_rotatelock;
		toggle_showclear.isOn  = gd.sd.customize_showclear;
		slider_textspeed.value = gd.sd.customize_textspeed;
	}
	public void buttonOutside () {
		My.GameData.seOK ();
		gd.save ();
		tempQVGA3_Canvas.stop (false);
		Object.Destroy (this.gameObject);
	}
	public void toggleRotateLock (bool b) {
		gd.sd.customize_rotatelock = b;
		if (b) {
			DeviceOrientation ori = DeviceOrientation.Portrait;
			// The saved orientation comes from the current screen shape. A 1280x720 screen gives
			// LandscapeLeft; a square or taller screen gives Portrait.
			if (Screen.width > Screen.height) {
				ori = DeviceOrientation.LandscapeLeft;
			}
			gd.sd.customize_rotatelock_orientation = ori;
			rotateLock (true, ori);
		} else {
			rotateLock (false, DeviceOrientation.Portrait);
		}
	}
	public void toggleShow (bool b) {
		gd.sd.customize_showclear = b;
		showclear (b);
	}
	public void slider (UnityEngine.UI.Slider s) {
		gd.sd.customize_textspeed = (int)s.value;
		textspeed (gd.sd.customize_textspeed);
	}
	//================================================================================
	public static void rotateLock (bool b, DeviceOrientation ori) {
		MyWork.screenRotateLock (b);
	}
	public static bool isRotateLock (My.GameData gd) {
		return gd.sd.customize_rotatelock;
	}
	public static void rotateLockWhenInit (bool b, DeviceOrientation ori) {
		// This only arms the deferred lock. A false value leaves any pending state as it is.
		if (! b) return;
		rotateLockWhenInit_loop_on = true;
		rotateLockWhenInit_loop_ori = ori;
	}
	public static void rotateLockWhenInit_loop () {
		if (! rotateLockWhenInit_loop_on) return;
		// A Portrait target waits for a taller-than-wide screen. Every other orientation waits for
		// a wider-than-tall one.
		if (rotateLockWhenInit_loop_ori == DeviceOrientation.Portrait) {
			if (Screen.width < Screen.height) {
				rotateLockWhenInit_loop_wait -= Time.deltaTime;
				if (rotateLockWhenInit_loop_wait > 0) {
					return;
				}
				MyWork.screenRotateLock (true);
				rotateLockWhenInit_loop_on = false;
			}
		} else {
			if (Screen.width > Screen.height) {
				rotateLockWhenInit_loop_wait -= Time.deltaTime;
				if (rotateLockWhenInit_loop_wait > 0) {
					return;
				}
				MyWork.screenRotateLock (true);
				rotateLockWhenInit_loop_on = false;
			}
		}
	}
	public static void showclear (bool b) {
		PixelDraw.setPointMode (b);
	}
	public static void textspeed (int x) {
		Dangeon.setTextSpeed (x);
	}
}
