/*
 * Instantiates the InfoWindow prefab under parent, sets its Text, and makes OK play the sound and
 * destroy the window.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// お知らせウインドウ。文章とOKボタンだけのウインドウを出し、OKで閉じる
/// </summary>
public static class InfoWindow {
	public static void makeOK(string text, Transform parent) {
		GameObject ob = MyWork.loadInstantiateUIStatic("Prefabs/InfoWindow", parent);
		ob.transform.Find("Text").GetComponent<Text>().text = text;
		ob.transform.Find("OK").GetComponent<Button>().onClick.AddListener(() => {
			My.GameData.seOK();
			Object.Destroy(ob);
		});
	}
}
