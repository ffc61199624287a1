/*
 * One row of the gamepad settings. It keeps a KeyCode, shows it as a numbered button label, and
 * blinks while it is the selected row.
 */
using UnityEngine;

namespace VirtualPadCtr {
	public class GamePadSettingItem : MonoBehaviour {
		public UIImageEffectBlinkColor ef_blink;
		public UnityEngine.UI.Text text_buttonname;
		KeyCode keycode;

		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {
		}

		public void init (KeyCode key) {
			efStop ();
			setName (key);
		}
		public void click () {
			ef_blink.enabled = true;
			ef_blink.play ();
		}
		public void efStop () {
			ef_blink.stop ();
			ef_blink.enabled = false;
		}
		public void setName (KeyCode key) {
			keycode = key;
			string key_name = key.ToString ();
			int num = 0;
			try {
				// The button number is read from the end of the key name. The one-digit parse runs
				// first, and the two-digit parse overwrites it when that also succeeds. So
				// "JoystickButton12" shows Button12, "JoystickButton3" shows Button3, and a name
				// ending without a digit shows Button0.
				num = int.Parse (key_name.Substring (key_name.Length - 1, 1));
				num = int.Parse (key_name.Substring (key_name.Length - 2, 2));
			} catch (System.Exception e) {

			}
			text_buttonname.text = "Button" + num;
		}
		public KeyCode getKey () {
			return keycode;
		}
	

	}
}
