/*
 * Drives the gear menu and the language picker as a player would. Each test restarts the game on a
 * temporary data folder, builds a scene, and feeds it clicks, key presses, drags and screen turns.
 * It then checks the resulting objects, texts and saved state. Persistence tests reuse one folder
 * across two starts, so the second start reads what the first one saved.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 歯車メニューと言語選択：プレイヤーが作るシーンのボタンを押して確かめる
public class SettingsTests {
	/// <summary>
	/// Each call makes a new empty directory, so a test that must see its own saved data has to
	/// keep this path and pass it to start again.
	/// </summary>
	public static string folder() { return Directory.CreateTempSubdirectory().FullName; }
	/// <summary>
	/// Resets the static game state before pointing Host at the folder and platform, then runs two
	/// frames before the caller looks anything up.
	/// </summary>
	public static void start(string data, string scene = "main", RuntimePlatform platform = RuntimePlatform.WindowsPlayer) {
		Game.reset();
		Host.dataFolder = data;
		Host.platform = platform;
		Player.start(scene);
		Player.frames(2);
	}
	public static void click(string name) { Player.feed("click:" + name); }
	public static T find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	static RectTransform part(int i) { return find<VirtualPadPositioning>("VirtualPadPositioning").parts[i]; }

	// J31: 歯車メニューからショップ・ガレージを開くとゲームが止まり（ソフトキー1で終了しない）、閉じると動き出す
	[Fact]
	public void gearMenuPausesTheGameUntilClosed() {
		start(folder());
		click("SettingButton");
		Assert.NotNull(GameObject.Find("SettingMenu"));
		click("MenuShop");
		Assert.Null(GameObject.Find("SettingMenu"));
		Assert.Equal("ショップ", find<Text>("GarageTitle").text);
		Player.press("soft1", 3);
		Assert.False(Host.quit);
		click("GarageClose");
		Assert.Null(GameObject.Find("GarageTitle"));
		click("SettingButton");
		click("MenuGarage");
		Assert.Equal("ガレージ", find<Text>("GarageTitle").text);
		click("GarageClose");
		// The same soft1 press that was ignored while the shop was open now sets Host.quit, which
		// shows that the pause has ended.
		Player.press("soft1", 3);
		Assert.True(Host.quit);
		Assert.Empty(Host.errors);
	}

	// K4: パッドの部品を動かして閉じると保存され、次の起動でもそこにある。横画面は横の配置を使う
	[Fact]
	public void movedPadPartStaysAfterRestart() {
		string d = folder();
		start(d);
		Assert.Equal(new Vector2(-170, -380), part(0).anchoredPosition);
		click("SettingButton");
		click("MenuVirtualpad");
		Assert.NotNull(GameObject.Find("PadCtr0"));
		Scenes.drag("PadCtr0=40,30");
		click("SettingButton");
		Assert.Null(GameObject.Find("PadCtr0"));
		Vector2 moved = part(0).anchoredPosition;
		// The drag offset is scaled by 640 / Screen.width before it is added: on a 1280-pixel
		// screen, the 40,30 drag moves the part by 20,15, to -150,-365.
		Assert.Equal(-170 + 40 * 640f / Screen.width, moved.x, 2);
		Assert.Equal(-380 + 30 * 640f / Screen.width, moved.y, 2);
		start(d);
		Assert.Equal(moved, part(0).anchoredPosition);
		// The turn switches to the landscape layout, and the finally turns the screen back even if
		// the assert fails, so the later checks see the portrait layout.
		Player.feed("turn");
		try {
			Player.frames(1);
			Assert.Equal(new Vector2(-445, -120), part(0).anchoredPosition);
		} finally { Player.feed("turn"); }
		Player.frames(1);
		Assert.Equal(moved, part(0).anchoredPosition);
		Assert.Empty(Host.errors);
	}

	// K4: ゲームパッドの項目を押すと次のジョイスティックのボタンを待ち（キーボードは無視）、閉じると InputKey がそれを使う
	[Fact]
	public void remappedGamepadButtonIsUsed() {
		start(folder());
		click("SettingButton");
		click("MenuGamepad");
		click("GamePadItem5");
		// While the panel waits, a keyboard key leaves the label at Button5; only a joystick
		// button changes it.
		Player.press("X", 3);
		Assert.Equal("Button5", find<Text>("GamePadItemName5").text);
		Player.press("JoystickButton3", 3);
		Assert.Equal("Button3", find<Text>("GamePadItemName5").text);
		click("SettingButton");
		Assert.Null(GameObject.Find("GamePadSetting"));
		Player.press("Joystick1Button5", 3);
		Assert.False(Host.quit);
		Player.press("JoystickButton3", 3);
		Assert.True(Host.quit);
		Assert.Empty(Host.errors);
	}

	// K5: カスタマイズで回転固定・ドット表示・文字速度を変えると効き、保存されて次の起動でも効く
	[Fact]
	public void customizeAppliesAndIsSaved() {
		string d = folder();
		start(d);
		click("SettingButton");
		click("MenuCustomize");
		// Setting isOn directly fires the toggle's change handler, so orientation and filter mode
		// change at once without closing the panel.
		find<Toggle>("ToggleRotateLock").isOn = true;
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		find<Toggle>("ToggleShowClear").isOn = true;
		Assert.Equal(FilterMode.Point, PixelDraw.tex.filterMode);
		find<Slider>("SliderTextSpeed").value = 4;
		click("CustomizeClose");
		Assert.Null(GameObject.Find("Customize"));
		start(d);
		Assert.Equal(FilterMode.Point, PixelDraw.tex.filterMode);
		click("SettingButton");
		click("MenuCustomize");
		Player.frames(1);
		Assert.True(find<Toggle>("ToggleRotateLock").isOn);
		Assert.Equal(4, find<Slider>("SliderTextSpeed").value);
		find<Toggle>("ToggleRotateLock").isOn = false;
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		find<Toggle>("ToggleShowClear").isOn = false;
		find<Slider>("SliderTextSpeed").value = 2;
		click("CustomizeClose");
		Assert.Empty(Host.errors);
	}

	// K2: "logo"で中国語を選んで閉じると Language.dat に残り、次の起動で _cn のデータと訳が使われる
	[Fact]
	public void chineseChosenIsUsedAfterRestart() {
		string d = folder();
		try {
			start(d, "logo");
			click("LanguageChinese");
			click("LanguageClose");
			// Closing the picker writes Language.dat into the data folder, and the second start on
			// that folder reads it.
			Assert.True(File.Exists(Path.Combine(d, "Language.dat")));
			start(d, "logo");
			Assert.Equal("Chinese", find<Text>("LanguageButton").text);
			Assert.Equal("_cn", LanguageData.GetTale());
			Assert.Equal("(每天一次:0点重置)", Localize.GetLocalize("(一日一回:0時ﾘｾｯﾄ)"));
			click("Button_start");
			Player.frames(2);
			Assert.Equal("结束", find<Text>("Text_soft1").text);
		} finally { new LanguageData().SetLanguage(SystemLanguage.Japanese); }
		Assert.Empty(Host.errors);
	}

	// K5: スマホでは画面が回るとキャンバスの基準解像度が縦横入れ替わる。パソコンでは何もしない
	[Fact]
	public void canvasFollowsScreenRotationOnPhone() {
		// On Android a screen turn swaps the CanvasScaler reference resolution between 640x850 and
		// 850x640; twelve frames run after each turn before it is read.
		start(folder(), "main", RuntimePlatform.Android);
		CanvasScaler cs = find<CanvasScaler>("Canvas");
		Assert.Equal(new Vector2(640, 850), cs.referenceResolution);
		Player.feed("turn");
		try {
			Player.frames(12);
			Assert.Equal(new Vector2(850, 640), cs.referenceResolution);
		} finally { Player.feed("turn"); }
		Player.frames(12);
		Assert.Equal(new Vector2(640, 850), cs.referenceResolution);
		start(folder());
		Player.feed("turn");
		try { Player.frames(12); } finally { Player.feed("turn"); }
		Assert.Equal(new Vector2(640, 850), find<CanvasScaler>("Canvas").referenceResolution);
		Assert.Empty(Host.errors);
	}

	// パソコンではメダル屋のメニューはキャンセル音だけで何も開かない
	[Fact]
	public void medalMenuOnDesktopOnlyPlaysCancel() {
		start(folder());
		click("SettingButton");
		// Clearing the list first makes its last entry the sound of the MenuMedal click alone.
		Host.played.Clear();
		click("MenuMedal");
		Assert.Equal("cancel", Host.played[^1]);
		Assert.Null(GameObject.Find("MyPurchaseUI"));
		Assert.NotNull(GameObject.Find("SettingMenu"));
		Assert.Empty(Host.errors);
	}
}
