/*
 * Awake hands the screen Image to PixelDraw before any Start runs; Start creates input and canvas,
 * then each Update reads keys before advancing.
 */
using UnityEngine;

// シーン"main"の起動クラス。画面Imageに付けておく
public class MainCtr : MonoBehaviour {

	private InputKey inputKey;
	private tempQVGA3_Canvas canvas;

	void Awake () {
		PixelDraw.drawStart(GetComponent<UnityEngine.UI.Image>());
	}

	// ゲームの開始は GameData の Awake の後
	void Start () {
		inputKey = new InputKey();
		canvas = new tempQVGA3_Canvas();
		canvas.exe();
	}

	// 毎フレーム、キーを読んでからシーンを進める（描画はtDd.unlockでテクスチャへ）
	void Update () {
		inputKey.loop();
		canvas.gamesene();
	}
}
