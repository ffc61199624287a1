/*
 * Shows the English or Japanese text by flag and keeps the callback; OK runs it, then destroys the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

//OKボタンだけのウィンドウ（Prefabs/My/MyWindow）。閉じたら指定の処理を呼ぶ
public class MyWindowCtr : MonoBehaviour {
	public Text text_title;
	public Text text_coment;
	MyWork.ClickMethod method;

	public void init(string title, string coment, string titleEn, string comentEn, bool english, MyWork.ClickMethod method){
		text_title.text = english ? titleEn : title;
		text_coment.text = english ? comentEn : coment;
		this.method = method;
	}

	//OKボタン
	public void buttonOK(){
		method();
		Destroy(this.gameObject);
	}
}
