// サウンドクラスです（音量はMy.GameDataのセーブデータに渡し、My.MySoundが使います）
public class tips_Doja3_sound {
	public tips_Doja3_sound() {}

	// 効果音データ（ルートからのパス）
	public MediaSound load_sound(string name) {
		return new MediaSound(name);
	}

	// BGM音量（0～100）
	public void volume(AudioPresenter ap, int v) {
		ap.setAttribute(ap.SET_VOLUME, v);
		// The 0 to 100 value also goes to the save as a fraction: 50 gives 0.5f.
		My.GameData.getInstance().sd.volumeBgm = v / 100f;
	}

	// 効果音音量（0～100）
	public void volumeSe(AudioPresenter ap, int v) {
		ap.setAttribute(ap.SET_VOLUME, v);
		My.GameData.getInstance().sd.volumeSe = v / 100f;
	}
}
