/*
 * Opens a URL in the browser through Application.OpenURL.
 */
using UnityEngine;

// 通信クラスです
public class tips_Doja3_http {
	public tips_Doja3_http() {}

	// ブラウザでページを開く
	public void browser(string url) {
		Application.OpenURL(url);
	}
}
