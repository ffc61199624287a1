// 作業クラスです
public class tips_Doja3_work {
	public tips_Doja3_work() {}

	// ソフトキーの表示（左、右）
	public void setSoftLabel(Frame f, string left, string right) {
		// SOFT_KEY_1 gets the left label and SOFT_KEY_2 gets the right one.
		f.setSoftLabel(Frame.SOFT_KEY_1, left);
		f.setSoftLabel(Frame.SOFT_KEY_2, right);
	}
}
