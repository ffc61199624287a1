/*
 * These tests drive the "main" scene with Player key presses and clicks, and cover four areas:
 * banner and video ads, medal purchases, Analytics reports, and the Roku box reward. Each test
 * calls start to begin a run on the chosen platform. It then checks state through the GameData
 * component, UI text objects and the list of Host errors.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static SettingsTests;

// 広告・メダル購入・Analytics：どれも代役のサービスに対して、プレイヤーが作るシーンから
public class AdsTests {
	/// <summary>
	/// Gets the My.GameData component on the object named "GameData", where the save data (sd)
	/// lives.
	/// </summary>
	static My.GameData mgd() { return find<My.GameData>("GameData"); }
	// はじめから → オープニングを飛ばして Home
	static void home() {
		// The select press starts a new game; after 40 frames, soft2 skips the opening to reach
		// Home.
		Player.press("select", 3);
		Player.frames(40);
		Player.press("soft2", 3);
		Player.frames(20);
	}

	// スマホの最初の起動でバナーを頼み、失敗が続くと2分後の検査が50回ごとに Analytics へ送る。動画広告も準備する
	[Fact]
	public void freshStartAsksForBannerAndReportsFailures() {
		MyAdmob.adLoadStart = false;
		Analytics.sent.Clear();
		start(folder(), "main", RuntimePlatform.Android);
		Assert.True(MyAdmob.adLoadStart);
		Assert.True(Advertisement.isInitialized);
		// Sets the failure count to 49, so one more failure makes 50, the multiple at which the
		// check reports to Analytics.
		mgd().sd.errorNum = 49;
		// 120 × 40 frames is 120 seconds at 40 fps, long enough for the two-minute check to run.
		Player.frames(120 * 40);
		Assert.Equal(50, mgd().sd.errorNum);
		Assert.Equal("check1", Analytics.sent[^1].Key);
		Assert.Equal("Android", Analytics.sent[^1].Value["type"]);
		Assert.Empty(Host.errors);
	}

	// J20: メダル屋は商品を並べ、買っても代役のストアは支払わないのでメダルは増えない。閉じると Home に戻る
	[Fact]
	public void medalShopListsAndBuyEndsUnpaid() {
		start(folder(), "main", RuntimePlatform.Android);
		home();
		// Six downs from Home reach the medal shop entry.
		for(int i = 0; i < 6; i++) Player.press("down", 3);
		Player.press("select", 3);
		Assert.Equal("メダル30枚", find<Text>("MedalItem4").text);
		click("MedalItem0");
		Assert.Equal("購入できませんでした", find<Text>("MedalInfo").text);
		Assert.Equal(0, mgd().sd.medal);
		// No purchase was recorded, because the store call was not paid.
		Assert.Equal(0, new MyMedal().getPurchaseNum());
		click("MedalClose");
		Assert.Null(GameObject.Find("MyPurchaseUI"));
		Player.press("soft2", 3);
		Player.frames(5);
		Assert.Equal("終了", find<Text>("Text_soft1").text);
		Assert.Empty(Host.errors);
	}

	// 支払われた購入（テストだけが代役をそうできる）ではメダルが増えて保存され、次の起動からバナーを頼まない
	[Fact]
	public void paidPurchaseAddsMedalsAndEndsTheBanner() {
		// The same data folder is used for both starts, so the second start loads what the first
		// one saved.
		string d = folder();
		start(d, "main", RuntimePlatform.Android);
		click("SettingButton");
		click("MenuMedal");
		UnityPurchasing.setPaid(true);
		// The finally block resets setPaid even if the click throws, so later tests see an unpaid
		// store.
		try { click("MedalItem2"); } finally { UnityPurchasing.setPaid(false); }
		Assert.Equal("メダルを6枚購入しました", find<Text>("MedalInfo").text);
		click("MedalClose");
		// The flag is cleared before the restart, so the assertion below shows that this start
		// made no banner request.
		MyAdmob.adLoadStart = false;
		start(d, "main", RuntimePlatform.Android);
		Assert.Equal(6, mgd().sd.medal);
		Assert.Equal(1, new MyMedal().getPurchaseNum());
		Assert.False(MyAdmob.adLoadStart);
		Assert.Empty(Host.errors);
	}

	// J26: Home で 9 を押すとロクの宝箱。一つ目（レベル＋）を選ぶと動画（代役は最後まで見たと答える）のあとでレベルが上がり、箱が一つ減る
	[Fact]
	public void rokuBoxRewardAfterVideo() {
		start(folder(), "main", RuntimePlatform.Android);
		// Moving the Roku timer two hours back lets boxes build up, so Home shows 2.
		mgd().sd.rokudata.time = DateTime.Now.AddHours(-2);
		home();
		Assert.Equal(2, mgd().sd.rokudata.boxnum);
		// Reads the private static debug_gd of EvteDor.Home, because the level being raised is on
		// that GameData, not on My.GameData.
		GameData gd = (GameData)typeof(EvteDor.Home).GetField("debug_gd", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		int lv = gd.p.lv;
		Player.press("9", 3);
		Player.press("select", 3);
		Assert.Equal(1, mgd().sd.rokudata.boxnum);
		Assert.True(gd.p.lv > lv);
		Assert.Empty(Host.errors);
	}
}
