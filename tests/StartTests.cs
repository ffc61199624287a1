/*
 * Starts the main scene on Windows with a fresh data folder. It checks that the title appears with
 * its sound and drawn pixels, that * changes the overall volume, and that Host.quit becomes true
 * only after the soft1 press.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests {
	// J1/J3/J27: シーン"main"を作るとタイトルが描かれ、*で音量が変わり、デスクトップではソフトキー1で終了する
	[Fact]
	public void mainSceneShowsTitleAndSoft1Quits() {
		Game.reset();
		Host.dataFolder = Directory.CreateTempSubdirectory().FullName;
		Host.platform = RuntimePlatform.WindowsPlayer;
		Player.start("main");
		Player.frames(10);
		Assert.Equal("終了", GameObject.Find("Text_soft1").GetComponent<Text>().text);
		Assert.Contains("title", Host.played);
		Assert.Contains(PixelDraw.tex.GetPixels(), c => c.a > 0);
		int volume = commonCanvas.so.volumeAll;
		Player.press("*", 3);
		Assert.NotEqual(volume, commonCanvas.so.volumeAll);
		Assert.True(commonCanvas.cVD.action);
		Assert.False(Host.quit);
		Player.press("soft1", 3);
		Assert.True(Host.quit);
		Assert.Empty(Host.errors);
	}
}
