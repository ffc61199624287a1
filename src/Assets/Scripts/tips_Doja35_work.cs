using UnityEngine;
using UnityEngine.UI;

// 作業クラスです
public class tips_Doja35_work:tips_Doja3_work {
	/// <summary>
	/// Adds no members; all behaviour comes from tips_Doja3_work.
	/// </summary>
	public tips_Doja35_work() {}
}
