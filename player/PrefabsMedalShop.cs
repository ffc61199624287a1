/*
 * Builds the medal shop prefab: a MyPurchaseUI with an info Text, one buy button per
 * medalShop_iphone_ids entry and a close button.
 */
using UnityEngine;
using UnityEngine.UI;

// Prefabs/MyPurchaseUI：メダル屋。商品ボタン MedalItem0..4 と閉じるボタン MedalClose（click:名前 で押せる）
public static partial class Prefabs {
	static partial void registerMedalShop() {
		Host.registerPrefab("Prefabs/MyPurchaseUI", () => {
			GameObject ob = new GameObject("MyPurchaseUI");
			MyPurchaseUI ui = ob.AddComponent<MyPurchaseUI>();
			ui.text_info = Scenes.child(ob, "MedalInfo").AddComponent<Text>();
			ui.text_items = new Text[My.GameData.medalShop_iphone_ids.Length];
			for(int i = 0; i < ui.text_items.Length; i++) {
				// Each lambda captures its own copy, since capturing i would hand every button the
				// final loop value.
				int n = i;
				ui.text_items[i] = Scenes.button(ob, "MedalItem" + i, () => ui.buttonBuy(n)).AddComponent<Text>();
			}
			Scenes.button(ob, "MedalClose", ui.buttonOutside);
			return ob;
		});
	}
}
