/*
 * Registers with Host.registerPrefab a builder for each of four prefab paths: the ranking window,
 * a loading text, an info window and a name entry window. Each builder makes a fresh GameObject
 * tree whose child names are the ones the game code looks up, and returns its root. The local
 * helpers add a named child carrying one component. The ranking builder fills the RankingWindow
 * fields and builds its two line lists, 30 top lines and 21 near lines, with the near list hidden.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// ネットランキングのプレハブ: Prefabs/Ranking (RankingWindow と上位30行・自分の前後21行の RankingWindowLine), Prefabs/nowloading,
// InfoWindow.makeOK の Prefabs/InfoWindow (Text, OK), SimpleRanking の名前入力 Prefabs/RankingName (InputField, OK, Cancel).
public static partial class Prefabs {
	static partial void registerRanking() {
		GameObject child(GameObject parent, string name) { return Scenes.child(parent, name); }
		T part<T>(GameObject parent, string name) where T : Component { return child(parent, name).AddComponent<T>(); }
		GameObject button(GameObject parent, string name, UnityAction click) {
			Button b = part<Button>(parent, name);
			// A null click leaves the button with no listener here; InfoWindow.makeOK, for one,
			// adds its OK listener to the made instance.
			if(click != null) b.onClick.AddListener(click);
			return b.gameObject;
		}
		Host.registerPrefab("Prefabs/Ranking", () => {
			GameObject ob = new GameObject("Ranking");
			RankingWindow r = ob.AddComponent<RankingWindow>();
			(r.ef_out = ob.AddComponent<GOEffectFadeOutNormalToThin>()).enabled = false;
			r.text_stageName = part<Text>(ob, "Text_stageName");
			r.text_rankingName = part<Text>(ob, "Text_rankingName");
			r.text_entryNum = part<Text>(ob, "Text_entryNum");
			r.text_name = part<Text>(ob, "Text_name");
			r.text_score = part<Text>(ob, "Text_score");
			r.text_rank = part<Text>(ob, "Text_rank");
			// Makes n buttons named Line1 to Ln; the crown image sits under back_rank, and the
			// level, time and replay texts sit under sub.
			RankingWindowLine[] lines(GameObject parent, int n) {
				RankingWindowLine[] a = new RankingWindowLine[n];
				for(int i = 0; i < n; i++) {
					GameObject l = button(parent, "Line" + (i + 1), null);
					part<UnityEngine.UI.Image>(l, "back");
					part<Text>(l, "Text_rank");
					part<UnityEngine.UI.Image>(child(l, "back_rank"), "okan");
					part<Text>(l, "Text_name");
					part<Text>(l, "Text_score");
					GameObject sub = child(l, "sub");
					part<Text>(sub, "Text_lv");
					part<Text>(sub, "Text_time");
					part<Text>(sub, "Text_replay");
					a[i] = l.AddComponent<RankingWindowLine>();
					// Four crown sprite slots, left empty here.
					a[i].sprites_okan = new Sprite[4];//王冠 1-3位と自分
					// A click on the line goes to its own RankingWindowLine.button.
					l.GetComponent<Button>().onClick.AddListener(a[i].button);
				}
				return a;
			}
			r.line_top = lines(r.ob_top = child(ob, "Top"), 30);
			r.line_my = lines(r.ob_near = child(ob, "Near"), 21);
			// Only the top list shows at first; Button_top and Button_near go to the window's
			// switch methods.
			r.ob_near.SetActive(false);
			button(ob, "Button_close", r.button_cancel);
			button(ob, "Button_top", r.button_top);
			button(ob, "Button_near", r.button_near);
			return ob;
		});
		Host.registerPrefab("Prefabs/nowloading", () => {
			GameObject ob = new GameObject("nowloading");
			part<Text>(ob, "Text").text = "Now Loading...";
			return ob;
		});
		Host.registerPrefab("Prefabs/InfoWindow", () => {
			GameObject ob = new GameObject("InfoWindow");
			part<Text>(ob, "Text");
			button(ob, "OK", null);
			return ob;
		});
		Host.registerPrefab("Prefabs/RankingName", () => {
			GameObject ob = new GameObject("RankingName");
			part<Text>(ob, "Text_title").text = "ランキングに表示する名前を入力してください";
			part<InputField>(ob, "InputField");
			button(ob, "OK", null);
			button(ob, "Cancel", null);
			return ob;
		});
	}
}
