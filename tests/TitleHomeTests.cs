/*
 * Plays through the title, home, story, config and help screens by feeding key scripts to a
 * freshly restarted main scene. It checks scene numbers, soft-key labels and saved values.
 * Restarting on the same folder shows what the previous run saved, and newGame reaches home by
 * starting a game and skipping the opening. One test saves and loads GameData directly; another
 * rewrites the script by reflection.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

// タイトル・ホーム・ストーリー・コンフィグ・説明：プレイヤーと同じ入口(シーン"main"、キー、フレーム)で確かめる
public class TitleHomeTests {
	static string folder() { return Directory.CreateTempSubdirectory().FullName; }
	// 再起動してシーン"main"を作る
	static void start(string data, RuntimePlatform platform = RuntimePlatform.WindowsPlayer) {
		Game.reset();
		Host.dataFolder = data;
		Host.platform = platform;
		Player.start("main");
		keys("wait:5");
	}
	static int scene() { return canvas().sn.scene; }
	static string soft(int n) { return GameObject.Find("Text_soft" + n).GetComponent<Text>().text; }
	// はじめから→オープニングをスキップしてホームへ
	static void newGame(string data) {
		start(data);
		keys("select wait:5");
		Assert.Equal(Sene.STORY, scene());
		// On the story screen soft2 is the skip key, so this jumps straight to home.
		keys("soft2 wait:5");
		Assert.Equal(Sene.HOME, scene());
	}

	// J1/J5: 新しいゲームはオープニングから。セーブがあると警告と「はい」の後で作り直す
	[Fact]
	public void newGamePlaysOpeningAndOverwritesSaveAfterWarning() {
		string d = folder();
		start(d);
		keys("select wait:5");
		Assert.Equal(Sene.STORY, scene());
		Assert.Equal(1, gd().storyComp_op);
		Assert.Equal("ｽｷｯﾌﾟ", soft(2));
		int presses = 0;
		// Advances the opening one select at a time, with a cap of 60 presses; needing more than
		// one press shows the opening really played.
		for(; presses < 60 && scene() == Sene.STORY; presses++) keys("select wait:2");
		Assert.True(presses > 1);
		Assert.Equal(Sene.HOME, scene());
		gd().gold = 500;
		keys("soft2 wait:5");
		start(d);
		keys("up select wait:5 select wait:5 select wait:5");
		Assert.Equal(canvas().sn.TITLE, scene());
		keys("select wait:5 select wait:5 left select wait:5");
		Assert.Equal(Sene.STORY, scene());
		// Gold back at 0 shows that the earlier save was replaced by a new game.
		Assert.Equal(0, gd().gold);
	}

	// J2/J28/J30: ホームに戻るたびとソフトキー2でタイトルへ戻る時にセーブされ、再起動してつづきからで同じゴールド・道具・階。セーブがなければ何もしない
	[Fact]
	public void continueAfterRestartBringsTheSave() {
		string d = folder();
		start(d);
		keys("down select wait:5");
		Assert.Equal(canvas().sn.TITLE, scene());
		newGame(d);
		gd().gold = 777;
		gd().fMax = 12;
		gd().addItem(new Item(gd(), 1, 3));
		gd().storyComp_op = 0;
		keys("wait:3 soft2 wait:3");
		start(d);
		keys("select wait:5");
		Assert.Equal(Sene.HOME, scene());
		Assert.Equal((777, 12, 3), (gd().gold, gd().fMax, gd().item[0].lv));
		gd().gold = 778;
		keys("soft2 wait:5");
		Assert.Equal(canvas().sn.TITLE, scene());
		Assert.Equal("終了", soft(1));
		start(d);
		keys("select wait:5");
		Assert.Equal(778, gd().gold);
	}

	// J4: QUALARIAはメーカーのページを開く（スマホはモバイル版）
	[Fact]
	public void qualariaOpensMakersPage() {
		// The opened page depends on Host.platform: Android gets the mobile address and Windows
		// the plain one, each read as the first URL opened after a fresh start.
		start(folder(), RuntimePlatform.Android);
		keys("down down select");
		Assert.Equal("https://qualaria.net/m/", Host.openedUrls[0]);
		start(folder());
		keys("down down select");
		Assert.Equal("https://qualaria.net", Host.openedUrls[0]);
	}

	// J6: ホームに入るとゲームオーバーで鞄が空になり、100層攻略でメダル、図鑑の自動売却でゴールドが入る
	[Fact]
	public void homeEventsOnEntering() {
		newGame(folder());
		GameData g = gd();
		g.addItem(new Item(g, 1, 1));
		g.gameover = true;
		g.clearInfo[0] = true;
		g.storyComp_op = 0;
		keys("wait:3 soft2 wait:3");
		Assert.Equal(Sene.HOME, scene());
		Assert.Equal(0, g.itemNum);
		Assert.Equal(1, g.medal);
		g.addItem(new Item(g, 1, 1));
		// With auto sell set for 1, the item added above is sold on the next home entry: the bag
		// empties, gold rises and the sell sound plays.
		ItemOptionData.setAutoSell(My.GameData.getInstance().sd, 1, true);
		int gold = g.gold;
		g.storyComp_op = 0;
		keys("wait:3 soft2 wait:3");
		Assert.Equal(0, g.itemNum);
		Assert.True(g.gold > gold);
		Assert.Contains("sell", Host.played);
	}

	// J24/J27: コンフィグのBGM・SE・バー速度と*の音量はセーブされ、再起動後も残る
	[Fact]
	public void configAndVolumeSurviveRestart() {
		// The same sound object is read after the restart, so the volumes are set to 100 first and
		// again before restarting; the restart must then bring back the saved 0, 80, 60 instead of
		// these.
		EvteDor.MySound so = commonCanvas.so;
		so.volumeAll = so.volumeBgm = so.volumeSe = 100;
		string d = folder();
		newGame(d);
		keys("up up select wait:3");
		Assert.Equal("戻る", soft(1));
		keys("left down left left down right soft1 wait:3 * soft2 wait:3");
		so.volumeAll = so.volumeBgm = so.volumeSe = 100;
		start(d);
		Assert.Equal((0, 80, 60), (so.volumeAll, so.volumeBgm, so.volumeSe));
		keys("select wait:3");
		// config_speed is checked only after select loads the save, while the volumes are checked
		// right after start.
		Assert.Equal(4, gd().config_speed);
	}

	// J25: 説明は目次から項目を開き、ページをめくり、ソフトキー2で目次、ソフトキー1でホームに戻る
	[Fact]
	public void helpTopicPagesAndBackToContents() {
		newGame(folder());
		keys("up select wait:3");
		Assert.Equal("戻る", soft(1));
		keys("down select wait:3");
		Assert.Equal("目次", soft(2));
		keys("right left soft2 wait:3");
		Assert.Equal("戻る", soft(1));
		keys("soft1 wait:3");
		Assert.Equal("ﾀｲﾄﾙ", soft(2));
		Assert.Equal(Sene.HOME, scene());
		Assert.Empty(Host.errors);
	}

	// GameDataのセーブ→ロード：物語・階・倉庫・図鑑・設定・暗号屋が戻る
	[Fact]
	public void gameDataSaveLoadRoundTrip() {
		Game.reset();
		Host.dataFolder = folder();
		new GameObject("GameData").AddComponent<My.GameData>();
		new Graphics();
		GameData g = new GameData(new EvteDor.MySound());
		g.storyComp_op = 1;
		g.storyComp_ops[2] = 1;
		g.fMax2 = 215;
		g.clear[1] = 1;
		g.addSoko(new Item(g, 2, 7));
		g.bookItem[3][1] = 5;
		g.config_speed = 1;
		g.angoya.got(2);
		g.save();
		// Resetting between save and load makes every value checked below come from what save()
		// stored, not from memory.
		Game.reset();
		new GameObject("GameData").AddComponent<My.GameData>();
		g = new GameData(new EvteDor.MySound());
		// saveari already reads 1 before load is called, so the new GameData detects the save on
		// construction.
		Assert.Equal(1, g.saveari);
		g.load();
		Assert.Equal((1, 1, 215, 1), (g.storyComp_op, g.storyComp_ops[2], g.fMax2, g.clear[1]));
		Assert.Equal((2, 7), (g.soko[0].id, g.soko[0].lv));
		Assert.Equal((5, 1), (g.bookItem[3][1], g.config_speed));
		Assert.True(g.angoya.isGot(2));
	}

	// ストーリー：いまの位置への移動(move)は待たずに進み、右の外(右右)のキャラのせりふも出て、最後にホームへ
	[Fact]
	public void storyMoveInPlaceAndSpeakerOffRightGoOn() {
		start(folder());
		keys("select wait:5");
		// Reflection replaces the data field of the cm object with three script lines and resets
		// its pos to 0; up to 20 selects must then run all three lines and reach home.
		object st = get(canvas(), "cm");
		st.GetType().GetField("data", F).SetValue(st, new[] { "move:シロ,中央", "chara:ププ,右右", "mes:ププ,やあ" });
		st.GetType().GetField("pos", F).SetValue(st, 0);
		for(int i = 0; i < 20 && scene() == Sene.STORY; i++) keys("select wait:8");
		Assert.Equal(Sene.HOME, scene());
		Assert.Empty(Host.errors);
	}
}
