/*
 * Tests drive the home menus through scene "main" with key scripts. They then check GameData,
 * sub-menu fields read by reflection, and a GameData reloaded from the save. home resets state,
 * uses a new temp data folder, sets the platform and skips the opening. add places items without
 * first-get notices. ids returns non-null ids sorted, so slot order does not matter. Rule tests
 * build HomeAl or HomeGatya directly and invoke their private methods many times without key
 * scripts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// ホームのメニュー（道具・図鑑・調達・錬金・ガチャ・交換屋・暗号屋）：プレイヤーと同じ入口(シーン"main"、キー、フレーム)で確かめる
public class HomeMenuTests {
	// はじめから→オープニングをスキップしてホームへ
	static GameData home(RuntimePlatform platform = RuntimePlatform.WindowsPlayer) {
		Game.reset();
		Host.dataFolder = Directory.CreateTempSubdirectory().FullName;
		Host.platform = platform;
		Player.start("main");
		// The waits give each scene change time to finish before the next key.
		keys("wait:5 select wait:5 soft2 wait:5");
		return gd();
	}
	/// <summary>
	/// This is the open sub-menu object; tests read its message fields (info_mes, mes_s,
	/// zed_text_now) and its cursor fields.
	/// </summary>
	static object sub() { return get(get(canvas(), "cm"), "homesub"); }
	// 用意した道具（初入手のお知らせは出さない）
	static Item add(GameData g, int id, int lv = 1) { Item it = new Item(g, id, lv); g.addItem(it); g.firstItem.removeAllElements(); return it; }
	static int[] ids(Item[] items) { return items.Where(i => i != null).Select(i => i.id).OrderBy(i => i).ToArray(); }
	// セーブ(スクラッチパッド)から読み直した GameData
	static GameData saved() { GameData g = new GameData(new EvteDor.MySound()); g.load(); return g; }

	// J14: 道具で装備・売却(3)・倉庫へ(7)・捨てる。倉庫から鞄へは鞄がいっぱいだと断る。閉じるとセーブ
	[Fact]
	public void itemsEquipSellStoreTrashAndSave() {
		GameData g = home();
		foreach(int id in new[] { 250, 121, 121, 1 }) add(g, id);
		keys("down down down select wait:2 down select select");
		// Equipping item 1 leaves three items in the bag.
		Assert.Equal((1, 3), (g.p.equipSword.id, g.itemNum));
		// Of the three remaining items, one is sold for 5 gold, one 121 goes to storage with key
		// 7, and the last is thrown away, leaving the bag empty.
		keys("down 3 down 7 down select down down down select");
		Assert.Equal(5, g.gold);
		Assert.Equal(new[] { 121 }, ids(g.soko));
		Assert.Equal(0, g.itemNum);
		// The 60 added items fill the bag, so moving the stored 121 back is refused with the
		// full-bag message and both counts stay unchanged.
		for(int i = 0; i < 60; i++) add(g, 250);
		keys("up up up up soft2 right right down 7");
		Assert.Equal("鞄がいっぱいだ！", get(sub(), "info_mes"));
		Assert.Equal((60, 1), (g.itemNum, g.sokoNum));
		keys("select soft1 wait:2");
		// soft1 closes the menu, which saves; reading the save back proves the gold, equipment and
		// counts were written.
		GameData s = saved();
		Assert.Equal((5, 1, 1, 60), (s.gold, s.p.equipSword.id, s.sokoNum, s.itemNum));
	}

	// J16/J6: 図鑑で見つけた道具を選ぶと自動売却になり(見つけていない道具は変わらない)、次にホームに入った時に鞄から売れる
	[Fact]
	public void bookSetsAutoSellForFoundItemsAppliedOnNextHome() {
		GameData g = home();
		add(g, 1);
		add(g, 121);
		keys("down down down down down select wait:2 select wait:2 down select down select soft1 wait:2 soft1 wait:2");
		SaveData sd = My.GameData.getInstance().sd;
		Assert.True(ItemOptionData.isAutoSell(sd, 1));
		Assert.False(ItemOptionData.isAutoSell(sd, 2));
		// Re-entering home applies auto-sell: item 1 is sold for 5 gold and 121 stays in the bag.
		keys("soft2 wait:5 select wait:5");
		Assert.Equal(5, gd().gold);
		Assert.Equal(new[] { 121 }, ids(gd().item));
	}

	// J16: 魔物図鑑で倒していない魔物を選んでから倒した魔物へ移ると、その魔物の説明に戻る(前のセリフが残らない)。魔物のいない枠で選んでも落ちない
	[Fact]
	public void enemyBookSelectOnUndefeatedAndEmptySlots() {
		GameData g = home();
		g.upBookEnemy(2);
		keys("down down down down down select wait:2 right select wait:2 select wait:2 down wait:2");
		// hint_on is false, so the line shown for the undefeated monster is gone after moving to
		// the defeated one.
		Assert.False((bool)get(get(sub(), "homesub"), "hint_on"));
		keys("right select wait:2");
		// Host.errors stays empty after selecting a slot with no monster.
		Assert.Empty(Host.errors);
	}

	// J17: 調達に素材と個数を置き、そろうと調達完了とホームのお知らせ。ソフトキー2で枠を消す
	[Fact]
	public void supplySetsItemWithCountDeletesAndCompletes() {
		GameData g = home();
		add(g, 121);
		keys("down select wait:2 select down select wait:2 right down select wait:2 up up select");
		// Slot 0 holds item 121 with count 3. Its last field is 0 until the supply is met, and
		// becomes 1 at 246.
		Assert.Equal(new[] { 1, 121, 3, 0 }, g.supply[0]);
		keys("down select down select wait:2 right down select wait:2 select");
		Assert.Equal(new[] { 1, 121, 1, 1 }, g.supply[1]);
		keys("soft2");
		// soft2 resets slot 1 to all zeros.
		Assert.Equal(new int[4], g.supply[1]);
		keys("soft1 wait:2");
		g.addSoko(new Item(g, 121, 1));
		g.addSoko(new Item(g, 121, 1));
		// With the menu closed, the two 121s added to storage and 12 frames of waiting complete
		// slot 0 and post the home notice.
		keys("wait:12");
		Assert.Equal(1, g.supply[0][3]);
		Assert.Equal("薬草が調達完了！", get(get(canvas(), "cm"), "info_mes"));
	}

	// J18: 自由錬金(石ころ+木の枝→鉄くず)で初めてのレシピを得て、レシピ錬金は一番低いレベルの素材を使う。できた物は倉庫へ、セーブ
	[Fact]
	public void alchemyFreeThenRecipe() {
		GameData g = home();
		g.alchemyNum = 2;
		add(g, 251);
		add(g, 250);
		keys("select wait:2 select wait:2 select wait:2 down select wait:2 down select wait:2 down down select wait:2 soft2 wait:2");
		// Free alchemy uses up both bag items and puts the result, 254, into storage.
		Assert.Equal((0, 254), (g.itemNum, g.soko[0].id));
		Assert.Equal(1, g.getBookAlchemy(254, 1));
		Assert.Equal("鉄くずLv1ができた！", get(sub(), "info_mes"));
		add(g, 250, 3);
		add(g, 250);
		add(g, 251);
		// With 250s at Lv3 and Lv1 in the bag, recipe alchemy takes the Lv1 one, so the Lv3 item
		// is what remains.
		keys("select wait:2 select wait:2 select wait:2 down select wait:2 select wait:2 left down select wait:2 soft2 wait:2");
		Assert.Equal(new[] { 254, 254 }, ids(g.soko));
		Assert.Equal(3, g.item.Single(i => i != null).lv);
		// The recipe count of 2 is also in the save.
		Assert.Equal(2, saved().getBookAlchemy(254, 1));
	}

	// レシピ錬金: レシピが一つもない種類(ここでは鍵)の最初の枠で選んでも落ちず、何も選ばれない
	[Fact]
	public void alchemyRecipeBookEmptyCategory() {
		GameData g = home();
		// Every recipe whose first field is 261 is removed, leaving that category empty.
		g.bookAlchemy = g.bookAlchemy.Where(b => b[0] != 261).ToArray();
		keys("select wait:2 down select wait:2 select wait:2 right right down select wait:2");
		Assert.Empty(Host.errors);
		// The recipe book stays open after selecting in the empty category.
		Assert.True((bool)get(sub(), "menubookalchemy_on"));
	}

	// 錬金の決まり: 普通のレシピ、それを知っていれば未知の特殊レシピ、同じ道具はレベルの和(3個+1, 4個+3, 5個+5)で最大Lvまで、合わなければ謎の物体
	[Fact]
	public void alchemyRecipeRules() {
		GameData g = home();
		HomeAl al = new HomeAl(new Graphics(), commonCanvas.so, g, new Keys(), commonCanvas.cVD);
		Item made(params Item[] sozai) {
			Vector v = (Vector)get(al, "sozai");
			foreach(Item it in sozai) v.addElement(it);
			typeof(HomeAl).GetMethod("freeAl", F).Invoke(al, null);
			v.removeAllElements();
			return (Item)get(al, "newItem");
		}
		Assert.Equal(2, made(add(g, 250), add(g, 254)).id);
		Assert.Equal(0, g.itemNum);
		g.upBookAlchemy(2);
		Assert.Equal(93, made(add(g, 254), add(g, 250)).id);
		Assert.True((bool)get(al, "spAlchemy"));
		g.upBookAlchemy(93);
		Assert.Equal(2, made(add(g, 250), add(g, 254)).id);
		// Two of the same item add their levels: 3+4=7.
		Item up = made(add(g, 250, 3), add(g, 250, 4));
		Assert.Equal((250, 7), (up.id, up.lv));
		// Three items give 2+3+1=6, plus 1, so 7. Four items give 2+3+3+1=9, plus 3, so 12, which
		// is capped at Lv10.
		Assert.Equal(7, made(add(g, 121, 2), add(g, 121, 3), add(g, 121)).lv);
		Assert.Equal(10, made(add(g, 121, 2), add(g, 121, 3), add(g, 121, 3), add(g, 121)).lv);
		// A pair with no recipe, or a single item, gives 249.
		Assert.Equal(249, made(add(g, 121), add(g, 250)).id);
		Assert.Equal(249, made(add(g, 250)).id);
	}

	// J19: 銀は200ゴールド、金はメダル1枚で倉庫に景品。足りなければ断って何も減らない
	[Fact]
	public void gachaCostsGoldOrMedalAndRefusesWithout() {
		GameData g = home();
		g.gold = 250;
		// The silver draw costs 200, so 250 becomes 50 and one prize goes to storage; the waits
		// cover the draw.
		keys("down down down down select wait:2 select wait:25");
		Assert.Equal((50, 1), (g.gold, g.sokoNum));
		keys("select wait:2 select");
		Assert.Equal("ゴールドが足りない！", get(sub(), "mes_s"));
		keys("select down select");
		Assert.Equal("メダルを持ってない！", get(sub(), "mes_s"));
		g.addMedal(1);
		// The gold draw spends the medal from both GameData and MyMedal, leaves gold at 50, and
		// adds a second prize.
		keys("select select wait:25");
		Assert.Equal((50, 0, 0, 2), (g.gold, g.medal, new MyMedal().getNum(), g.sokoNum));
		Assert.Equal(2, saved().sokoNum);
	}

	// ガチャの景品の決まり: 銀は到達階までに出る道具(100階未満なら100階まで)かレア、金(レア)は出現階0・通常図鑑・レア度1(追加ダンジョン後は2まで)で謎の物体は出ない
	[Fact]
	public void gachaPrizeRules() {
		GameData g = home();
		Library l = g.l;
		HomeGatya gatya = new HomeGatya(new Graphics(), commonCanvas.so, g, new Keys(), commonCanvas.cVD);
		// select 0 is the silver draw and 1 is the gold draw. getItem stores its prize in the item
		// field.
		Item prize(int select) {
			typeof(HomeGatya).GetField("select", F).SetValue(gatya, select);
			typeof(HomeGatya).GetMethod("getItem", F).Invoke(gatya, null);
			return (Item)get(gatya, "item");
		}
		// Following the stated rule, Library column 5 is the appearance floor, column 6 the rarity
		// and column 4 the book. 249 is excluded, and the book check is skipped once rarity 2 is
		// allowed.
		bool rare(Item it, int rarity) { return l.getItem(it, 5) == 0 && it.id != 249 && l.getItem(it, 6) <= rarity && (rarity == 2 || l.getItem(it, 4) == 0); }
		// Prizes are random, so 200 draws of each kind are checked.
		for(int i = 0; i < 200; i++) {
			Item it = prize(0);
			Assert.True(rare(it, 1) || l.getItem(it, 5) is > 0 and <= 100, "silver " + it.id);
			Assert.True(rare(prize(1), 1));
		}
		g.addDangeon = 1;
		g.fMax = 200;
		// After the extra dungeon, 300 gold draws must include at least one item whose column 4 is
		// 1, and 100 more must all meet the rarity-2 rule.
		Assert.Contains(Enumerable.Range(0, 300).Select(i => prize(1)), it => l.getItem(it, 4) == 1);
		Assert.All(Enumerable.Range(0, 100).Select(i => prize(1)), it => Assert.True(rare(it, 2)));
	}

	// J21: 交換屋はメダル1枚で交換。追加ダンジョンが要る品と在庫切れは断り、メダルが無ければ断る。閉じるとセーブ
	[Fact]
	public void swapShopSpendsMedalsWithStockAndConditions() {
		GameData g = home();
		g.addMedal(3);
		keys("down down down down down down down select wait:2 down down down down down down down down select");
		// The item at this position is refused before the extra dungeon is bought.
		Assert.Equal("在庫なしか、道具をこれ以上持てない！", get(sub(), "mes_s"));
		keys("select up up up up up up up up select select select");
		// Buying the extra dungeon costs one medal and sets limit to 1. The same item is still
		// refused, now for stock or capacity.
		Assert.Equal((1, 1, 2), (g.addDangeon, g.limit, g.medal));
		Assert.Equal("在庫なしか、道具をこれ以上持てない！", get(sub(), "mes_s"));
		keys("select down select select down down down down down down down select");
		// The remaining two medals raise itemMax to 90 and buy the last item, leaving 817, 917 and
		// 1009 in storage.
		Assert.Equal((90, 0), (g.itemMax, g.medal));
		Assert.Equal(new[] { 817, 917, 1009 }, ids(g.soko));
		keys("select down select");
		Assert.Equal("メダルを持っていない！", get(sub(), "mes_s"));
		keys("select soft1 wait:2");
		GameData s = saved();
		// swapBuyNum counts purchases per shop slot, and slot 9 stays 0.
		Assert.Equal((1, 90, 1, 1, 0), (s.addDangeon, s.itemMax, s.swapBuyNum[0], s.swapBuyNum[8], s.swapBuyNum[9]));
	}

	// 暗号屋のカナ表でカーソルを動かして一文字ずつ選び、最後にOK
	static void type(string kana) {
		// For each character, then "OK", the row and column are found in chara1. The cursor moves
		// vertically and then horizontally by the difference from its current position. For
		// example, going from (0,0) to row 2, column 3 sends "down down right right right select".
		string[][] grid = (string[][])get(sub(), "chara1");
		foreach(string c in kana.Select(ch => ch.ToString()).Append("OK")) {
			int y = Array.FindIndex(grid, row => row.Contains(c)), x = Array.IndexOf(grid[y], c);
			int cy = (int)get(sub(), "shop_pass_cY"), cx = (int)get(sub(), "shop_pass_cX");
			keys(string.Join(" ", Enumerable.Repeat(y < cy ? "up" : "down", Math.Abs(y - cy)).Concat(Enumerable.Repeat(x < cx ? "left" : "right", Math.Abs(x - cx))).Append("select")));
		}
		keys("wait:2");
	}
	/// <summary>
	/// The message lines shown by the shop are joined into one string.
	/// </summary>
	static string zed() { return string.Concat((string[])get(sub(), "zed_text_now")); }

	// J22: 暗号屋でAngoDataの暗号を打つと道具が倉庫へ、一度だけ。違う暗号・交換済みの暗号は断る。閉じるとセーブ
	[Fact]
	public void passwordShopGivesItsItemOnce() {
		GameData g = home();
		keys("down down down down down down down down select wait:2");
		type("ﾊｼﾞﾒﾏｼﾃ");
		Assert.Equal("正解だ。薬草と交換だ。ほらよ！", zed());
		Assert.Equal(new[] { 121 }, ids(g.soko));
		type("ﾊｼﾞﾒﾏｼﾃ");
		Assert.Equal("この暗号は前に交換済みだぜ。", zed());
		keys("3 3 3 3 3 3 3");
		type("ﾊｼﾒﾏｼﾃ");
		Assert.Equal("その暗号は違うな。ガハハ。", zed());
		// Neither the repeated code nor the wrong code adds anything to storage.
		Assert.Equal(1, g.sokoNum);
		keys("soft1 wait:2");
		// Entry 4 is the data_index that checkAngo reports for this code at 403.
		Assert.True(saved().angoya.isGot(4));
	}

	// 暗号の照合は全角の暗号そのものか半角カナ(濁点は分ける)、種類(道具/ゴールド)と番号を返す。スマホでは使えず、日本語以外では開かない
	[Fact]
	public void passwordCheckAndGates() {
		// On Android the shop lets the code be typed but answers that phones cannot use codes.
		home(RuntimePlatform.Android);
		AngoYaLib lib = new AngoYaLib();
		// Half-width kana with a separate dakuten and full-width kana match the same entry. The
		// gold code returns its amount in item_para.
		Garage.ItemData a = lib.checkAngo("ﾊｼﾞﾒﾏｼﾃ"), b = lib.checkAngo("ハジメマシテ"), c = lib.checkAngo("ｼﾛﾉｶﾐ");
		Assert.Equal((Garage.ItemData.ItemType.ITEM, 121, 4), (a.type, a.itemID, a.data_index));
		Assert.Equal((a.type, a.itemID, a.data_index), (b.type, b.itemID, b.data_index));
		Assert.Equal((Garage.ItemData.ItemType.GOLD, 100000, 3), (c.type, c.item_para, c.data_index));
		Assert.Null(lib.checkAngo("ﾊｼﾒﾏｼﾃ"));
		keys("down down down down down down down down select wait:2");
		type("ﾊｼﾞﾒﾏｼﾃ");
		Assert.Equal("スマホ版は暗号が使えないぜ。", zed());
		Assert.Equal(0, gd().sokoNum);
		keys("soft1 wait:2");
		// Language is static, so it is set back to Japanese in finally even if an assertion fails.
		new LanguageData().SetLanguage(SystemLanguage.English);
		try {
			keys("select wait:2");
			Assert.Equal("日本語以外では暗号屋を利用できません", get(get(canvas(), "cm"), "info_mes"));
			Assert.False((bool)get(get(canvas(), "cm"), "homesub_on"));
		} finally { new LanguageData().SetLanguage(SystemLanguage.Japanese); }
	}
}
