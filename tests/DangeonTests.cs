/*
 * These tests play dungeon scenarios through the "main" scene with Player keys. home() resets the
 * game with an empty data folder and reaches Home. enter() goes to a chosen floor and clears
 * enemies and things underfoot, so each test starts from a known state. open, foe, walk and bar
 * then place things next to the player and press keys. Private fields and methods are reached by
 * reflection with get, call and F. Results are checked on GameData, Dangeon and RankingSendData.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// ダンジョン（入る・歩く・戦う・スキル・階段/カギ/オーブ・メニューと脱出・道具・ステータス・ゲームオーバー）：プレイヤーと同じ入口で
public class DangeonTests {
	/// <summary>
	/// dx, dy and dirs share index k: 0 is down (y + 1), 1 left, 2 up (y − 1), 3 right; changeMuki
	/// takes the same k.
	/// </summary>
	static int[] dx = { 0, -1, 0, 1 }, dy = { 1, 0, -1, 0 };
	static string[] dirs = { "down", "left", "up", "right" };
	/// <summary>
	/// Invokes a method by name, using the binding flags F from Game.
	/// </summary>
	static object call(object o, string name, params object[] a) { return o.GetType().GetMethod(name, F).Invoke(o, a); }
	/// <summary>
	/// The Dangeon is field "cm" on the canvas; it is null outside the dungeon.
	/// </summary>
	static Dangeon dan() { return get(canvas(), "cm") as Dangeon; }
	/// <summary>
	/// Gives up silently after max frames, so a timeout shows up in the next assertion.
	/// </summary>
	static void until(Func<bool> done, int max = 600) { for(int i = 0; i < max && !done(); i++) Player.frames(1); }
	static bool has(GameData g, int id) { return g.item.Any(i => i != null && i.id == id); }

	// はじめから→オープニングを飛ばしてホーム
	static GameData home() {
		Game.reset();
		// A fresh temp data folder, so no save data from another test is loaded.
		Host.dataFolder = Directory.CreateTempSubdirectory().FullName;
		Host.platform = RuntimePlatform.WindowsPlayer;
		Player.start("main");
		keys("wait:5 select wait:5 soft2 wait:5");
		return gd();
	}
	// ホームのダンジョン→最新階へ（f 階）。敵と足元の物（階段など）は片付けて、動ける状態で返す
	static Dangeon enter(GameData g, int f) {
		// Setting fMax makes f the newest floor in the floor list.
		g.fMax = f;
		keys("down down select wait:2 select wait:2");
		// Floor 1 needs an extra soft2 press before the dungeon reaches S_MAIN.
		if(f == 1) keys("soft2");
		until(() => dan() != null && dan().scene == Dangeon.S_MAIN);
		Dangeon d = dan();
		// Slots 0 and 1 are kept, including the player at index 1; every slot from 2 up is
		// emptied.
		for(int i = 2; i < d.mapChara.Length; i++) d.mapChara[i] = null;
		// Clears every mapC value above 1, so open() can find a free cell.
		foreach(int[] c in d.mapC) for(int y = 0; y < c.Length; y++) if(c[y] > 1) c[y] = 0;
		// Moves items on the player's cell to (0, 0) and clears that itemMap cell, so nothing is
		// picked up or triggered underfoot.
		foreach(MapItem m in d.mapItem) if(m != null && m.mapX == g.p.mapX && m.mapY == g.p.mapY) m.setPos(0, 0);
		d.itemMap[g.p.mapX][g.p.mapY] = 0;
		until(() => !d.stop);
		return d;
	}
	// 隣の歩ける床の向き（そこの物はどける）
	static int open(Dangeon d) {
		MapChara p = d.mapChara[1];
		// Picks the first direction whose cell is floor (map ≥ 2) and free in mapC; First throws
		// if there is none.
		int k = Enumerable.Range(0, 4).First(k => d.map[p.mapX + dx[k]][p.mapY + dy[k]] >= 2 && d.mapC[p.mapX + dx[k]][p.mapY + dy[k]] == 0);
		d.itemMap[p.mapX + dx[k]][p.mapY + dy[k]] = 0;
		return k;
	}
	/// <summary>
	/// Holds the direction for 2 frames, then waits 12 frames for the step to finish.
	/// </summary>
	static void walk(int k) { keys(dirs[k] + ":2 wait:12"); }
	// 隣に敵を1体置いて向く（敵のゲージは溜まらない：先に攻めてこない）
	static MapChara foe(Dangeon d, int id) {
		int k = open(d);
		MapChara p = d.mapChara[1], e = new MapChara(new Graphics(), gd(), d);
		Image[] sys = (Image[])get(d, "img_sys");
		// Builds the enemy with the dungeon's own private image arrays.
		e.makeE(id, (Image)call(d, "getEImg", id), sys[6], sys[7], ((Image[])get(d, "img_gui"))[14]);
		e.setImgHukidashi(sys[8]);
		// acLv 0 keeps the enemy's gauge from filling, so it never attacks first.
		e.acLv = 0;
		e.setIndex(2);
		d.mapChara[2] = e;
		// Placed in slot 2 on the free cell, with the player turned toward it.
		e.setPos(p.mapX + dx[k], p.mapY + dy[k]);
		p.changeMuki(k);
		return e;
	}
	// アクションバー：アイコンが的に来たら、その向きのキーをバーチャルパッドで押す（ぴったり=100）
	static void bar(Dangeon d) {
		// Indexed like dirs, with select at index 4, to match the direction stored in icon[i][3].
		int[] codes = { Display.KEY_DOWN, Display.KEY_LEFT, Display.KEY_UP, Display.KEY_RIGHT, Display.KEY_SELECT };
		VirtualPad vp = GameObject.Find("VirtualPad").GetComponent<VirtualPad>();
		// Runs until the battle ends, or for at most 2000 frames.
		for(int f = 0; f < 2000 && (bool)get(d, "buttle_on"); f++) {
			int code = 0;
			// At battle state 10 with buttle_me 1, select confirms the target.
			if((int)get(d, "buttle_s") == 10 && (int)get(d, "buttle_me") == 1) code = Display.KEY_SELECT;
			else if((bool)get(d, "bar_on") && (int)get(d, "bar_s") == 2 && (int)get(d, "bar_s2") == 1 && (float)get(d, "bar_startwait") <= 0) {
				int[][] icon = (int[][])get(d, "bar_icon");
				int i = (int)get(d, "bar_icon_index");
				// Presses the icon's direction when the active, unhit icon is within half of
				// bar_icon_range of position 5.
				if(i < icon.Length && icon[i][2] == 1 && icon[i][4] == 0 && Math.Abs(icon[i][0] - 5) <= (int)get(d, "bar_icon_range") / 2) code = codes[icon[i][3]];
			}
			// Presses for exactly one frame, then releases.
			if(code > 0) vp.vpadButtonDown(code);
			Player.frames(1);
			if(code > 0) vp.vpadButtonUp(code);
		}
	}

	// J7: ホームのダンジョン→階を選択（←+10、↑+1、→-10）で選んだ階に入り、選んだ階が残る
	[Fact]
	public void enterChosenFloorFromHome() {
		GameData g = home();
		g.fMax = 25;
		// From floor 1, ← ← ↑ → gives +10 +10 +1 −10, which is floor 12.
		keys("down down select wait:2 down select left left up right select");
		until(() => dan() != null);
		Assert.Equal((12, 12, Sene.DANGEON), (g.dangeonF, g.selectF, ((Sene)get(canvas(), "sn")).nextSene));
	}

	// J8: 歩くと床の道具を拾い、痛い床でHPが減る。7でミニマップ：全体（止まる）→なし→隅
	[Fact]
	public void walkPicksUpItemHurtsOnDamageFloorAndMinimapCycles() {
		GameData g = home();
		Dangeon d = enter(g, 1);
		MapChara p = g.p;
		int k = open(d), x = p.mapX + dx[k], y = p.mapY + dy[k];
		MapItem mi = d.mapItem.First(m => m != null && m.type == MapItem.T_ITEM);
		d.itemMap[mi.mapX][mi.mapY] = 0;
		mi.setPos(x, y);
		// Map value 4 marks the cell as the hurting floor.
		d.map[x][y] = 4;
		walk(k);
		Assert.Equal((x, y), (p.mapX, p.mapY));
		Assert.True(has(g, mi.item.id));
		Assert.True(p.hp < p.hpMax);
		keys("7");
		// The minimap cycles through modes 1, 2 and 0, and only mode 1 pauses the dungeon.
		Assert.Equal((1, true), ((int)get(d, "minimap_mode"), d.stop));
		keys("7");
		Assert.Equal((2, false), ((int)get(d, "minimap_mode"), d.stop));
		keys("7");
		Assert.Equal(0, (int)get(d, "minimap_mode"));
	}

	// J9: 剣で隣の敵に Select→対象で1はやめる（ゲージは残る）。対象を Select→バーぴったりで必殺（EfSpecialAttack）、撃破で経験値・レベルアップ・図鑑スコア・撃破数
	[Fact]
	public void attackWithFullBarShowsSpecialKillsAndLevelsUp() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		g.p.equip(new Item(g, 1, 1));
		MapChara e = foe(d, 1);
		// Chosen so that power + w_power minus the enemy's guard equals its hpMax.
		g.p.power = e.hpMax + e.getGard() - g.p.w_power;
		// One experience point short of level 2, so the kill levels the player up.
		g.p.expN = g.l.getExpNext(1) - 1;
		int kills = RankingSendData.getRankingSendData().op_kill;
		until(() => g.p.isUseAG());
		keys("select");
		until(() => (int)get(d, "buttle_s") == 10);
		// Pressing 1 at target selection cancels: the battle ends, the enemy is unhurt, and the
		// gauge stays usable.
		keys("1 wait:5");
		Assert.Equal((false, e.hpMax, true), ((bool)get(d, "buttle_on"), e.hp, g.p.isUseAG()));
		keys("select");
		bar(d);
		Assert.NotNull(get(d, "efhissatu"));
		Assert.Contains("ab_special", Host.played);
		Assert.Null(d.mapChara[2]);
		Assert.Equal((2, kills + 1), (g.p.lv, RankingSendData.getRankingSendData().op_kill));
		Assert.True(g.score > 0);
	}

	// J10: ソフトキー2と3でスキルを替え、ヒールでHP回復（SP消費）、盗むで敵の道具、探索ポイントで道具
	[Fact]
	public void skillsChangeHealStealAndSearch() {
		GameData g = home();
		Dangeon d = enter(g, 4);
		MapChara p = g.p;
		p.equip(new Item(g, 1, 1));
		p.equip(new Item(g, 61, 1));
		p.equip(new Item(g, 92, 1), 0);
		p.spMax = p.sp = 50;
		// soft2 selects skill 2, and 3 switches it to skill 11.
		keys("soft2 wait:2");
		Assert.Equal(2, p.skillID);
		keys("3 wait:2");
		Assert.Equal(11, p.skillID);
		p.hp = 1;
		until(() => p.isUseAG());
		keys("select");
		until(() => !d.stop);
		// The heal refills HP and costs getSkill(11, 4) SP.
		Assert.Equal((p.hpMax, 50 - g.l.getSkill(11, 4)), (p.hp, p.sp));
		keys("3 wait:2 3 wait:2");
		Assert.Equal(2, p.skillID);
		MapChara e = foe(d, 1);
		// Column 16 of enemy 1's data row is set to "100" before the steal.
		g.l.enemy.First(r => r != null && r[0] == "1")[16] = "100";
		until(() => p.isUseAG());
		keys("select");
		until(() => !d.stop);
		Assert.True(has(g, g.l.getEnemy(1, 14)));
		Assert.Equal(1, e.e_steel);
		d.mapC[e.mapX][e.mapY] = 0;
		d.mapChara[2] = null;
		SerchPoint sp = d.serchPoint.First(s => s != null);
		// A large search value, so the search point yields an item; the cell then becomes plain
		// floor (2).
		p.serch = 999;
		p.setPos((int)get(sp, "mapX"), (int)get(sp, "mapY"));
		int n = g.itemNum;
		until(() => p.isUseAG());
		keys("select");
		until(() => !d.stop);
		Assert.True(g.itemNum > n);
		Assert.Equal(2, d.map[p.mapX][p.mapY]);
	}

	// J11: カギ付き階段はカギなしだと進めない。カギを使う→はい→進むで次の階（カギは消える）。オーブをはめると階段が出る
	[Fact]
	public void lockedStairsNeedKeyAndOrbMakesStairs() {
		GameData g = home();
		Dangeon d = enter(g, 6);
		MapChara p = g.p;
		MapItem steps = d.mapItem.First(m => m != null && m.type == MapItem.T_STEPS);
		d.itemMap[steps.mapX][steps.mapY] = 0;
		// Stairs at level 1 are put under the player; with no key, select leaves the floor
		// unchanged.
		steps.stepsLv = 1;
		steps.setPos(p.mapX, p.mapY);
		keys("select");
		until(() => !d.stop);
		Assert.Equal(6, g.dangeonF);
		MapItem orb = d.mapItem.First(m => m != null && m.type == MapItem.T_ITEM);
		orb.makeOrb(((Image[])get(d, "img_sys"))[4], 1, 0);
		d.itemMap[orb.mapX][orb.mapY] = 0;
		int k = open(d);
		orb.setPos(p.mapX + dx[k], p.mapY + dy[k]);
		// Item 270 is used up when placed in the orb stand.
		g.addItem(new Item(g, 270, 1));
		walk(k);
		keys("select wait:10 select");
		until(() => !d.stop);
		Assert.True(orb.orbOn);
		Assert.False(has(g, 270));
		Assert.Equal(2, d.mapItem.Count(m => m != null && m.type == MapItem.T_STEPS));
		// Steps back the opposite way, (k + 2) % 4, onto the stairs cell.
		walk((k + 2) % 4);
		g.addItem(new Item(g, 260, 1));
		// With key 260, the key is used, yes is chosen and the player goes on; the key is
		// consumed, and floor and fMax both become 7.
		keys("select wait:10 select wait:10 select");
		until(() => g.dangeonF == 7 && d.scene == Dangeon.S_MAIN);
		Assert.Equal((7, 7, false), (g.dangeonF, g.fMax, has(g, 260)));
	}

	// J12/J15: リングメニューのステータス（←→でページ、閉じる）、脱出でホームへ。鞄はそのまま、階は進まない
	[Fact]
	public void ringMenuStatusPagesAndEscapeKeepsBag() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		g.addItem(new Item(g, 121, 1));
		// soft1 opens the ring menu; left, then select, opens the status page.
		keys("soft1 wait:30 left wait:10 select wait:2");
		object menu = get(d, "menu");
		MenuStatus st = (MenuStatus)get(menu, "homesub");
		Assert.Equal("シロ Lv1", ((string[])get(st, "status"))[0]);
		keys("right");
		Assert.Equal(1, (int)get(st, "page"));
		keys("soft1 wait:5");
		Assert.True(st.isEnd());
		// Going right twice in the ring menu and selecting there escapes to Home on floor 2
		// without a game over.
		keys("right wait:10 right wait:10 select");
		until(() => dan() == null);
		Assert.Equal((Sene.HOME, 2, false), (((Sene)get(canvas(), "sn")).nextSene, g.dangeonF, g.gameover));
		Assert.True(has(g, 121));
	}

	// J13: メニューの道具→薬草→使うでHP回復、道具は消える
	[Fact]
	public void useHerbFromRingMenu() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		g.addItem(new Item(g, 121, 1));
		g.p.hp = 1;
		keys("soft1 wait:30 select wait:2 down select down select");
		until(() => !d.stop && g.useItem == null, 200);
		Assert.Equal((g.p.hpMax, false), (g.p.hp, has(g, 121)));
	}

	// J13: 道具の効果（小種類）：HP・SP・ランプ・痛い床よけ・ゲージ速度・能力アップ。復活の葉はメニューから使えない
	[Fact]
	public void itemEffectsByKind() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		MapChara p = g.p;
		// Uses a fresh count-2 item, then waits two frames for its effect.
		Func<int, Item> use = id => { Item it = new Item(g, id, 2); g.setUseItem(it); Player.frames(2); return it; };
		p.hp = p.sp = 1;
		// The maximums are raised to 999 so the gains are not capped.
		p.hpMax = p.spMax = 999;
		Assert.Equal(1 + use(121).getP(), p.hp);
		Assert.Equal(1 + use(122).getP(), p.sp);
		Assert.Equal(use(124).getP(), g.lamp);
		Item boots = use(152);
		Assert.Equal((boots.getP(), g.l.getItem(boots, 20)), (g.poison, g.poisonP));
		Item wind = use(163);
		Assert.Equal(g.l.getItem(wind, 20), p.m_acSpeed);
		Assert.InRange(p.m_acSpeedTime, 1, wind.getP() * 40);
		int power = p.power;
		Item meat = use(183);
		Assert.Equal(power + meat.getP(g.l.getItem(meat, 21)), p.power);
		g.addItem(new Item(g, 123, 1));
		keys("soft1 wait:30 select wait:2 down select down select wait:2");
		// Item 123 is rejected from the menu with this message.
		Assert.Equal("このアイテムは使えない！", get(get(get(d, "menu"), "homesub"), "info_mes"));
	}

	// J29: 倒れるとお墓→ホームで「鞄の中身がすっからかんだ…」と鞄が空に。復活の葉があれば代わりに復活する
	[Fact]
	public void gameOverEmptiesBagAtHomeUnlessRevived() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		g.addItem(new Item(g, 123, 1));
		// Holding item 123 at HP 0, the player revives within 2 frames and the item is used up.
		g.p.hp = 0;
		Player.frames(2);
		Assert.Equal((Dangeon.S_MAIN, false), (d.scene, has(g, 123)));
		Assert.True(g.p.hp > 0);
		// Item 121 does not revive, so this time the run ends, the bag is emptied at Home, and one
		// game over is counted.
		g.addItem(new Item(g, 121, 1));
		g.p.hp = 0;
		until(() => dan() == null);
		Player.frames(5);
		Assert.Equal(0, g.itemNum);
		Assert.False(g.gameover);
		Assert.Equal(1, RankingSendData.getRankingSendData().op_over);
	}

	// 盾の属性が敵の攻撃属性と同じなら、敵からのダメージ（攻撃・魔法）が半分になる。属性なし（0）の盾は属性なしの敵にも効かない
	[Fact]
	public void shieldOfEnemyElementHalvesDamage() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		MapChara p = g.p;
		// コウモリ(攻撃属性1)と勇者の盾(属性1)は半分、スライム(0)と木の盾(0)はそのまま
		foreach((int enemy, int shield, int half) c in new[] { (2, 57, 50), (1, 31, 100) }) {
			MapChara e = foe(d, c.enemy);
			e.power = 1000;
			p.equip(new Item(g, c.shield, 1));
			foreach(bool magic in new[] { false, true }) {
				e.skillID = magic ? 13 : 1;
				int gard = magic ? p.getGardm() : p.getGard();
				// Expected damage is 1000 × percent / 100 minus the guard, for example 500 minus
				// the guard for the shield that halves damage.
				Assert.Equal(1000 * c.half / 100 - gard, call(d, magic ? "calcDamageEnemyToPlayerByMagic" : "calcDamageEnemyToPlayer", e, p, false));
			}
			d.mapC[e.mapX][e.mapY] = 0; // 次の敵も同じ床に（行き止まりでも置ける）
		}
	}

	// カギとオーブはその階段・台座のLv（基本値）で見つかり、複数あれば道具Lvの低い方。経験値でレベルアップ、上限99で止まる
	[Fact]
	public void keyOrbLevelsAndLevelUp() {
		GameData g = home();
		Dangeon d = enter(g, 2);
		// haveKey(1) finds nothing; haveKey(2) returns the level-1 copy of 261 rather than the
		// level-3 one.
		g.addItem(new Item(g, 261, 3));
		g.addItem(new Item(g, 261, 1));
		g.addItem(new Item(g, 271, 1));
		Assert.Null(g.haveKey(1));
		Assert.Equal((261, 1), (g.haveKey(2).id, g.haveKey(2).lv));
		Assert.Null(g.haveOrb(1));
		Assert.Equal(271, g.haveOrb(2).id);
		MapChara p = g.p;
		int hp = p.hpMax;
		p.hp = 1;
		// Exactly getExpNext(1) experience gives level 2, leaves 0 toward the next level, raises
		// hpMax and refills HP.
		p.addExp(g.l.getExpNext(1));
		Assert.Equal((2, 0), (p.lv, p.expN));
		Assert.True(p.hpMax > hp && p.hp == p.hpMax);
		// At level 99, extra experience does not raise the level.
		p.lv = 99;
		p.addExp(99999);
		Assert.Equal(99, p.lv);
	}

	// 次の階：100Fの先はスコア164000以上で101F（101F出現）、足りなければ100Fのまま。最深階と錬金枠が増える
	[Fact]
	public void nextFloorRules() {
		GameData g = home();
		g.dangeonF = 20;
		// From floor 20, the player goes to 21, fMax follows, and the alchemy count becomes 2.
		g.nextF();
		Assert.Equal((21, 21, 2), (g.dangeonF, g.fMax, g.alchemyNum));
		g.dangeonF = 100;
		// From floor 100, with a low score, the floor stays at 100; at a score of 164000, it goes
		// to 101 and addDangeon200 is set.
		g.nextF();
		Assert.Equal((100, 0), (g.dangeonF, g.addDangeon200));
		g.score = 164000;
		g.nextF();
		Assert.Equal((101, 1), (g.dangeonF, g.addDangeon200));
	}

	// 101F より先へ行ったことがあれば、100F から登り直しても 101F へ進む（101F出現はもう出ない）
	[Fact]
	public void pastFloor100ClimbsOnFrom100() {
		GameData g = home();
		g.fMax = 150;
		g.dangeonF = 100;
		// With fMax above 100, floor 100 leads to 101 without setting addDangeon200.
		g.nextF();
		Assert.Equal((101, 150, 0), (g.dangeonF, g.fMax, g.addDangeon200));
	}

	// 技のアニメ（AnimeSys）：音のない技は前の技の音を鳴らさない。合図の音は層の数によらずその時に1度。
	// キーの間は少しずつ動き・拡がり、拡がっても中心は動かない（赤い 8x8×4コマの画像で見る）
	[Fact]
	public void animeSoundsOncePerCueAndTweensAroundCenter() {
		Game.reset();
		// AnimeSys needs a GameData object and a PixelDraw screen before it can play.
		new GameObject("GameData").AddComponent<My.GameData>();
		PixelDraw.drawStart(new GameObject("Screen").AddComponent<UnityEngine.UI.Image>());
		Graphics g = new Graphics();
		AnimeSys a = new AnimeSys(g, new EvteDor.MySound());
		int[][] pos = { new[] { 120, 120 } };
		// Animation 1 plays "damage" on its first draw; animation 9, run to the end, plays
		// nothing.
		a.anime(1, pos);
		a.draw();
		Assert.Contains("damage", Host.played);
		Host.played.Clear();
		a.anime(9, pos);
		while(!a.isEnd()) a.draw();
		Assert.Empty(Host.played);

		// Builds a resource root with a test animation a30 that uses an 8×32 red image and the
		// real damage sound.
		string real = Host.resourcesRoot, dir = Directory.CreateTempSubdirectory().FullName, root = dir + "/EvteDor/res_fix/";
		Directory.CreateDirectory(root + "data/anime");
		Directory.CreateDirectory(root + "img/dangeon/anime");
		Directory.CreateDirectory(root + "sound/se");
		File.Copy(real + "/EvteDor/res_fix/sound/se/damage.wav", root + "sound/se/damage.wav");
		Texture2D red = new Texture2D(8, 32);
		red.SetPixels(Enumerable.Repeat(new Color(1, 0, 0), 8 * 32).ToArray());
		File.WriteAllBytes(root + "img/dangeon/anime/testred.png", red.EncodeToPNG());
		File.WriteAllText(root + "data/anime/a30.dat", "test\n30\n0\ntestred.gif,1,4,1,0\ndamage.mld,1\n" +
			"0,0,1,0,0,100,100,1;0,20,1,10,0,300,100,0;1,10,1,-200,0,100,100,0\n0,1;10,1;25,1\n");
		Host.resourcesRoot = dir;
		try {
			a.anime(30, pos);
			for(int i = 0; i < 10; i++) a.draw();
			// After 10 draws, the screen is cleared to black and one frame is drawn, so only this
			// frame's red remains.
			g.setColor(Color.black);
			g.fillRect(0, 0, 240, 240);
			a.draw();
			PixelDraw.end();
			// Texture rows count up from the bottom of the 240-pixel screen, so row 239 − y is
			// screen y.
			bool at(int x, int y) { return PixelDraw.tex.GetPixel(x, 239 - y) == new Color(1, 0, 0); }
			// The red covers x 117–132 and y 112–127, 16 pixels each way.
			Assert.Equal((false, true, true, false), (at(116, 120), at(117, 120), at(132, 120), at(133, 120)));
			Assert.Equal((false, true, true, false), (at(120, 111), at(120, 112), at(120, 127), at(120, 128)));
			// Two damage cues have sounded after 11 draws, and a third by the end.
			Assert.Equal(2, Host.played.Count(p => p == "damage"));
			while(!a.isEnd()) a.draw();
			Assert.Equal(3, Host.played.Count(p => p == "damage"));
		} finally {
			// Puts the real resource root back, even if an assertion fails.
			Host.resourcesRoot = real;
		}
	}
}
