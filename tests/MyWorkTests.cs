/*
 * Tests cover encrypted save files, moving a save folder between devices, offline-notice wrapping,
 * and small Json and Hashtable helpers. newData resets state, sets Android and returns a new temp
 * folder. startMy creates a My.GameData component, and its data is then read back. start adds
 * Graphics and a game GameData on top.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MyWorkTests {
	static string newData() {
		Game.reset();
		Host.platform = RuntimePlatform.Android;
		return Host.dataFolder = Directory.CreateTempSubdirectory().FullName;
	}
	static My.GameData startMy() {
		return new GameObject("GameData").AddComponent<My.GameData>();
	}
	static GameData start() {
		startMy();
		new Graphics();
		return new GameData(new EvteDor.MySound());
	}

	// J22/J2: 暗号屋の記録は暗号化+ハッシュで save/systema1 に残り、書き換えたファイルは読まれない
	[Fact]
	public void angoyaSurvivesSaveAndTamperedFileIsRefused() {
		newData();
		GameData gd = start();
		gd.angoya.got(5);
		gd.save();
		Game.reset();
		gd = start();
		gd.load();
		Assert.True(gd.angoya.isGot(5));

		MyWork w = new MyWork();
		string path = My.GameData.getSaveFolderPath() + "systema1";
		// The file is decrypted with the AngoYa key, every "false" becomes "true", and it is
		// re-encrypted with the same key. Only the content changes, so the stored hash no longer
		// matches and load drops the file: both an unset flag and flag 5 read false.
		string plain = w.hukugo(w.loadDmobile(path), GameData.AngoYa.getKey(), GameData.AngoYa.get4());
		w.saveDmobile(path, w.ango(plain.Replace("false", "true"), GameData.AngoYa.getKey(), GameData.AngoYa.get4()));
		Game.reset();
		gd = start();
		gd.load();
		Assert.False(gd.angoya.isGot(0));
		Assert.False(gd.angoya.isGot(5));
	}

	// 引き継ぎ: MyBinaryFile がセーブフォルダを一つにまとめ、別の端末で広げると同じセーブで始まる
	[Fact]
	public void saveFolderPackedAndUnpackedOnAnotherPhone() {
		newData();
		My.GameData mgd = startMy();
		mgd.sd.gp = 77;
		mgd.save();
		// MakeMobile packs the whole save folder into one byte array. newData then switches to an
		// empty folder, and saveMobile unpacks the array there.
		byte[] bytes = MyBinaryFile.MakeMobile(My.GameData.savefolder);

		newData();
		MyBinaryFile.saveMobile(bytes, My.GameData.savefolder);
		Assert.Equal(77, startMy().sd.gp);
	}

	// 引き継ぎ画面: 回線がないとお知らせを18文字ごとに改行して出す（句読点は行頭に来ない）
	[Fact]
	public void logoNoticeWrappedWhenOffline() {
		newData();
		new LanguageData().SetLanguage(SystemLanguage.Japanese);
		// Network is cut only for the button clicks and restored before asserting.
		Application.internetReachability = NetworkReachability.NotReachable;
		Player.start("logo");
		GameObject.Find("Button_base").GetComponent<Button>().onClick.Invoke();
		GameObject.Find("Button_pass").GetComponent<Button>().onClick.Invoke();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The first line is exactly 18 characters: 16 up to and including 。, plus 電波. The break
		// falls after it, so the punctuation is not at a line start.
		Assert.Equal("ネットワークに繋がっていません。電波\nの良い所で操作してください。",
			GameObject.Find("Text_notice").GetComponent<Text>().text);
	}

	// My.GameData のセーブはエディターとWebGLでも次の起動で読まれる（書いた所から読む）
	[Theory]
	[InlineData(RuntimePlatform.WindowsEditor)]
	[InlineData(RuntimePlatform.WebGLPlayer)]
	public void saveLoadsOnEditorAndWebGL(RuntimePlatform platform) {
		newData();
		Host.platform = platform;
		My.GameData mgd = startMy();
		mgd.sd.gp = 77;
		mgd.save();
		Game.reset();
		// Host.platform is set again after reset so the restart reads under the same platform.
		Host.platform = platform;
		Assert.Equal(77, startMy().sd.gp);
	}

	// Json の数値は小数でも整数でも float で読め、Hashtable の put は同じキーを置き換える
	[Fact]
	public void jsonFloatAndHashtablePut() {
		Json json = new Json("{\"a\":1.5,\"b\":3}");
		// The integer 3 also reads as 3f.
		Assert.Equal((1.5f, 3f), (json.getFloat("a"), json.getFloat("b")));
		System.Collections.Hashtable h = new System.Collections.Hashtable();
		h.put("k", 1);
		h.put("k", 2);
		Assert.Equal(2, h.get("k"));
	}
}
