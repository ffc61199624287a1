/*
 * Checks the save-transfer window in the Android logo scene against a server set up by
 * RankingTests.serve. One device issues an ID and password, and a second device enters them. Each
 * server reply appears in a notice, which the notice helper reads and then dismisses.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TransferTests {
	// スマホ(Android)のセーブフォルダ folder でシーン"logo"を開き、引き継ぎウインドウを出す
	static void logo(string folder) {
		Game.reset();
		Host.dataFolder = folder;
		Host.platform = RuntimePlatform.Android;
		Player.start("logo");
		click("Button_base");
	}
	static void click(string path) { Player.feed("click:" + path); }
	static InputField field(string path) { return GameObject.Find(path).GetComponent<InputField>(); }
	static string notice() {
		// Waits until the notice exists, reads its text, then clicks it closed so the next action
		// starts with no notice open.
		RankingTests.until(() => GameObject.Find("Notice") != null);
		string s = RankingTests.text("Notice/Text_notice");
		click("Notice/Button_notice");
		return s;
	}

	// J32: ID・パスワードを発行し、空の端末で入力するとセーブが移り、サーバーは忘れる。発行は1時間に1回
	[Fact]
	public void aSaveMovesToAnotherDeviceOnce() {
		RankingTests.serve(true);
		try {
			string a = Directory.CreateTempSubdirectory().FullName, b = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(a + "/save");
			File.WriteAllText(a + "/save/save1", "first device");
			logo(a);
			click("Window/Button_pass");
			Assert.Contains("発行が完了しました", notice());
			string id = field("Window/InputField_id").text, pass = field("Window/InputField_pass").text;
			Assert.NotEqual("", id + pass);
			click("Window/Button_pass");
			Assert.Contains("1時間の間隔をあけて", notice());

			logo(b);
			// A wrong password is refused and the right one moves the save; using the right one a
			// second time is refused because the server dropped it after the first move.
			foreach((string p, string answer) in new[] { (pass + "x", "IDかパスワードが違います！"), (pass, "引き継ぎが完了しました！"), (pass, "IDかパスワードが違います！") }) {
				click("Window/Button_move");
				field("InputWindow/InputField_id_move").text = id;
				field("InputWindow/InputField_pass_move").text = p;
				click("InputWindow/Button_ok");
				Assert.Equal(answer, notice());
			}
			Assert.Equal("first device", File.ReadAllText(b + "/save/save1"));
			click("Button_start");
			Assert.Equal("main", Host.loadedScene);
		} finally { Server.stop(); }
	}

	// サーバーに届かなければ通信エラーと出る
	[Fact]
	public void withoutServerANetworkErrorShows() {
		// With serve(false) there is no server to reach, so issuing fails and the notice shows the
		// network error text.
		RankingTests.serve(false);
		string a = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(a + "/save");
		logo(a);
		click("Window/Button_pass");
		Assert.Equal("通信エラーです", notice());
	}
}
