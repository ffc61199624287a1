/*
 * Lets the player reassign gamepad buttons. Each item is loaded from gd.sd.gamepad_keys at the
 * same index. Clicking an item makes it the one waiting for input, and each frame the first
 * joystick key pressed is written to that item. end copies the items back by index, saves, and
 * hides the screen. Because items and gamepad_keys are paired by index, items must not be longer
 * than the saved key array.
 */
using UnityEngine;

namespace VirtualPadCtr {
	public class GamePadSetting : MonoBehaviour {
		My.GameData gd;

		public GamePadSettingItem[] items;
		GamePadSettingItem lastItem;

		// Use this for initialization
		void Start () {
			gd = GameObject.Find ("GameData").GetComponent<My.GameData> ();
			init ();
		}

		void Update () {
			setKey ();
		}

		void init () {
			// ゲームパッド設定項目の初期化、最初のキーをセット
			for (int a = 0; a < items.Length; a++) {
				GamePadSettingItem item = items [a];
				item.init (gd.sd.gamepad_keys [a]);
			}
		}

		public void itemClick (int x) {
			My.GameData.seOK ();
			if (lastItem != null) {
				// Only one item blinks at a time. The previous selection stops before the new one
				// starts.
				lastItem.efStop ();
			}
			lastItem = items [x];
			lastItem.click ();
		}

		void setKey () {
			// ↑で指定した項目を触ったときにキーの変更を待機する
			if (lastItem != null) {
				if (Input.anyKey == false)
					return; // まだ何も押されていない
			}

			KeyCode kc = checkKey ();
			if (kc == KeyCode.None)
				return; // なにかが押されていない

			if (lastItem != null) {
				lastItem.setName (kc);
			}
		}
		KeyCode checkKey () {
			// ゲームパッド入力をキーボードからのみ反応させることはできないので（パッド押すとキーボードからも入力がある様子）、
			// なにが入力されたのかをチェックし、ゲームパッドからの入力のみを受け付ける
			KeyCode[] all = (KeyCode[])System.Enum.GetValues (typeof(KeyCode));
			// Keys whose enum names lack "Joystick" are skipped, so keyboard and mouse codes never
			// match. When several are pressed, the first one in enum order wins.
			foreach (KeyCode kc in all) {
				if (kc.ToString ().IndexOf ("Joystick") < 0)
					continue;
				if (Input.GetKeyDown (kc)) {
					return kc;
				}
			}
			return KeyCode.None;
		}

		public void end () {
			for (int a = 0; a < items.Length; a++) {
				gd.sd.gamepad_keys [a] = items [a].getKey ();
			}
			gd.save ();

			if (lastItem != null) {
				lastItem.efStop ();
			}

			this.gameObject.SetActive (false);
		}


	}
}
