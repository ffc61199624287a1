// スクラッチパッドクラスです
// My.GameData.spをspSizeのグループに分けて使い、書き込むたびにMy.GameData.save()で保存します
public class tips_Doja3_sp {
	public tips_Doja3_sp() {}

	// 文字列書き込み（グループ、グループ内の位置）
	public void SP_write_s(string str, int group, int offset) {
		My.GameData mgd = My.GameData.getInstance();
		byte[] b = System.Text.Encoding.UTF8.GetBytes(str);
		// The UTF-8 bytes go to getSpStartPos(group) + offset, and only b.Length bytes are
		// overwritten, so any bytes after them keep their earlier contents.
		System.Array.Copy(b, 0, mgd.sp, My.GameData.getSpStartPos(group) + offset, b.Length);
		mgd.save();
	}

	// 文字列読み込み（グループ、グループ内の位置、バイト数）
	// 書いていない所は0なので除く（Javaのtrimが除いていた）
	public string SP_load_s(int group, int offset, int length) {
		My.GameData mgd = My.GameData.getInstance();
		// Exactly length bytes are decoded, and trailing zero bytes are cut. A slot that was never
		// written therefore reads as an empty string.
		return System.Text.Encoding.UTF8.GetString(mgd.sp, My.GameData.getSpStartPos(group) + offset, length).TrimEnd('\0');
	}

	// 初回起動チェック（印があれば1）
	public int first_check() {
		// Reads one byte at group 0, position 0. After first_write it reads "1" and gives 1; an
		// unwritten zero byte trims to "" and gives 0.
		return SP_load_s(0, 0, 1).Equals("1") ? 1 : 0;
	}

	// 初回起動の印を書く
	public void first_write() {
		SP_write_s("1", 0, 0);
	}
}
