// 読み込みクラスです
public class tips_Doja_load {
	public tips_Doja_load() {}

	// テキスト読み込み（ルートからのパス、Resourcesは拡張子なし）
	public string load_txt(string name) {
		// ChangeExtension with null drops the extension, so "data/a.txt" becomes "data/a" before
		// the root path is put in front.
		return new MyWork().loadRText(Etc.getRootPath() + System.IO.Path.ChangeExtension(name, null));
	}
}
