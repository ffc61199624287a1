/*
 * Pairs key ids with blink overlays by index, so blinkKeyID and blink must be kept in the same
 * order and length.
 */
using UnityEngine;

public class CrossPad : MonoBehaviour {
	public CrossPadBlink[] blink;
	public int[] blinkKeyID;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void blinkOnByEnter (int keyid) {
		// Blinks triggered by Enter appear only on phones.
		if (MyWork.isPhone () == false) return;
		blinkOn (keyid);
	}
	public void blinkOn (int keyid) {
		// The overlay whose id matches keyid is lit, and every entry with a different id is turned
		// off.
		for (int a = 0; a < blinkKeyID.Length; a++) {
			if (blinkKeyID [a] == keyid) {
				blink [a].blinkOn ();
			} else {
				blinkOff (blinkKeyID [a]);
			}
		}
	}
	public void blinkOff (int keyid) {
		for (int a = 0; a < blinkKeyID.Length; a++) {
			if (blinkKeyID [a] == keyid) {
				blink [a].blinkOff ();
				break;
			}
		}
	}
}
