using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RankingTests {
	// サーバーの代役(または url の先)へゲームの通信を向ける
	public static string serve(bool start) {
		// Port 0 lets the OS pick a free port; the listener stops at once so Server or a fake
		// listener can bind it.
		TcpListener t = new TcpListener(IPAddress.Loopback, 0);
		t.Start();
		int port = ((IPEndPoint)t.LocalEndpoint).Port;
		t.Stop();
		if(start) Server.start(port);
		string url = "http://127.0.0.1:" + port + "/";
		Environment.SetEnvironmentVariable("EVTEDOR_SERVER", url);
		return url;
	}
	public static void until(Func<bool> done) {
		// Up to 2000 frames with 2 ms sleeps; the final assert fails the test if the condition
		// never became true.
		for(int i = 0; i < 2000 && !done(); i++) { Host.frame(); Thread.Sleep(2); }
		Assert.True(done());
	}
	public static string text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	// シーン"main"で Home.ranking() のように Prefabs/Ranking を開く。名前が未登録なら名前を入れて登録する
	static GameData open(string folder, int score, string name) {
		Game.reset();
		Host.dataFolder = folder;
		Host.platform = RuntimePlatform.WindowsPlayer;
		Player.start("main");
		GameData gd = new GameData(new EvteDor.MySound());
		gd.score = score;
		MyWork.loadInstantiateUIStatic("Prefabs/Ranking", GameObject.Find("Canvas").transform).GetComponent<RankingWindow>().setGameData(gd);
		if(name != null) {
			// The name input appears only after the window has started, so it is waited for before
			// being filled.
			until(() => GameObject.Find("RankingName/InputField") != null);
			GameObject.Find("RankingName/InputField").GetComponent<InputField>().text = name;
			GameObject.Find("RankingName/OK").GetComponent<Button>().onClick.Invoke();
		}
		return gd;
	}

	// J23: 二人がスコアを送り、互いを正しい順位で見る。順位報酬は一日一回
	[Fact]
	public void twoPlayersSeeEachOtherAndTheRewardLandsOnce() {
		serve(true);
		try {
			string alice = Directory.CreateTempSubdirectory().FullName, bob = Directory.CreateTempSubdirectory().FullName;
			open(alice, 500, "alice");
			until(() => GameObject.Find("InfoWindow") != null);
			GameData gd = open(bob, 800, "bob");
			until(() => GameObject.Find("InfoWindow") != null);
			// Bob's 800 puts him above Alice's 500, so he ranks first.
			Assert.Equal("bob", text("Ranking/Top/Line1/Text_name"));
			Assert.Equal("alice", text("Ranking/Top/Line2/Text_name"));
			Assert.Equal("500", text("Ranking/Top/Line2/Text_score"));
			Assert.Equal("1位", text("Ranking/Text_rank"));
			Assert.Contains("【順位報酬】", text("InfoWindow/Text"));
			// The reward is either gold or an item in storage.
			Assert.True(gd.gold > 0 || gd.sokoNum > 0);
			GameObject.Find("InfoWindow/OK").GetComponent<Button>().onClick.Invoke();
			GameObject.Find("Ranking/Button_close").GetComponent<Button>().onClick.Invoke();
			until(() => GameObject.Find("InfoWindow") == null && GameObject.Find("Ranking") == null);

			// Reopening with the same folder and no name reuses the registration. After loading,
			// no reward window appears and gold plus storage is unchanged, so the reward lands
			// once. Two entries exist.
			gd = open(bob, 800, null);
			int had = gd.gold + gd.sokoNum;
			until(() => GameObject.Find("nowloading") != null);
			until(() => GameObject.Find("nowloading") == null);
			Assert.Null(GameObject.Find("InfoWindow"));
			Assert.Equal(had, gd.gold + gd.sokoNum);
			Assert.Equal("2", text("Ranking/Text_entryNum"));
		} finally { Server.stop(); }
	}

	// サーバーに届かないとき(NOPHP)はそう言って閉じる
	[Fact]
	public void withoutServerTheWindowSaysSoAndCloses() {
		serve(false);
		open(Directory.CreateTempSubdirectory().FullName, 500, "alice");
		until(() => GameObject.Find("Ranking") == null);
		Assert.Contains("ネットランキングを使うことが出来ません", text("InfoWindow/Text"));
	}

	// サーバーがエラーを返す(ユーザーを忘れた)ときはエラーの印を付け、メンテナンスではなく通信エラーで報酬なしと言い、窓は開いたまま
	[Fact]
	public void anErrorReplyMarksTheRankingAndKeepsTheWindow() {
		// The port is kept so the restarted server, which has forgotten Alice, answers at the same
		// URL.
		int port = new Uri(serve(true)).Port;
		try {
			string alice = Directory.CreateTempSubdirectory().FullName;
			open(alice, 500, "alice");
			until(() => GameObject.Find("InfoWindow") != null);
			Server.stop();
			Server.start(port);
			open(alice, 600, null);
			SimpleRankingData.RankingData rd = GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankData.rankData[0];
			// The error flag is set on the stored ranking data, and the window stays open with the
			// communication-error message.
			until(() => rd.error);
			until(() => GameObject.Find("InfoWindow") != null);
			Assert.NotNull(GameObject.Find("Ranking"));
			Assert.Equal("通信エラーなどのため順位報酬を獲得できませんでした！", text("InfoWindow/Text"));
		} finally { Server.stop(); }
	}

	// 改ざんした ddd (rank と食い違う) はエラーとして扱われる
	[Fact]
	public void aTamperedDddIsRefused() {
		string url = serve(false);
		MyWork w = new MyWork();
		string ddd = "1\t2\t1\t";
		// ddd is hashed and encrypted with the game's own keys, so only its content differs from
		// the reply's rank.
		ddd = w.ango(ddd + MyWork.hash(ddd, My.GameData.getCakeS()), My.GameData.getCakeK(), My.GameData.getCakeF());
		HttpListener fake = new HttpListener();
		fake.Prefixes.Add(url);
		fake.Start();
		new Thread(() => {
			// 閉じたら(答えている途中でも)終わる
			try {
				// Every request gets the same reply. Once fake.Close runs, GetContext throws and
				// the catch ends the thread.
				while(true) {
					HttpListenerContext c = fake.GetContext();
					c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"code\":\"ok\",\"id\":\"1\",\"pass\":\"2\",\"rank\":1,\"num\":1,\"ddd\":\"" + ddd + "\"}"));
					c.Response.Close();
				}
			} catch(Exception) { }
		}) { IsBackground = true }.Start();
		try {
			open(Directory.CreateTempSubdirectory().FullName, 500, "alice");
			SimpleRankingData.RankingData rd = GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankData.rankData[0];
			// rank reaches 1 from the reply, yet error is set because ddd does not agree.
			until(() => rd.rank == 1);
			Assert.True(rd.error);
		} finally { fake.Close(); }
	}

	// RankingSendData は加算したスコアを大きい順に持ち、同じ値と理由は回数で数える（30件のまま）
	[Fact]
	public void sendDataKeepsScoresInOrder() {
		RankingSendData s = new RankingSendData();
		s.addScore(5);
		s.addScore(9);
		s.addScore(7, RankingSendData.ScoreType.BATTLE);
		s.addScore(9);
		// Scores are kept highest first: 5, 9, 7, 9 become 9, 7, 5 and then zeros. The second 9
		// raises samenum[0] to 1 instead of taking a new slot.
		Assert.Equal(new[] { 9, 7, 5, 0 }, s.top_addscore[..4]);
		Assert.Equal(1, s.top_addscore_samenum[0]);
		Assert.Equal("BATTLE", s.top_addscore_type[1]);
		// The array stays 30 long.
		Assert.Equal(30, s.top_addscore.Length);
	}

	// 順位報酬: 60%でゴールド(参加者数と順位の段階)、それ以外は報酬表の道具を蔵へ
	[Theory]
	[InlineData(3000, 1, 1800)]
	[InlineData(20000, 1, 7000)]
	[InlineData(20000, 20000, 200)]
	public void rewardTiers(int entryNum, int rank, int gold) {
		GameData gd = open(Directory.CreateTempSubdirectory().FullName, 0, null);
		Host.frame();
		SimpleRankingData.RankingData rd = GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankData.rankData[0];
		rd.entryNum = entryNum;
		rd.rank = rank;
		MethodInfo make = typeof(RankingWindow).GetMethod("makeRankResult", BindingFlags.NonPublic | BindingFlags.Instance);
		// Each of ten calls must either raise gold by exactly the tier amount with storage
		// unchanged, or leave gold alone and add to storage. For example, 3000 entrants at rank 1
		// give 1800, and 20000 at rank 20000 give 200.
		for(int i = 0; i < 10; i++) {
			int g = gd.gold, n = gd.sokoNum;
			make.Invoke(GameObject.Find("Ranking").GetComponent<RankingWindow>(), null);
			Assert.True(gd.gold - g == gold && gd.sokoNum == n || gd.gold == g && gd.sokoNum > n);
		}
	}

	// 道具の順位報酬: 参加者1000人の500位は真ん中の段階(レア7の道具 92)
	[Fact]
	public void itemRewardTierFollowsRank() {
		GameData gd = open(Directory.CreateTempSubdirectory().FullName, 0, null);
		Host.frame();
		SimpleRankingData.RankingData rd = GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankData.rankData[0];
		rd.entryNum = 1000;
		rd.rank = 500;
		MethodInfo make = typeof(RankingWindow).GetMethod("makeRankResult", BindingFlags.NonPublic | BindingFlags.Instance);
		while(gd.sokoNum == 0) make.Invoke(GameObject.Find("Ranking").GetComponent<RankingWindow>(), null);
		// 1000 entrants at rank 500 give item 92.
		Assert.Equal(92, gd.soko[0].id);
	}
}
