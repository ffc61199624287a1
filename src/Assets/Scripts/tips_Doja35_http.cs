using UnityEngine;
using UnityEngine.UI;

// 通信クラスです
public class tips_Doja35_http:tips_Doja3_http {
	/// <summary>
	/// Adds no members; all behaviour comes from tips_Doja3_http.
	/// </summary>
	public tips_Doja35_http() {}
}
