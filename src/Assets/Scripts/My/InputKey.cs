/*
 * Polls Unity input on each loop call and turns gamepad and keyboard presses into key-down and
 * key-up events for commonCanvas.processEvent, using Display key codes. InputKey owns one GamePad
 * and one Keyboard translator. Static flags can switch off all polling or only the gamepad, and
 * they apply to every instance. The GamePad direction logic holds one direction at a time, sending
 * its down when pushed and its up when that axis returns to zero. Each loop also clears the UI
 * EventSystem selection every five seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputKey  {

	private My.GameData gd;
	private GamePad gamepad;
	private Keyboard keyboard;
	/// <summary>
	/// Static, so onGamePad switches gamepad polling for every InputKey at once; it defaults to on.
	/// </summary>
	private static bool gamepad_on = true;
	/// <summary>
	/// Static master switch set by allOff; while it is true, loop returns before any device is
	/// polled.
	/// </summary>
	private static bool all_off;
	private float focussupport_time;

	public InputKey() {
		// Requires a scene object named GameData carrying My.GameData; if none exists, Find
		// returns null and GetComponent throws NullReferenceException.
		gd = GameObject.Find("GameData").GetComponent<My.GameData>();
		gamepad = new GamePad(gd);
		keyboard = new Keyboard();
	}

	/// <summary>
	/// GetKeyDown and GetKeyUp are true only during the frame a key changes, so presses are caught
	/// only when loop runs every frame; gamepad events go out before keyboard events in the same
	/// frame.
	/// </summary>
	public void loop() {
		if(all_off)
			return;

		if(gamepad_on)
			gamepad.loop();
		
		keyboard.loop();

		focussupport();
	}
	
	public static void allOff(bool b) {
		all_off = b;
	}
	
	public static void onGamePad(bool b) {
		gamepad_on = b;
	}

	/// <summary>
	/// Adds each frame's deltaTime and, once 5 seconds have gathered, restarts the count and
	/// deselects whatever the EventSystem has selected; EventSystem.current must exist, or this
	/// throws NullReferenceException.
	/// </summary>
	private void focussupport() {
		focussupport_time += Time.deltaTime;
		if(focussupport_time < 5f)
			return;

		focussupport_time = 0f;
		if(EventSystem.current.currentSelectedGameObject != null)
			EventSystem.current.SetSelectedGameObject(null);
	}

	private class GamePad {
		
		private My.GameData gd;
		/// <summary>
		/// cross_down is true while one direction is held, and cross_dir holds its Display code, or
		/// -1 when none is held.
		/// </summary>
		private bool cross_down;
		private int cross_dir = -1;

		/// <summary>
		/// Index i of this table pairs with button_keycode[i]; with eight entries, button() reads
		/// eight key codes.
		/// </summary>
		private int[] buttonTable = new int[] {
			Display.KEY_SELECT, Display.KEY_1, Display.KEY_3, Display.KEY_7, Display.KEY_9,
			Display.KEY_SOFT1, Display.KEY_SOFT2, Display.KEY_ASTERISK
		};

		private KeyCode[] button_keycode = new KeyCode[] {
			KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3, KeyCode.JoystickButton4
		};

		public GamePad(My.GameData gd) {
			this.gd = gd;
			// The default array is replaced by the saved mapping, which therefore needs at least
			// eight entries, or button() throws IndexOutOfRangeException.
			button_keycode = gd.sd.gamepad_keys; 
		}

		public void loop() {
			cross();
			button();
		}

		/// <summary>
		/// A new direction is accepted only while none is held, checked in the order left, right,
		/// down, up, so a diagonal picks the horizontal side; Horizontal -0.4 with Vertical 0.9
		/// sends only a KEY_LEFT down.
		/// </summary>
		private void cross() {
			if(!cross_down && Input.GetAxis("Horizontal") < 0f) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_LEFT);
				cross_down = true;
				cross_dir = Display.KEY_LEFT;
			} else 
			if(!cross_down && Input.GetAxis("Horizontal") > 0f) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_RIGHT);
				cross_down = true;
				cross_dir = Display.KEY_RIGHT;
			} else 
			if(!cross_down && Input.GetAxis("Vertical") < 0f) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_DOWN);
				cross_down = true;
				cross_dir = Display.KEY_DOWN;
			} else 
			if(!cross_down && Input.GetAxis("Vertical") > 0f) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_UP);
				cross_down = true;
				cross_dir = Display.KEY_UP;
			} else 
			if(cross_down) {
				if(Input.GetAxis("Horizontal") == 0f) {
					if(cross_dir == Display.KEY_LEFT) {
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_LEFT);
						cross_dir = -1;
						cross_down = false;
					} else 
					if(cross_dir == Display.KEY_RIGHT) {
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_RIGHT);
						cross_dir = -1;
						cross_down = false;
					}
				}
				if(Input.GetAxis("Vertical") == 0f) {
					if(cross_dir == Display.KEY_UP) {
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_UP);
						cross_dir = -1;
						cross_down = false;
					} else 
					if(cross_dir == Display.KEY_DOWN) {
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_DOWN);
						cross_dir = -1;
						cross_down = false;
					}
				}
			}
		}

		/// <summary>
		/// For each pair, a press in this frame sends a down and otherwise a release sends an up;
		/// for example button_keycode[5] maps to KEY_SOFT1.
		/// </summary>
		private void button() {
			for(int i=0; i<buttonTable.Length; i++) {
				if(Input.GetKeyDown(button_keycode[i])) {
					commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, buttonTable[i]);
				} else
				if(Input.GetKeyUp(button_keycode[i])) {
					commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, buttonTable[i]);
				}
			}
		}
	}

	/// <summary>
	/// Turns arrow keys and fixed keys into the same Display codes the gamepad uses, with no
	/// held-direction state.
	/// </summary>
	private class Keyboard {

		/// <summary>
		/// Only these five codes are sent by the keyboard.
		/// </summary>
		private int[] buttonTable = new int[] {
			Display.KEY_SELECT, Display.KEY_1, Display.KEY_3, Display.KEY_7, Display.KEY_9
		};
		
		private KeyCode[] button_keycode = new KeyCode[] {
			KeyCode.Space, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3
		};

		public Keyboard() {}
		
		public void loop() {
			cross();
			button();
		}
		
		/// <summary>
		/// The else-if chain sends at most one arrow event per frame; if DownArrow goes down while
		/// UpArrow is released in the same frame, only the KEY_DOWN down event is sent.
		/// </summary>
		private void cross() {
			if(Input.GetKeyDown(KeyCode.DownArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_DOWN);
			} else 
			if(Input.GetKeyDown(KeyCode.UpArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_UP);
			} else 
			if(Input.GetKeyDown(KeyCode.LeftArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_LEFT);
			} else 
			if(Input.GetKeyDown(KeyCode.RightArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, Display.KEY_RIGHT);
			} else 
			if(Input.GetKeyUp(KeyCode.DownArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_DOWN);
			} else 
			if(Input.GetKeyUp(KeyCode.UpArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_UP);
			} else 
			if(Input.GetKeyUp(KeyCode.LeftArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_LEFT);
			} else 
			if(Input.GetKeyUp(KeyCode.RightArrow)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, Display.KEY_RIGHT);
			}
		}
		
		/// <summary>
		/// Space, Z, Return and keypad Enter send KEY_SELECT; X, 1 and keypad 1 send KEY_1; the 3,
		/// 7 and 9 keys on the top row or keypad send KEY_3, KEY_7 and KEY_9. As with the arrows,
		/// at most one event goes out per frame.
		/// </summary>
		private void button() {
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Z) || 
			   Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
				   commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, buttonTable[0]);
			} else 
			   if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Z) || 
			      Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter)) {
				   commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, buttonTable[0]);
			} else 
			if(Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, buttonTable[1]);
			} else 
			if(Input.GetKeyUp(KeyCode.X) || Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, buttonTable[1]);
			} else 
			if(Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, buttonTable[2]);
			} else
			if(Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, buttonTable[2]);
			} else
			if(Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, buttonTable[3]);
			} else
			if(Input.GetKeyUp(KeyCode.Alpha7) || Input.GetKeyUp(KeyCode.Keypad7)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, buttonTable[3]);
			} else
			if(Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, buttonTable[4]);
			} else
			if(Input.GetKeyUp(KeyCode.Alpha9) || Input.GetKeyUp(KeyCode.Keypad9)) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, buttonTable[4]);
			}
		}

	}
}
