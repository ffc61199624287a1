/*
 * Start registers each id in medalShop_iphone_ids as a consumable and initializes purchasing with
 * this window as listener. OnInitialized labels button i with product i's medal count, and
 * buttonBuy buys by that same index. ProcessPurchase takes the count from the id, credits and
 * saves it, and reports.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

//メダル屋（Prefabs/MyPurchaseUI）。ストアからメダルを買う。閉じると自分を消す
public class MyPurchaseUI : MonoBehaviour, IStoreListener {
	public Text text_info;
	public Text[] text_items;//商品ごとのボタンの文字
	GameData gd;
	IStoreController controller;

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance();
		foreach(string id in My.GameData.medalShop_iphone_ids){
			builder.AddProduct(id, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void setGameData(GameData gd){
		this.gd = gd;
	}

	//商品IDの末尾がメダルの枚数（zubababa_10なら10枚）
	static int getMedalNum(string id){
		// The number after the last underscore: "pack_10" gives 10.
		return int.Parse(id.Substring(id.LastIndexOf('_') + 1));
	}

	public void OnInitialized(IStoreController controller){
		this.controller = controller;
		for(int i = 0; i < text_items.Length; i++){
			text_items[i].text = Localize.GetLocalize("メダル") + getMedalNum(controller.products[i].id) + Localize.GetLocalize("枚");
		}
	}

	//商品ボタン
	public void buttonBuy(int x){
		My.GameData.seOK();
		controller.InitiatePurchase(controller.products[x].id);
	}

	//購入完了
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e){
		int num = getMedalNum(e.purchasedProduct.id);
		MyMedal m = new MyMedal();
		// The purchase counter and the medals are both written by the one save.
		m.addPurchaseNum();
		m.add(num);
		m.save();
		if(gd != null){
			// The GameData copy is refreshed only when setGameData was called.
			gd.medal = m.getNum();
		}
		text_info.text = Localize.GetLocalize("メダルを") + num + Localize.GetLocalize("枚購入しました");
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason){
		text_info.text = Localize.GetLocalize("購入できませんでした");
	}

	//閉じる
	public void buttonOutside(){
		My.GameData.seOK();
		tempQVGA3_Canvas.stop(false);
		Destroy(this.gameObject);
	}
}
