using System.Reflection;
using UnityEngine;

// 再起動の代わり：エンジンの代役と、ゲームが静的に持つ状態（一時停止、キー止め、言語、ホームのお知らせ）を起動したときに戻す
public static class Game {
	public static void reset() {
		Host.reset();
		PixelDraw.tex = null;
		tempQVGA3_Canvas.stop(false);
		InputKey.allOff(false);
		EvteDor.Home.setHomeKeyOff(false);
		new LanguageData().SetLanguage(Application.systemLanguage);
		// info_v is private and static, so it is replaced by reflection with an empty Vector.
		typeof(EvteDor.Home).GetField("info_v", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Vector());
	}

	// プレイヤーと同じキーの台本を送る。ゲームの中身はシーン"main"の画面に付いた起動クラスから見る
	public static BindingFlags F = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
	public static void keys(string script) { foreach(string t in script.Split(' ')) Player.feed(t); }
	public static object get(object o, string name) { return o.GetType().GetField(name, F).GetValue(o); }
	public static tempQVGA3_Canvas canvas() { return (tempQVGA3_Canvas)get(GameObject.Find("Screen").GetComponent<MainCtr>(), "canvas"); }
	public static GameData gd() { return canvas().gd; }
}
