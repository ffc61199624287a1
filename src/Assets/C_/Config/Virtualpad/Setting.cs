/*
 * Runs the settings button as a small state machine. From NONE it locks screen rotation and opens
 * the menu. Menu entries either move to the virtual pad or gamepad scenes, or open purchase, shop,
 * garage or customize prefabs under this object's parent. settingEnd returns to NONE and releases
 * the rotation lock only when the customize rotation lock is off, so the user's own lock survives
 * leaving the menu. The prefab-opening actions call tempQVGA3_Canvas.stop(true);
 * ConfigCustomize.buttonOutside calls stop(false).
 */
using UnityEngine;

namespace VirtualPadCtr {
	public class Setting : MonoBehaviour {
		public enum Scene {
			NONE,
			MENU,
			VIRTUALPAD,
			GAMEPAD
		}

		MyWork w;
		My.GameData gd;
		public GameObject menu;
		public VirtualPadPositioning virtualpad;
		public GamePadSetting gamepad;

		public GameObject obDebug;

		Scene scene;

		// Use this for initialization
		void Start () {
			w = new MyWork ();
			gd = GameObject.Find ("GameData").GetComponent<My.GameData> ();
		}

		// Update is called once per frame
		void Update () {
		}

		public void button () {
			My.GameData.seOK ();
			switch (scene) {
			case Scene.NONE:
				settingStart ();

				scene = Scene.MENU;
				menu.SetActive (true);
				break;
			case Scene.MENU:
				settingEnd ();

				menu.SetActive (false);
				break;
			case Scene.VIRTUALPAD:
				// buttonSetting is called both when entering this scene (in menuVirtualpad) and
				// when leaving it.
				virtualpad.buttonSetting ();
				settingEnd ();
				break;
			case Scene.GAMEPAD:
				gamepad.end ();
				settingEnd ();

				// Gamepad input is switched off while keys are being reassigned (in menuGamepad).
				// It is turned back on here after the new keys are saved.
				InputKey.onGamePad (true);
				gamepad.gameObject.SetActive (false);
				break;
			}
		}
		public void menuVirtualpad () {
			My.GameData.seOK ();

			menu.SetActive (false);
			virtualpad.buttonSetting ();
			scene = Scene.VIRTUALPAD;
		}
		public void menuGamepad () {
			My.GameData.seOK ();

			menu.SetActive (false);

			scene = Scene.GAMEPAD;

			InputKey.onGamePad (false);
			gamepad.gameObject.SetActive (true);
		}
		void settingStart () {
			MyWork.screenRotateLock (true);
		}
		void settingEnd () {
			if (!ConfigCustomize.isRotateLock (gd)) {
				MyWork.screenRotateLock (false);
			}
			scene = Scene.NONE;
		}

		public void menuMedal () {
			// Purchases are offered only on Android and iPhone. Other platforms get the cancel
			// sound and stay in the menu.
			if (Application.platform == RuntimePlatform.Android ||
			    Application.platform == RuntimePlatform.IPhonePlayer)
				;
			else {
				My.GameData.seCancel ();
				return;
			}
			My.GameData.seOK ();

			// Because settingEnd runs first, scene is NONE when the prefab opens. The next
			// settings button press therefore reopens the menu.
			settingEnd ();
			menu.SetActive (false);

			GameObject ob = w.loadInstantiateUI ("Prefabs/MyPurchaseUI", this.transform.parent);

			tempQVGA3_Canvas.stop (true);
		}

		public void menuShop () {
			My.GameData.seOK ();

			settingEnd ();
			menu.SetActive (false);

			GameObject glage_ob = (GameObject)Instantiate (w.loadR ("Prefabs/Garage"));
			glage_ob.transform.SetParent (this.transform.parent);
			glage_ob.transform.localScale = Vector3.one;
			RectTransform norma_rect = glage_ob.GetComponent<RectTransform> ();
			norma_rect.anchoredPosition3D = Vector3.zero;
			// Insets the panel 10 units from the left, right and bottom of its anchor area and 110
			// units from the top.
			norma_rect.offsetMax = new Vector2 (-10, -110);
			norma_rect.offsetMin = new Vector2 (10, 10);
			Garage norma = glage_ob.GetComponent<Garage> ();
			norma.init (Garage.Mode.SHOP);

			tempQVGA3_Canvas.stop (true);
		}
		public void menuGarage () {
			My.GameData.seOK ();

			settingEnd ();
			menu.SetActive (false);

			GameObject glage_ob = (GameObject)Instantiate (w.loadR ("Prefabs/Garage"));
			glage_ob.transform.SetParent (this.transform.parent);
			glage_ob.transform.localScale = Vector3.one;
			RectTransform norma_rect = glage_ob.GetComponent<RectTransform> ();
			norma_rect.anchoredPosition3D = Vector3.zero;
			norma_rect.offsetMax = new Vector2 (-10, -110);
			norma_rect.offsetMin = new Vector2 (10, 10);
			Garage norma = glage_ob.GetComponent<Garage> ();
			norma.init (Garage.Mode.GARAGE);

			tempQVGA3_Canvas.stop (true);
		}
		public void menuCustomize () {
			My.GameData.seOK ();

			settingEnd ();
			menu.SetActive (false);

			GameObject glage_ob = (GameObject)Instantiate (w.loadR ("Prefabs/Customize"));
			glage_ob.transform.SetParent (this.transform.parent);
			glage_ob.transform.localScale = Vector3.one;
			RectTransform norma_rect = glage_ob.GetComponent<RectTransform> ();
			norma_rect.anchoredPosition3D = Vector3.zero;
			glage_ob.SetActive (true);

			tempQVGA3_Canvas.stop (true);
		}
		public void menuDebug () {
			My.GameData.seOK ();
			// This only shows the debug object; scene and rotation lock are left unchanged.
			obDebug.SetActive (true);
		}
	}
}
