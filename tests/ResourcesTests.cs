/*
 * Builds the Library tables, then reads dungeon floor data and story files through tips_txt_load,
 * once in the default language and again after switching to Chinese, and ends by expecting
 * Host.missing to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 資源：Library の表、ダンジョンの階データ、ストーリーのファイルが、ゲームの読み込み口から読める
public class ResourcesTests {
	[Fact]
	public void tablesFloorDataAndStoryLoad() {
		Game.reset();
		Library l = new Library();
		Assert.Contains(l.item, r => r[0] == "249");
		Assert.Equal(6, l.item.Count(r => int.Parse(r[0]) >= 181 && int.Parse(r[0]) <= 186));
		Assert.Contains(l.enemy, r => r[5] == "100");
		Assert.Contains(l.skill, r => r[9] == "1");
		Assert.True(l.getExpNext(1) > 0);
		tips_txt_load t = new tips_txt_load();
		Assert.Equal(10, t.load_txt("data/dangeonData.csv").Split('\n').Count(s => s.StartsWith("//end")));
		Assert.StartsWith("chara:", t.load_txt("data/story/s0.dat"));
		new LanguageData().SetLanguage(SystemLanguage.Chinese);
		// A second Library built after the language switch must still hold the same row.
		Assert.Contains(new Library().item, r => r[0] == "249");
		Assert.Contains("mes:", t.load_txt("data/story_cn/s100.dat"));
		Assert.Empty(Host.missing);
	}
}
