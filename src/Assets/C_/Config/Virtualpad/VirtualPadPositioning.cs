/*
 * Places the virtual pad parts from per-orientation data in the GameData save. Start reads the
 * orientation and applies it, and Update applies the other layout when the screen turns.
 * buttonSetting switches edit mode, showing the handles, then on leaving it copies the parts'
 * positions and scales back into the data and saves. parts, ctrs and each data array share
 * indexes.
 */
using UnityEngine;

// バーチャルパッドの部品の配置（縦画面・横画面それぞれの位置と大きさ。SaveDataに保存）
public class VirtualPadPositioning : MonoBehaviour {
	[System.Serializable]
	public class PartsData {
		public float x, y, scale = 1;
	}

	public RectTransform[] parts; // 0:十字キー 1:ボタン 2:ソフトキー左 3:ソフトキー右
	public VirtualPadCtr.Ctr[] ctrs; // 部品ごとの移動・拡大ハンドル（配置変更中だけ表示）
	My.GameData gd;
	bool setting;
	bool landscape;

	void Start () {
		gd = GameObject.Find ("GameData").GetComponent<My.GameData> ();
		landscape = Screen.width > Screen.height;
		apply ();
	}

	void Update () {
		// 画面が回ったらその向きの配置にする
		if (setting || landscape == Screen.width > Screen.height) return;
		landscape = !landscape;
		apply ();
	}

	PartsData[] getData () {
		return landscape ? gd.sd.landscape : gd.sd.portrait;
	}

	void apply () {
		PartsData[] data = getData ();
		for (int a = 0; a < parts.Length; a++) {
			parts [a].anchoredPosition = new Vector2 (data [a].x, data [a].y);
			parts [a].localScale = Vector3.one * data [a].scale;
		}
	}

	// 配置変更の開始と終了。終了時に今の位置と大きさを保存する
	public void buttonSetting () {
		setting = !setting;
		PartsData[] data = getData ();
		for (int a = 0; a < parts.Length; a++) {
			ctrs [a].gameObject.SetActive (setting);
			if (setting) {
				ctrs [a].init (parts [a].gameObject, true);
				// Each handle starts where its part is.
				ctrs [a].GetComponent<RectTransform> ().anchoredPosition = parts [a].anchoredPosition;
			} else {
				data [a].x = parts [a].anchoredPosition.x;
				data [a].y = parts [a].anchoredPosition.y;
				// Scale is read from x only, so the parts are taken to be scaled evenly.
				data [a].scale = parts [a].localScale.x;
			}
		}
		if (!setting) gd.save ();
	}

	// 初期配置（キャンバス中心からの位置。縦は幅640、横は高さ640の基準）
	public static PartsData[] getDefaultP () {
		// Pairs become parts in order: part 0 at (-170,-380), part 3 at (220,-130), each with
		// scale 1.
		return make (new float[] { -170, -380, 170, -380, -220, -130, 220, -130 });
	}
	public static PartsData[] getDefaultL () {
		return make (new float[] { -445, -120, 445, -120, -445, 200, 445, 200 });
	}
	static PartsData[] make (float[] xy) {
		PartsData[] data = new PartsData[xy.Length / 2];
		for (int a = 0; a < data.Length; a++) {
			data [a] = new PartsData ();
			data [a].x = xy [a * 2];
			data [a].y = xy [a * 2 + 1];
		}
		return data;
	}
}
