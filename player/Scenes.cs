using UnityEngine;
using UnityEngine.UI;

// The Unity scenes "main" and "logo", built as the GameObjects they held: the objects the code finds by name or is handed
// in the inspector, nothing more. SceneManager.LoadScene reaches build() through Host.onLoadScene.
public static partial class Scenes {
	static partial void buildLogo();
	static partial void buildMainSettings(Transform canvas);

	public static void build(string name) {
		if(name == "main") buildMain();
		else if(name == "logo") buildLogo();
	}

	// シーン"main": GameData, EventSystem, 画面のCanvas (いちばん奥の壁紙、240x240の画面Imageと起動クラス、ソフトキーの付いたバーチャルパッド), BannerCanvas
	public static void buildMain() {
		new GameObject("GameData").AddComponent<My.GameData>();
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		GameObject canvas = canvasObject("Canvas");
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(640, 850);
		GameObject wallpaper = child(canvas, "ScreenImage");
		wallpaper.AddComponent<ScreenImage>().img = wallpaper.AddComponent<UnityEngine.UI.Image>();
		VirtualPad pad = child(canvas, "VirtualPad").AddComponent<VirtualPad>();
		pad.text_soft = new Text[4];
		for(int i = 0; i < 4; i++) pad.text_soft[i] = child(pad.gameObject, "Text_soft" + (i + 1)).AddComponent<Text>();
		GameObject screen = child(canvas, "Screen");
		screen.AddComponent<UnityEngine.UI.Image>();
		screen.AddComponent<MainCtr>();
		canvasObject("BannerCanvas");
		buildMainSettings(canvas.transform);
	}

	public static GameObject canvasObject(string name) {
		GameObject ob = new GameObject(name);
		ob.AddComponent<Canvas>();
		return ob;
	}

	public static GameObject child(GameObject parent, string name) {
		GameObject ob = new GameObject(name);
		ob.transform.SetParent(parent.transform, false);
		return ob;
	}
}
