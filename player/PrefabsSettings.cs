/*
 * Builds the gear menu, pad layout handles, gamepad setting and screen rotation onto the "main"
 * canvas, builds the language chooser onto the "logo" canvas, and registers the Garage, Customize
 * and MyWindow prefabs. buildMainSettings finds VirtualPad, Text_soft1 and Text_soft2 by name, so
 * those must already exist on the canvas; buildMain calls it last. buildLanguageChange likewise
 * looks up Button_base. drag plays a pointer drag on a layout handle by moving Host.mousePosition
 * one step per frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VirtualPadCtr;

// 歯車メニュー（VirtualPadCtr.Setting とメニュー、パッド配置、ゲームパッド設定）と画面回転：シーン"main"のCanvasの上。
// 言語選択：シーン"logo"のCanvasの上。
// それが開くプレハブ Prefabs/Garage, Prefabs/Customize, Prefabs/My/MyWindow。ボタンは click:名前 で押せる。
public static partial class Scenes {
	static partial void buildMainSettings(Transform canvas) {
		GameObject c = canvas.gameObject;
		// The rotation component goes on the canvas object itself.
		c.AddComponent<ScreenRotation>();

		// パッドの部品：十字キー（押したキーが光る）とボタン、ソフトキー
		GameObject pad = canvas.Find("VirtualPad").gameObject;
		CrossPad cross = child(pad, "CrossPad").AddComponent<CrossPad>();
		// Five keys; blink i lights key i, so the two arrays keep the same order and length.
		cross.blinkKeyID = new int[] { Display.KEY_UP, Display.KEY_DOWN, Display.KEY_LEFT, Display.KEY_RIGHT, Display.KEY_SELECT };
		cross.blink = new CrossPadBlink[cross.blinkKeyID.Length];
		for(int i = 0; i < cross.blink.Length; i++) {
			GameObject b = child(cross.gameObject, "Blink" + i);
			// Each blink image starts fully transparent (alpha 0).
			b.AddComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
			cross.blink[i] = b.AddComponent<CrossPadBlink>();
		}
		VirtualPadPositioning vpp = child(c, "VirtualPadPositioning").AddComponent<VirtualPadPositioning>();
		// Part order is cross pad, buttons, left soft key, right soft key, the same indexes
		// VirtualPadPositioning uses for its saved PartsData.
		vpp.parts = new RectTransform[] { (RectTransform)cross.transform, (RectTransform)child(pad, "Buttons").transform,
			(RectTransform)pad.transform.Find("Text_soft1"), (RectTransform)pad.transform.Find("Text_soft2") };
		vpp.ctrs = new Ctr[vpp.parts.Length];
		for(int i = 0; i < vpp.ctrs.Length; i++) {
			GameObject h = child(vpp.gameObject, "PadCtr" + i);
			vpp.ctrs[i] = h.AddComponent<Ctr>();
			// One handle per part, hidden until VirtualPadPositioning.buttonSetting shows them.
			h.SetActive(false);
		}

		// 歯車ボタン（押すと歯車が回ってから止まる）とメニュー
		Setting setting = child(c, "Setting").AddComponent<Setting>();
		// One click runs setting.button first and then icon.rotateStart, in the order the
		// listeners were added.
		GameObject gear = button(setting.gameObject, "SettingButton", setting.button);
		Icon icon = gear.AddComponent<Icon>();
		// The gear turns about z only, and the rotation stays disabled until rotateStart.
		icon.rotate = gear.AddComponent<GOEffectRotate>();
		icon.rotate.y = false;
		icon.rotate.z = true;
		icon.rotate.enabled = false;
		gear.GetComponent<Button>().onClick.AddListener(icon.rotateStart);
		setting.menu = child(setting.gameObject, "SettingMenu");
		button(setting.menu, "MenuVirtualpad", setting.menuVirtualpad);
		button(setting.menu, "MenuGamepad", setting.menuGamepad);
		button(setting.menu, "MenuMedal", setting.menuMedal);
		button(setting.menu, "MenuShop", setting.menuShop);
		button(setting.menu, "MenuGarage", setting.menuGarage);
		button(setting.menu, "MenuCustomize", setting.menuCustomize);
		// The menu and the debug object both start hidden.
		setting.menu.SetActive(false);
		setting.virtualpad = vpp;
		setting.obDebug = child(setting.gameObject, "SettingDebug");
		setting.obDebug.SetActive(false);

		// ゲームパッドのボタン割り当て（項目を押すと次のジョイスティックのボタンを待つ）
		setting.gamepad = child(c, "GamePadSetting").AddComponent<GamePadSetting>();
		// One item per SaveData.GAMEPAD_NUM_MAX slot.
		setting.gamepad.items = new GamePadSettingItem[SaveData.GAMEPAD_NUM_MAX];
		for(int i = 0; i < setting.gamepad.items.Length; i++) {
			// n is a fresh copy per pass; a lambda capturing i would share the one loop variable
			// and every item would call itemClick with the final value, the array length.
			int n = i;
			GameObject ob = button(setting.gamepad.gameObject, "GamePadItem" + i, () => setting.gamepad.itemClick(n));
			GamePadSettingItem item = setting.gamepad.items[i] = ob.AddComponent<GamePadSettingItem>();
			ob.AddComponent<UnityEngine.UI.Image>();
			item.ef_blink = ob.AddComponent<UIImageEffectBlinkColor>();
			// The blink colour is RGBA 255,255,0,255, opaque yellow.
			item.ef_blink.rgba = new int[] { 255, 255, 0, 255 };
			item.text_buttonname = child(ob, "GamePadItemName" + i).AddComponent<Text>();
		}
		setting.gamepad.gameObject.SetActive(false);
	}

	// シーン"logo"の言語選択（引き継ぎボタンの文字も言語で切り替える）。窓は開いた状態で置く（Startが窓の中のボタンの文字を
	// 探すため）。言語を選んで閉じると Language.dat に保存、ボタンでまた開く。"main"より前に言語を読むので"logo"に置く
	public static void buildLanguageChange(GameObject canvas) {
		LanguageChange lc = child(canvas, "LanguageChange").AddComponent<LanguageChange>();
		// The Text sits on the LanguageButton object itself, which also carries the Button.
		lc.mainButton = button(lc.gameObject, "LanguageButton", lc.Open).AddComponent<Text>();
		lc.window = child(lc.gameObject, "LanguageWindow");
		lc.langs = new SystemLanguage[] { SystemLanguage.Japanese, SystemLanguage.Chinese, SystemLanguage.English };
		lc.buttons = new Button[lc.langs.Length];
		for(int i = 0; i < lc.langs.Length; i++) {
			// Children are named from the enum, such as LanguageJapanese, while their text
			// children are numbered LanguageName0 to LanguageName2; no click listener is added
			// here.
			GameObject ob = child(lc.window, "Language" + lc.langs[i]);
			lc.buttons[i] = ob.AddComponent<Button>();
			ob.AddComponent<UnityEngine.UI.Image>();
			child(ob, "LanguageName" + i).AddComponent<Text>();
		}
		button(lc.window, "LanguageClose", lc.End);
		// Button_base must already be under the canvas, which buildLogo makes before it calls
		// this.
		UITextJpOrEn move = child(canvas.transform.Find("Button_base").gameObject, "Text_base").AddComponent<UITextJpOrEn>();
		move.gameObject.AddComponent<Text>();
		move.japanese = "データ引き継ぎ";
		move.english = "Data transfer";
		move.chinese = "数据转移";
		lc.savedatamoveButton = move;
	}

	// パッド部品の移動ハンドルをドラッグする（Inspectorの EventTrigger: Drag→Ctr.drag, EndDrag→Ctr.dragUp）。arg は "名前=DX,DY"（画面の点）
	public static void drag(string arg) {
		// Splitting on both '=' and ',' gives name, DX and DY; "PadCtr0=100,-50" gives a step of
		// (10,-5).
		string[] a = arg.Split('=', ',');
		Ctr ctr = GameObject.Find(a[0]).GetComponent<Ctr>();
		Vector3 step = new Vector3(float.Parse(a[1]), float.Parse(a[2])) / 10;
		Host.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
		// Eleven passes, i from 0 to 10, put the pointer at the centre plus i steps, ending at
		// centre plus (100,-50); each pass calls drag and runs one frame, and dragUp follows the
		// last.
		for(int i = 0; i <= 10; i++, Host.mousePosition += step) {
			ctr.drag();
			Player.frames(1);
		}
		ctr.dragUp();
	}

	// Inspectorで onClick に繋いだボタン
	public static GameObject button(GameObject parent, string name, UnityAction action) {
		GameObject ob = child(parent, name);
		ob.AddComponent<Button>().onClick.AddListener(action);
		return ob;
	}
}

public static partial class Prefabs {
	static partial void registerSettings() {
		Host.registerPrefab("Prefabs/Garage", () => {
			GameObject ob = new GameObject("Garage");
			Garage garage = ob.AddComponent<Garage>();
			garage.text_title = Scenes.child(ob, "GarageTitle").AddComponent<Text>();
			// The close button calls buttonOutside on the same Garage.
			Scenes.button(ob, "GarageClose", garage.buttonOutside);
			return ob;
		});
		Host.registerPrefab("Prefabs/Customize", () => {
			GameObject ob = new GameObject("Customize");
			ConfigCustomize cc = ob.AddComponent<ConfigCustomize>();
			cc.toggle_rotatelock = Scenes.child(ob, "ToggleRotateLock").AddComponent<Toggle>();
			cc.toggle_rotatelock.onValueChanged.AddListener(cc.toggleRotateLock);
			cc.toggle_showclear = Scenes.child(ob, "ToggleShowClear").AddComponent<Toggle>();
			// Changing either toggle's value calls its handler.
			cc.toggle_showclear.onValueChanged.AddListener(cc.toggleShow);
			cc.slider_textspeed = Scenes.child(ob, "SliderTextSpeed").AddComponent<Slider>();
			// The slider's new value is ignored; the handler gets the slider itself and reads it.
			cc.slider_textspeed.onValueChanged.AddListener(v => cc.slider(cc.slider_textspeed));
			Scenes.button(ob, "CustomizeClose", cc.buttonOutside);
			// The Customize prefab is returned inactive.
			ob.SetActive(false);
			return ob;
		});
		Host.registerPrefab("Prefabs/My/MyWindow", () => {
			GameObject ob = new GameObject("MyWindow");
			MyWindowCtr mw = ob.AddComponent<MyWindowCtr>();
			mw.text_title = Scenes.child(ob, "MyWindowTitle").AddComponent<Text>();
			mw.text_coment = Scenes.child(ob, "MyWindowComent").AddComponent<Text>();
			Scenes.button(ob, "MyWindowOK", mw.buttonOK);
			return ob;
		});
	}
}
