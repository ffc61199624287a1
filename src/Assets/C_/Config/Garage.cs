/*
 * Shop or garage window: init sets the localized title from the mode, and the close button plays
 * the OK sound, calls tempQVGA3_Canvas.stop(false) and destroys the window.
 */
using UnityEngine;

//ショップ・ガレージ画面（Prefabs/Garage）。歯車メニューからモードを指定して開く
public class Garage : MonoBehaviour {
	public enum Mode {
		SHOP,
		GARAGE
	}

	//手に入れるもの一つ（暗号屋・順位報酬）。ITEMならitemID、GOLDならitem_paraゴールド
	public class ItemData {
		public enum ItemType {
			ITEM,
			GOLD
		}
		public ItemType type;
		public int itemID;
		public int item_para;
		public int data_index;
	}

	public UnityEngine.UI.Text text_title;

	public void init (Mode mode) {
		text_title.text = Localize.GetLocalize (mode == Mode.SHOP ? "ショップ" : "ガレージ");
	}
	public void buttonOutside () {
		My.GameData.seOK ();
		tempQVGA3_Canvas.stop (false);
		Object.Destroy (this.gameObject);
	}
}
