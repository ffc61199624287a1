/*
 * These tests check scene components by adding them to bare GameObjects, setting their Inspector
 * fields and stepping Host.frame. Frames run at 40 per second, and frames(seconds) turns seconds
 * into frame counts. reset clears game state and sets the platform and frame rate before each
 * test. Dispose restores Host.resourcesRoot and the platform, because some tests point resources
 * at temp folders. png writes small images so that components that load resources get known
 * pixels. A few tests start the "main" scene to reach components placed there.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UImage = UnityEngine.UI.Image;

// シーンやプレハブに置かれる部品：GameObject に付けて Inspector の値を入れ、エンジンの代役でフレームを回して値を読む（40fps）
public class ComponentsTests : IDisposable {
	static GameObject ob(string name = "ob") {
		return new GameObject(name);
	}
	/// <summary>
	/// Steps seconds × 40 frames; for example, 0.25 s is 10 frames.
	/// </summary>
	static void frames(float seconds) {
		for(int i = 0; i < seconds * 40; i++) Host.frame();
	}
	/// <summary>
	/// Captured once when the class loads, so Dispose can put back the real resource folder after a
	/// test redirects it.
	/// </summary>
	static readonly string resources = Host.resourcesRoot;
	/// <summary>
	/// xUnit calls Dispose after each test, because the class implements IDisposable.
	/// </summary>
	public void Dispose() {
		Host.resourcesRoot = resources;
		Host.platform = RuntimePlatform.WindowsPlayer;
	}
	static void reset() {
		Game.reset();
		Host.platform = RuntimePlatform.WindowsPlayer;
		Application.targetFrameRate = 40;
	}
	/// <summary>
	/// A 1×1 sprite, used where the test only compares which sprite object is shown.
	/// </summary>
	static Sprite sprite() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); }
	/// <summary>
	/// Writes a w×h PNG whose first row and first column are black and whose other pixels are c; in
	/// a 2×2 image, indices 0, 1 and 2 are black and index 3 is c.
	/// </summary>
	static void png(string file, int w, int h, Color c) {
		Texture2D t = new Texture2D(w, h);
		Color[] px = t.GetPixels();
		for(int i = 0; i < px.Length; i++) px[i] = i % w == 0 || i < w ? Color.black : c;
		t.SetPixels(px);
		// Creates the parent folders first, since the callers write into nested resource paths.
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, t.EncodeToPNG());
	}

	// 拡大・縮小で現れ消える：終わると元の大きさで自分を外す（縮んで消えるものは GameObject ごと）
	[Fact]
	public void fadesEndAtTheirSize() {
		reset();
		GameObject big = ob(), small = ob(), thin = ob(), outThin = ob(), lost = ob();
		big.AddComponent<GOEffectFadeInBigToNormal>();
		small.transform.localScale = Vector3.zero;
		small.AddComponent<GOEffectFadeInSmallToNormal>();
		thin.AddComponent<GOEffectFadeInThinToNormal>();
		outThin.AddComponent<GOEffectFadeOutNormalToThin>();
		lost.AddComponent<GOEffectSmallLost>();
		// 0.25 s is 10 frames, partway through every effect, so each scale is still between its
		// start and end.
		frames(0.25f);
		Assert.InRange(big.transform.localScale.x, 1.5f, 1.9f);
		Assert.InRange(small.transform.localScale.x, 0.2f, 0.3f);
		Assert.InRange(thin.transform.localScale.y, 0.4f, 0.6f);
		Assert.InRange(outThin.transform.localScale.y, 0.4f, 0.6f);
		Assert.InRange(lost.transform.localScale.x, 0.7f, 0.8f);
		// After 1.35 s in total, every effect has finished.
		frames(1.1f);
		Assert.Equal(Vector3.one, big.transform.localScale);
		Assert.Equal(Vector3.one, small.transform.localScale);
		Assert.Equal(Vector3.one, thin.transform.localScale);
		// The fade-out ends at 0.1 scale on all axes, not at 1.
		Assert.Equal(Vector3.one * 0.1f, outThin.transform.localScale);
		Assert.Null(big.GetComponent<GOEffectFadeInBigToNormal>());
		Assert.Null(small.GetComponent<GOEffectFadeInSmallToNormal>());
		Assert.Null(thin.GetComponent<GOEffectFadeInThinToNormal>());
		Assert.Null(outThin.GetComponent<GOEffectFadeOutNormalToThin>());
		// Unity's bool conversion on a destroyed object gives false, so this shows the object was
		// destroyed.
		Assert.False(lost);
	}

	// 移動：元の位置へ戻って外れる、流れ去って消える、テロップの折り返し、RectTransform の開閉
	[Fact]
	public void movesReachTheirEnds() {
		reset();
		GameObject scrollIn = ob(), scrollOut = ob(), ticker = ob();
		scrollIn.AddComponent<GOEffectInScroll>();
		// init(100) gives the scroll-out effect its setting before the first frame.
		scrollOut.AddComponent<GOEffectScrollOut>().init(100);
		TextScroll ts = ticker.AddComponent<TextScroll>();
		ts.startX = 300;
		ts.endX = -300;
		GameObject panel = ob();
		((RectTransform)panel.transform).anchoredPosition = new Vector2(0, 100);
		RectTransformMove move = panel.AddComponent<RectTransformMove>();
		move.startPos = new Vector2(0, -500);
		// One frame: the scroll-in has moved 5/40 from 0.5, so x is 0.375, and the panel has
		// jumped to startPos.
		Host.frame();
		Assert.Equal(0.5f - 5 / 40f, scrollIn.transform.position.x, 3);
		Assert.Equal(new Vector2(0, -500), ((RectTransform)panel.transform).anchoredPosition);
		move.open();
		// 0.2 s is 8 frames, enough for the scroll-in to finish and remove itself, while the other
		// moves are still underway.
		frames(0.2f);
		Assert.True(scrollIn.GetComponent<GOEffectInScroll>() == null && scrollIn.transform.position == Vector3.zero);
		Assert.InRange(scrollOut.transform.position.x, 0.15f, 0.25f);
		Assert.InRange(((RectTransform)ticker.transform).anchoredPosition.x, -30, -10);
		Assert.InRange(((RectTransform)panel.transform).anchoredPosition.y, -320, -280);
		frames(0.5f);
		// After 0.7 s in total, the panel has opened to the anchoredPosition it had before the
		// component was added.
		Assert.Equal(new Vector2(0, 100), ((RectTransform)panel.transform).anchoredPosition);
		move.close();
		frames(1);
		// close moves the panel back to startPos within one second.
		Assert.Equal(new Vector2(0, -500), ((RectTransform)panel.transform).anchoredPosition);
		Assert.False(scrollOut);
		frames(2);
		// The ticker wraps around instead of leaving, so it stays between endX and startX.
		Assert.InRange(((RectTransform)ticker.transform).anchoredPosition.x, -300, 300);
	}

	// 跳ねる・揺れる・震える・上下：範囲の中を動き、終わると元の位置へ
	[Fact]
	public void bouncesStayInRangeAndReturn() {
		reset();
		GameObject jump = ob(), shake = ob(), vib = ob(), updown = ob();
		GOEffectJump j = jump.AddComponent<GOEffectJump>();
		GOEffectShake s = shake.AddComponent<GOEffectShake>();
		s.time = 1;
		vib.AddComponent<GOEffectVibration>();
		updown.AddComponent<GOEffectUpDown>().speed = 100;
		Host.frame();
		// GOEffectJump does nothing until start() is called.
		Assert.False(j.enabled);
		j.start();
		float top = 0, shakeMax = 0, vibMax = 0, upMax = 0;
		// Records the largest offset of each effect over 30 frames (0.75 s).
		for(int i = 0; i < 30; i++) {
			Host.frame();
			top = Math.Max(top, jump.transform.position.y);
			shakeMax = Math.Max(shakeMax, Math.Abs(shake.transform.localPosition.y));
			vibMax = Math.Max(vibMax, Math.Abs(vib.transform.position.x));
			upMax = Math.Max(upMax, updown.transform.localPosition.y);
		}
		// The jump peaks at a height of 1.
		Assert.Equal(1, top, 3);
		Assert.InRange(shakeMax, 0.4f, 0.5f);
		Assert.InRange(vibMax, 0.005f, 0.011f);
		Assert.Equal(0.5f, upMax);
		// After 3 more seconds, every effect has stopped and put its object back at the origin.
		frames(3);
		Assert.False(j.enabled);
		Assert.Equal(Vector3.zero, jump.transform.position);
		Assert.Equal(Vector3.zero, shake.transform.localPosition);
		Assert.Equal(Vector3.zero, vib.transform.position);
		Assert.False(vib.GetComponent<GOEffectVibration>().enabled);
	}

	// 回転：回り続けて stop で元の向きへ戻る、範囲を往復、シーンの歯車ボタンは押すと1.5秒だけ回る
	[Fact]
	public void rotationsTurnAndStop() {
		reset();
		// The "main" scene supplies the SettingButton, whose icon turns when clicked.
		Player.start("main");
		GameObject spin = ob(), swing = ob(), icon = GameObject.Find("SettingButton");
		GOEffectRotate r = spin.AddComponent<GOEffectRotate>();
		GOEffectRotateRe re = swing.AddComponent<GOEffectRotateRe>();
		re.speed = 40;
		Host.frame();
		Assert.Equal(0, icon.transform.rotation.eulerAngles.z);
		Player.feed("click:SettingButton");
		int turns = 0;
		for(int i = 0; i < 80; i++) {
			Host.frame();
			float y = swing.transform.rotation.eulerAngles.y;
			// Counts the frames where the swing reaches an end of its range: 10°, or −10°, which
			// eulerAngles shows as 350°.
			if(Math.Abs(y - 10) < 0.01f || Math.Abs(y - 350) < 0.01f) turns++;
			// i == 39 is after 40 frames (1 s); the spinner and the clicked icon have both turned
			// about 30–32°.
			if(i == 39) {
				Assert.InRange(spin.transform.rotation.eulerAngles.y, 30, 32);
				Assert.InRange(icon.transform.rotation.eulerAngles.z, 30, 32);
			}
			// The swing never goes past ±10°.
			Assert.True(y <= 10.01f || y >= 349.99f);
		}
		// The swing hit an end of its range four times in 80 frames.
		Assert.Equal(4, turns);
		// After stop(), the spinner turns back to 0°; by then the icon's 1.5 s spin has also
		// ended.
		r.stop();
		frames(12);
		Assert.Equal(0, spin.transform.rotation.eulerAngles.y, 1);
		Assert.Equal(0, icon.transform.rotation.eulerAngles.z, 1);
		// One more second shows the spinner stays at 0°.
		frames(1);
		Assert.Equal(0, spin.transform.rotation.eulerAngles.y, 1);
	}

	// 点滅：色・透明度が目標との間を往復し、止めると元へ。文字は表示を切り替え、シーンの十字キーはタップしたところだけ光る
	[Fact]
	public void blinksGoBackAndForth() {
		reset();
		GameObject sr = ob(), img = ob(), group = ob(), alpha = ob(), text = ob();
		SpriteRenderer sprite = sr.AddComponent<SpriteRenderer>();
		SpriteEffect.BlinkColor bc = sr.AddComponent<SpriteEffect.BlinkColor>();
		// rgba holds 0–255 values; the target is red, so from white the green channel swings
		// between 1 and 0 while red stays 1.
		bc.rgba = new int[] { 255, 0, 0, 255 };
		UImage image = img.AddComponent<UImage>();
		UIImageEffectBlinkColor ibc = img.AddComponent<UIImageEffectBlinkColor>();
		ibc.rgba = new int[] { 0, 0, 0, 0 };
		// stopTime 1 makes the image blink stop after one second.
		ibc.stopTime = 1;
		group.AddComponent<UIEffectBlink>();
		UImage alphaImage = alpha.AddComponent<UImage>();
		alpha.AddComponent<UIImageEffectBlink>().speed = 4;
		UITextEffectBlink tb = text.AddComponent<UITextEffectBlink>();
		tb.target = text.AddComponent<Text>();
		Host.frame();
		float redMin = 1, redMax = 0, imgMin = 1, groupMin = 1, alphaMin = 1, alphaMax = 0;
		int textSwitches = 0;
		bool shown = true;
		for(int i = 0; i < 38; i++) {
			Host.frame();
			redMin = Math.Min(redMin, sprite.color.g);
			// Only frames after 20 count toward redMax, so a value of 1 proves green came back up
			// rather than showing the starting white.
			redMax = Math.Max(redMax, i > 20 ? sprite.color.g : 0);
			imgMin = Math.Min(imgMin, image.color.a);
			groupMin = Math.Min(groupMin, group.GetComponent<CanvasGroup>().alpha);
			// The first 11 frames are skipped, so alphaMin shows that alpha dips to 0 on a later
			// frame.
			alphaMin = Math.Min(alphaMin, i > 10 ? alphaImage.color.a : 1);
			alphaMax = Math.Max(alphaMax, alphaImage.color.a);
			// Counts each time the text's enabled flag flips; 38 frames give 3 flips.
			if(tb.target.enabled != shown) { shown = !shown; textSwitches++; }
		}
		Assert.Equal(new float[] { 0, 1 }, new[] { redMin, redMax });
		Assert.Equal(1, sprite.color.r);
		Assert.Equal(0, imgMin);
		// The test never adds a CanvasGroup, so the one read here comes with UIEffectBlink.
		Assert.InRange(groupMin, 0.02f, 0.1f);
		Assert.InRange(group.GetComponent<CanvasGroup>().alpha, 0.02f, 0.1f);
		Assert.Equal(new float[] { 0, 1 }, new[] { alphaMin, alphaMax });
		Assert.Equal(3, textSwitches);
		// After 47 frames in total, more than stopTime's 40 frames, the image is white again.
		frames(0.2f);
		Assert.Equal(Color.white, image.color);
		// stop() restores white at once, and the colour stays white on later frames.
		bc.stop();
		Assert.Equal(Color.white, sprite.color);
		frames(0.2f);
		Assert.Equal(Color.white, sprite.color);
		Assert.InRange(group.GetComponent<CanvasGroup>().alpha, 0.3f, 0.45f);
		// 十字キー（上・下・左・右・決定）：押している間は光り、離すと薄れる
		Player.start("main");
		CrossPad cp = GameObject.Find("CrossPad").GetComponent<CrossPad>();
		// Rounds the alpha of blink image i to 3 places, so the exact values can be compared.
		float a(int i) { return (float)Math.Round(cp.blink[i].GetComponent<UImage>().color.a, 3); }
		// While up is held, blink 0 shows 0.15; after down is pressed, blink 1 lights and blink 0
		// clears.
		Player.press("padup", 8);
		Assert.Equal((0.15f, 0f), (a(0), a(1)));
		Player.press("paddown", 8);
		Assert.Equal((0f, 0.15f), (a(0), a(1)));
		// Each press plays the "carsol" sound once.
		Assert.Equal(2, Host.played.FindAll(s => s == "carsol").Count);
	}

	// パラパラ：テクスチャ・スプライトを時間で入れ替える。ロゴは5秒後に anim1～3 を引く
	[Fact]
	public void animationsStepThroughFrames() {
		reset();
		// Nine 2×2 PNGs with different red levels go into dot/shiro, and resources are redirected
		// to them.
		string root = Directory.CreateTempSubdirectory().FullName;
		for(int i = 0; i < 9; i++) png(root + "/dot/shiro/" + i + ".png", 2, 2, new Color(i / 10f, 0, 0));
		Host.resourcesRoot = root;
		Texture2D[] tex = { new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject t = ob(), ui = ob(), walk = ob(), walk2 = ob(), logo = ob();
		Renderer mr = t.AddComponent<Renderer>();
		t.AddComponent<GOEffectTexAnime>().tex = tex;
		UImage uiImage = ui.AddComponent<UImage>();
		ui.AddComponent<UIImageEffectAnime>().spriteName = "dot/shiro";
		SpriteRenderer sr = walk.AddComponent<SpriteRenderer>();
		walk.AddComponent<SpriteAnime>().name = "shiro";
		UImage img2 = walk2.AddComponent<UImage>();
		Sprite[] s4 = { sprite(), sprite(), sprite() };
		walk2.AddComponent<SpriteAnime2>().sprites = s4;
		Animator an = logo.AddComponent<Animator>();
		logo.AddComponent<LogoAnime>();
		// After one frame, the first texture shows, the UI image is sized to the 2×2 PNG, and
		// SpriteAnime2 already shows s4[1].
		Host.frame();
		Assert.Same(tex[0], mr.material.mainTexture);
		Assert.Equal(new Vector2(2, 2), ((RectTransform)ui.transform).sizeDelta);
		Assert.Same(s4[1], img2.sprite);
		// 0.2 s later, the texture and SpriteAnime2 have each moved on one step.
		frames(0.2f);
		Assert.Same(tex[1], mr.material.mainTexture);
		Assert.Same(s4[2], img2.sprite);
		Sprite first = uiImage.sprite, step = sr.sprite;
		frames(0.2f);
		Assert.NotSame(step, sr.sprite);
		Assert.NotSame(first, uiImage.sprite);
		// SpriteAnime2 goes back to s4[1] after s4[2], not on to s4[0].
		Assert.Same(s4[1], img2.sprite);
		// The private triggers set of Animator is read by reflection to see which trigger
		// LogoAnime fired.
		var triggers = (System.Collections.Generic.HashSet<string>)typeof(Animator).GetField("triggers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(an);
		Assert.Empty(triggers);
		// Five seconds later, exactly one of anim1, anim2 or anim3 has been set.
		frames(5);
		Assert.Single(triggers);
		Assert.Matches("anim[123]", string.Join("", triggers));
	}

	// ゲージは up の新しい値へ少しずつ伸び縮み、HP の画像数字は上の桁の0を出さない
	[Fact]
	public void gaugeAndImageNumber() {
		reset();
		GameObject root = ob(), g = ob(), n = ob();
		HPNumAndGauge hp = root.AddComponent<HPNumAndGauge>();
		g.AddComponent<UImage>();
		hp.gauge = g.AddComponent<Gauge>();
		hp.num = n.AddComponent<MyUIImageNum>();
		hp.num.numSprites = new Sprite[10];
		for(int i = 0; i < 10; i++) hp.num.numSprites[i] = sprite();
		UImage[] keta = new UImage[3];
		// Three digit images are placed under n in order, so keta[0] is the hundreds digit.
		for(int i = 0; i < 3; i++) {
			GameObject k = ob("keta" + i);
			k.transform.SetParent(n.transform, false);
			keta[i] = k.AddComponent<UImage>();
		}
		Host.frame();
		// init(100, 42) sets the gauge at once to 42/100 = 0.42 and shows "42" with the hundreds
		// digit hidden.
		hp.init(100, 42);
		Assert.Equal(0.42f, g.transform.localScale.x, 3);
		Assert.False(keta[0].gameObject.activeSelf);
		Assert.Same(hp.num.numSprites[4], keta[1].sprite);
		Assert.Same(hp.num.numSprites[2], keta[2].sprite);
		// up(100) changes the digits at once to 1, 0, 0, while the gauge only starts to grow: one
		// frame later it is 0.43–0.45.
		hp.up(100);
		Assert.True(keta[0].gameObject.activeSelf);
		Assert.Same(hp.num.numSprites[1], keta[0].sprite);
		Assert.Same(hp.num.numSprites[0], keta[2].sprite);
		Host.frame();
		Assert.InRange(g.transform.localScale.x, 0.43f, 0.45f);
		// Within 1.5 s, the gauge reaches the full 1.0.
		frames(1.5f);
		Assert.Equal(1, g.transform.localScale.x, 3);
		// up(0) shows a single 0 in the last digit and hides the digits above it.
		hp.up(0);
		Assert.Same(hp.num.numSprites[0], keta[2].sprite);
		Assert.False(keta[1].gameObject.activeSelf);
	}

	// Android だけ左右反転、キャンバスにメインカメラ、言語で文字を切り替える
	[Fact]
	public void platformAndLanguageSwitches() {
		reset();
		GameObject cam = ob("Main Camera");
		// MainCamera is the tag that Camera.main looks up.
		cam.tag = "MainCamera";
		Camera c = cam.AddComponent<Camera>();
		GameObject canvas = ob("ui");
		UICanvasSetCamera set = canvas.AddComponent<UICanvasSetCamera>();
		set.canvas = canvas.AddComponent<Canvas>();
		CanvasScaler cs = canvas.AddComponent<CanvasScaler>();
		// Sets the scaler's reference size; the assertions below expect it to match height (1).
		cs.referenceResolution = new Vector2(640, 850);
		GameObject flip = ob(), label = ob();
		flip.AddComponent<MyAndroid.XFlip>();
		UITextJpOrEn jp = label.AddComponent<UITextJpOrEn>();
		Text text = label.AddComponent<Text>();
		jp.japanese = "はい";
		jp.english = "Yes";
		Host.frame();
		Assert.Same(c, set.canvas.worldCamera);
		Assert.Equal("uicanvas", canvas.tag);
		Assert.Equal(1, cs.matchWidthOrHeight);
		// On Windows, XFlip leaves the x scale at 1.
		Assert.Equal(1, flip.transform.localScale.x);
		Assert.Equal("はい", text.text);
		// With Chinese selected and no Chinese text, the label falls back to English; once Chinese
		// text is set, it is used. The finally block switches back to Japanese for other tests.
		try {
			new LanguageData().SetLanguage(SystemLanguage.Chinese);
			jp.up();
			Assert.Equal("Yes", text.text);
			jp.chinese = "是";
			jp.up();
			Assert.Equal("是", text.text);
		} finally { new LanguageData().SetLanguage(SystemLanguage.Japanese); }
		// After a reset on the Android platform, a new XFlip mirrors x to −1.
		reset();
		Host.platform = RuntimePlatform.Android;
		flip = ob();
		flip.AddComponent<MyAndroid.XFlip>();
		Host.frame();
		Assert.Equal(-1, flip.transform.localScale.x);
	}

	// 壁紙（シーン"main"の ScreenImage、と単体の ScreenImage2）：部品の表から通路のつながる部屋を選んで並べたテクスチャを Image に貼る。画面が回ると描き直す
	[Fact]
	public void wallpaperIsDrawnFromParts() {
		reset();
		// Builds a temp resource root that links every real resource folder except ScreenImage, so
		// only the wallpaper images are replaced.
		string real = resources, root = Directory.CreateTempSubdirectory().FullName;
		foreach(string d in Directory.GetDirectories(real))
			if(Path.GetFileName(d) != "ScreenImage") Directory.CreateSymbolicLink(Path.Combine(root, Path.GetFileName(d)), d);
		Directory.CreateDirectory(root + "/ScreenImage/parts");
		// Copies the real parts.txt, so the table of parts and their connections stays the same.
		File.Copy(real + "/ScreenImage/parts/parts.txt", root + "/ScreenImage/parts/parts.txt");
		// The background is solid blue and the parts are green, so both colours can be checked in
		// the result.
		png(root + "/ScreenImage/back.png", 64, 32, new Color(0, 0, 1));
		foreach(string f in Directory.GetFiles(real + "/ScreenImage/parts", "*.png")) {
			// Each part is loaded from the real folder before the switch and rewritten at the same
			// size, so the layout fits.
			Texture2D t = Resources.Load<Texture2D>("ScreenImage/parts/" + Path.GetFileNameWithoutExtension(f));
			png(root + "/ScreenImage/parts/" + Path.GetFileName(f), t.width, t.height, new Color(0, 1, 0));
		}
		Host.resourcesRoot = root;
		Player.start("main");
		GameObject two = ob();
		UImage img = GameObject.Find("ScreenImage").GetComponent<UImage>(), img2 = two.AddComponent<UImage>();
		two.AddComponent<ScreenImage2>().img = img2;
		Host.frame();
		foreach(UImage i in new[] { img, img2 }) {
			Texture2D tex = (Texture2D)i.material.mainTexture;
			// Both wallpapers are built at 640×850 and their Image objects are sized to match.
			Assert.Equal(new Vector2(640, 850), new Vector2(tex.width, tex.height));
			Assert.Equal(new Vector2(640, 850), ((RectTransform)i.transform).sizeDelta);
			Assert.Contains(new Color(0, 1, 0), tex.GetPixels());
			Assert.Contains(new Color(0, 0, 1), tex.GetPixels());
			// Saves each texture as a PNG in the temp folder, named by the object's hash.
			File.WriteAllBytes(Path.Combine(root, i.gameObject.GetHashCode() + ".png"), tex.EncodeToPNG());
		}
		// The first "turn" rotates the screen; the finally block rotates it back, so later tests
		// keep the normal orientation.
		Player.feed("turn");
		try { frames(2); } finally { Player.feed("turn"); }
		// After the turn, both wallpapers are redrawn 850 wide.
		Assert.Equal(850, img.material.mainTexture.width);
		Assert.Equal(850, img2.material.mainTexture.width);
	}

	// 画面の明るさ：Android のプラグイン（代役）に渡した値が読める
	[Fact]
	public void androidBrightnessIsKept() {
		reset();
		Host.platform = RuntimePlatform.Android;
		// The brightness set is the value read back, and the default reads as −1.
		AndroidMyWork.setScreenBrightness(0.3f);
		Assert.Equal(0.3f, AndroidMyWork.getScreenBrightness());
		AndroidMyWork.setScreenBrightnessDefault();
		Assert.Equal(-1, AndroidMyWork.getScreenBrightness());
	}

	// どこからも呼ばれていない道具：跳ね返り、文字送り、数字入力、240画面の中央、定義ファイル、音量表示、仮のタイトル
	[Fact]
	public void helpersNothingReachesYet() {
		reset();
		tips_Effect_bound b = new tips_Effect_bound();
		// The first bound(100, 20) call returns 80.
		Assert.Equal(80, b.bound(100, 20));
		int y = 0, top = 0;
		// top follows y until y has reached 100 and then dropped below it, and then stays at −1;
		// that proves one bounce off 100.
		for(int i = 0; i < 60; i++) {
			y = b.bound(100, 20);
			if(top == 100 && y < 100) top = -1;
			if(top >= 0) top = y;
		}
		Assert.Equal(-1, top);
		// After 60 calls, the value has settled at 100.
		Assert.Equal(100, y);
		Assert.Equal(80, b.bounds(100, 20, 7));
		Assert.Equal(0, b.bounds_sene[6]);
		// boundReset(0) starts over, so the next call returns 80 again.
		b.boundReset(0);
		Assert.Equal(80, b.bound(100, 20));

		tips_IME ime = new tips_IME();
		// The IME text "12" is read once as 12, and a second read throws.
		ime.processIMEEvent(0, "12");
		Assert.Equal(12, ime.ime_num(0, null));
		Assert.ThrowsAny<Exception>(() => ime.ime_num(0, null));

		UImage screen = ob("screen").AddComponent<UImage>();
		// Gives PixelDraw a screen image for the 240-pixel helpers to draw on.
		PixelDraw.drawStart(screen);
		tips_CLDC1_240 c = new tips_CLDC1_240();
		// (240 − 40) / 2 = 100 centres a width of 40.
		Assert.Equal(100, c.center240_x(40));
		Assert.Equal(126, c.center240_yS("a"));
		// A string is centred at 120 minus half its width.
		Assert.Equal(120 - c.string12_w("abc") / 2, c.center240_xS("abc"));

		Graphics g = new Graphics();
		tips_drawText dt = new tips_drawText();
		string[] str = { "ab", "c" };
		Image arrow = new tips_Doja3_draw().load_image("sys_volume.gif");
		// The first mes call returns true; after the second, only "a" of "ab" is shown.
		Assert.True(dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255));
		dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255);
		Assert.Equal("a", dt.mes_strP[0]);
		// With mes_key set, two more calls show both lines in full, the next call moves mes_status
		// to 1, and another key press ends the message with a false return and status 2.
		dt.mes_key = true;
		dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255);
		dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255);
		Assert.Equal(new[] { "ab", "c" }, dt.mes_strP);
		dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255);
		Assert.Equal(1, dt.mes_status);
		dt.mes_key = true;
		dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255);
		Assert.False(dt.mes(g, str, 0, 0, 0, arrow, 0, 255, 255, 255));
		Assert.Equal(2, dt.mes_status);

		string tmp = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(tmp + "/EvteDor/res_fix");
		// def.txt lists b.gif before a.gif; the images are written as .png.
		File.WriteAllText(tmp + "/EvteDor/res_fix/def.txt", "1,b.gif\n0,a.gif\n");
		png(tmp + "/EvteDor/res_fix/a.png", 3, 2, new Color(1, 0, 0));
		png(tmp + "/EvteDor/res_fix/b.png", 5, 4, new Color(1, 0, 0));
		Host.resourcesRoot = tmp;
		tips_definitionFile def = new tips_definitionFile();
		string[][] rows = def.load1("def.txt");
		Assert.Equal("b.gif", rows[0][1]);
		// imgs[0] is a (width 3), although a is on the second row, so the first column picks the
		// slot.
		Image[] imgs = def.img1(rows);
		Assert.Equal(3, imgs[0].getWidth());
		Assert.Equal(5, imgs[1].getWidth());
		Assert.Equal(2, def.sound1(rows).Length);
		// The real resources are put back before MySound loads anything.
		Host.resourcesRoot = resources;
		EvteDor.MySound so = new EvteDor.MySound();
		commonVolumeDraw2 vol = new commonVolumeDraw2(g, so);
		vol.on();
		// 51 draws after on() are enough for the volume display to finish.
		for(int i = 0; i < 51; i++) vol.draw();
		Assert.False(vol.action);

		Keys k = new Keys();
		Sene sn = new Sene();
		Frame f = new Frame();
		k.input(Display.KEY_SOFT1);
		// With SOFT1 input, tempMain sets the next scene to END; with SOFT2, it sets EXPLAIN.
		new tempMain(sn, g, k, new commonVolumeDraw(g, so), new GameData(so), so, f);
		Assert.Equal(sn.END, sn.nextSene);
		k.input(Display.KEY_SOFT2);
		new tempMain(sn, g, k, new commonVolumeDraw(g, so), new GameData(so), so, f);
		Assert.Equal(sn.EXPLAIN, sn.nextSene);
	}
}
