/*
 * Tests cover save persistence across a simulated restart, medals, and pixel drawing. `start`
 * rebuilds the game objects in restart order. Passing true points Host.dataFolder at a new temp
 * folder; passing false keeps the folder, so the new GameData sees what the previous run saved.
 * Drawing checks read PixelDraw.tex back through `at`, which flushes pending drawing and flips y.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DojaTests {
	// 起動（再起動）: My.GameData、画面のGraphics、ゲームのGameDataの順（commonCanvasと同じ）
	static GameData start(bool fresh) {
		// Static state is cleared before anything is built, so objects from an earlier test cannot
		// leak into this start.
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
		// saveari is 0 in an empty data folder and becomes 1 after the restart at 25, because
		// save() has written to the same folder.
		Assert.Equal(0, gd.saveari);
		gd.gold = 1234;
		gd.addItem(new Item(gd, 1, 3));
		gd.save();
		// fresh=false keeps Host.dataFolder, so this behaves as a restart rather than a new
		// install.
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
		// The medal is visible through a new MyMedal immediately, before any save.
		Assert.Equal(2, new MyMedal().getNum());
		gd.save();
		start(false);
		Assert.Equal(2, new MyMedal().getNum());
		// The purchased count stays 0 when medals come from addMedal.
		Assert.Equal(0, new MyMedal().getPurchaseNum());
	}

	// 1フレーム: fillRectがPixelDrawの画面に描かれ、unlockでテクスチャに届く
	[Fact]
	public void frameReachesTexture() {
		Game.reset();
		PixelDraw.drawStart(new GameObject("Screen").AddComponent<UnityEngine.UI.Image>());
		Graphics g = new Graphics();
		EvteDor.MySound so = new EvteDor.MySound();
		// Building tempMain is enough to draw one frame. Pixel (5,5) is then expected to have red
		// and blue at 50/255, compared to three decimal places.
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
		// Even with the bounds reversed, every result falls in 5..9, so the upper value is never
		// returned. With equal bounds at 64, that value is returned.
		for(int i = 0; i < 50; i++) Assert.InRange(w.randomRange(10, 5), 5, 9);
		Assert.Equal(7, w.randomRange(7, 7));
	}

	// 画面（テクスチャの上の行がy=0）の色
	static Color at(int x, int y) { PixelDraw.end(); return PixelDraw.tex.GetPixel(x, 239 - y); }
	/// <summary>
	/// On failure, the message shows the color that was actually read.
	/// </summary>
	static void near(Color want, Color got) { Assert.True(want == got, got.ToString()); }
	static Image image(params Color[] row) {
		Image img = Image.createImage(row.Length, 1);
		// The colors fill a one-row image in order, so row[0] is x=0.
		row.CopyTo(img.imgset.colors, 0);
		return img;
	}

	// 不透明な画像も左右反転・色付けで描け、幅の違うバッファにはその行へ描き、半透明はバッファの色と混ぜる
	[Fact]
	public void opaqueImageFlipsTintsAndBufferRowsBlend() {
		Game.reset();
		PixelDraw.drawStart(new GameObject("Screen").AddComponent<UnityEngine.UI.Image>());
		Graphics g = new Graphics();
		Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1), green = new Color(0, 1, 0);
		Image img = image(red, blue);
		// With horizontal flip, the red-blue image lands as blue at x=0 and red at x=1. The mode
		// is reset before reading so later draws are not flipped.
		g.setFlipMode(Graphics.FLIP_HORIZONTAL);
		g.drawImage(img, 0, 0);
		g.setFlipMode(Graphics.FLIP_NONE);
		near(blue, at(0, 0));
		near(red, at(1, 0));
		// The same two-pixel row is drawn at y=1 with a green tint. Both pixels become green
		// whatever their own color.
		PixelDraw.pixelDraw(img.imgset.colors, 0, 1, 2, 1, 1F, green);
		near(green, at(0, 1));
		near(green, at(1, 1));

		g.setColor(Color.white);
		g.fillRect(0, 0, 240, 240);
		Image buf = Image.createImage(8, 2);
		Graphics bg = buf.getGraphics();
		bg.drawImage(img, 0, 0);
		// In the 8x2 buffer, y=0 starts at index 8 (width×1). Rows are therefore stored bottom-up,
		// like the screen texture, and the image lands unflipped.
		Assert.Equal(new[] { red, blue }, buf.imgset.colors[8..10]);
		// The buffer is cleared before blending. Half-alpha red over it gives (0.5,0,0) at x=0..1.
		bg.bufPixelClear();
		bg.setColor(new Color(1, 0, 0, 0.5f));
		bg.fillRect(0, 0, 2, 1);
		img.setAlpha(0.5f);
		// The image drawn at alpha 0.5 halves each pixel: red→dark and blue→darkBlue at x=2,3.
		// Scaling it to width 4 at x=4 doubles each pixel, giving dark, dark, darkBlue, darkBlue.
		bg.drawImage(img, 2, 0);
		bg.drawScaledImage(img, 4, 0, 4, 1, 0, 0, 2, 1);
		Color dark = new Color(0.5f, 0, 0), darkBlue = new Color(0, 0, 0.5f);
		Color[] want = { dark, dark, dark, darkBlue, dark, dark, darkBlue, darkBlue };
		for(int i = 0; i < 8; i++) near(want[i], buf.imgset.colors[8 + i]);
	}

	// 画像の表：3枚読んで真ん中を破棄しても、前後の画像はそのまま使われる。描き始めるたびに前の画面テクスチャは消える。アルファ込みの合成
	[Fact]
	public void imageListTexturesAndAlphaBlend() {
		Game.reset();
		new Graphics();
		tips_Doja3_draw d = new tips_Doja3_draw();
		string[] names = { "sys_volume.gif", "img/select.gif", "img/title/window.png" };
		// The image table is emptied first, so the loads below start from a known state.
		PixelDraw.imgDisposeAll();
		Image[] imgs = Array.ConvertAll(names, d.load_image);
		imgs[1].dispose();
		// Disposing the middle image leaves the first and last entries shared: reloading the same
		// name returns the same imgset.
		Assert.Same(imgs[0].imgset, d.load_image(names[0]).imgset);
		Assert.Same(imgs[2].imgset, d.load_image(names[2]).imgset);

		UnityEngine.UI.Image screen = new GameObject("Screen").AddComponent<UnityEngine.UI.Image>();
		PixelDraw.drawStart(screen);
		Texture2D first = PixelDraw.tex;
		// A second drawStart followed by one frame destroys the first texture. Unity's bool
		// conversion reports destroyed objects as false.
		PixelDraw.drawStart(screen);
		Host.frame();
		Assert.False(first);
		Assert.True(PixelDraw.tex);
		Assert.Same(PixelDraw.tex, screen.material.mainTexture);

		// Red at alpha 0.25 over blue gives r=0.25 and b=0.75. Two fully transparent colors blend
		// to transparent black.
		near(new Color(0.25f, 0, 0.75f), PixelDraw.getBlendColorA(new Color(0, 0, 1), new Color(1, 0, 0, 0.25f)));
		near(new Color(0, 0, 0, 0), PixelDraw.getBlendColorA(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0)));
	}
}
