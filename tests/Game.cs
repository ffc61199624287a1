using System.Reflection;
using UnityEngine;

// 再起動の代わり：エンジンの代役と、ゲームが静的に持つ状態（一時停止、キー止め、言語、ホームのお知らせ）を起動したときに戻す
public static class Game {
	public static void reset() {
		Host.reset();
		tempQVGA3_Canvas.stop(false);
		InputKey.allOff(false);
		EvteDor.Home.setHomeKeyOff(false);
		new LanguageData().SetLanguage(Application.systemLanguage);
		typeof(EvteDor.Home).GetField("info_v", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Vector());
	}
}
