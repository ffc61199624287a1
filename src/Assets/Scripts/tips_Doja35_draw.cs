using UnityEngine;
using UnityEngine.UI;

// 描画クラスです
public class tips_Doja35_draw:tips_Doja3_draw {
	/// <summary>
	/// Adds no members; all behaviour comes from tips_Doja3_draw.
	/// </summary>
	public tips_Doja35_draw() {}
}
