using System.IO;
using UnityEngine;
using Xunit;

public class DojaTests {
	// 起動（再起動）: My.GameData、画面のGraphics、ゲームのGameDataの順（commonCanvasと同じ）
	static GameData start(bool fresh) {
		Game.reset();
		if(fresh) Host.dataFolder = Directory.CreateTempSubdirectory().FullName;
		new GameObject("GameData").AddComponent<My.GameData>();
		new Graphics();
		return new GameData(new EvteDor.MySound());
	}

	// J2: セーブはスクラッチパッド(My.GameData.sp)からsave2に届き、再起動後のつづきからで読める
	[Fact]
	public void gameSaveSurvivesRestart() {
		GameData gd = start(true);
		Assert.Equal(0, gd.saveari);
		gd.gold = 1234;
		gd.addItem(new Item(gd, 1, 3));
		gd.save();
		gd = start(false);
		Assert.Equal(1, gd.saveari);
		gd.load();
		Assert.Equal(1234, gd.gold);
		Assert.Equal(1, gd.item[0].id);
		Assert.Equal(3, gd.item[0].lv);
	}

	// メダルはMyMedal(My.GameDataのセーブデータ)に入り、セーブ後の再起動でも残る
	[Fact]
	public void medalReachesMyMedalAndSurvivesSave() {
		GameData gd = start(true);
		gd.addMedal(2);
		Assert.Equal(2, new MyMedal().getNum());
		gd.save();
		start(false);
		Assert.Equal(2, new MyMedal().getNum());
		Assert.Equal(0, new MyMedal().getPurchaseNum());
	}

	// 1フレーム: fillRectがPixelDrawの画面に描かれ、unlockでテクスチャに届く
	[Fact]
	public void frameReachesTexture() {
		Game.reset();
		PixelDraw.drawStart(new GameObject("Screen").AddComponent<UnityEngine.UI.Image>());
		Graphics g = new Graphics();
		EvteDor.MySound so = new EvteDor.MySound();
		new tempMain(new Sene(), g, new Keys(), new commonVolumeDraw(g, so), null, so, new Frame());
		Color c = PixelDraw.tex.GetPixel(5, 5);
		Assert.Equal(50 / 255f, c.r, 3);
		Assert.Equal(50 / 255f, c.b, 3);
	}

	// CLDCの道具：アニメの往復表(4コマは0,1,2,3,2,1)、範囲の乱数(逆順でも範囲内、同じ値ならその値)
	[Fact]
	public void tableAnimeAndRandomRange() {
		tips_CLDC1_work w = new tips_CLDC1_work();
		Assert.Equal(new[] { 0, 1, 2, 3, 2, 1 }, w.table_anime(4));
		for(int i = 0; i < 50; i++) Assert.InRange(w.randomRange(10, 5), 5, 9);
		Assert.Equal(7, w.randomRange(7, 7));
	}
}
