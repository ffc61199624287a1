// 画面効果クラスです（フェードはtips_Doja4_effect_InOut）
public class tips_Doja3_effect_InOut {
	/// <summary>
	/// Takes no arguments and sets nothing; the class declares no fields.
	/// </summary>
	public tips_Doja3_effect_InOut() {}
}
