/*
 * Runs the settings screen one frame per exe(): Up and Down choose a row, Left and Right change
 * it, and draw() shows each setting as a bar with a help line below. The rows are BGM volume,
 * sound-effect volume and the speed value gd.config_speed; on phone or editor builds, a fourth row
 * toggles mgd.sd.rokudata_on. help holds one string per row, so its length sets how many rows can
 * be selected.
 */
using EvteDor;

public class HomeConf : HomeSubBase
{
	private Graphics g;

	private MySound s;

	private GameData gd;

	private Keys k;

	private Library l;

	private commonVolumeDraw cv;

	private My.GameData mgd;

	private Image[] img;

	private int fc;

	private int select;

	private string[] help;

	/// <summary>
	/// Upper bound for gd.config_speed; it also divides the bar width in draw().
	/// </summary>
	private int abSpeedMax = 5;

	private bool on = true;

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	public HomeConf(Graphics g, MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		mgd = My.GameData.getInstance();
		string[] array = new string[3] { "home/home_titlewin", "select", "dangeon/menu/item/menu_item_notice" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
		}
		help = new string[3];
		help[0] = Localize.GetLocalize("ゲーム中のサウンドの音量を変更。←で音量ダウン。→でアップ。");
		help[1] = Localize.GetLocalize("ゲーム中の効果音の音量を変更。←で音量ダウン。→でアップ。");
		help[2] = Localize.GetLocalize("アクションバーの最低速度指定。遅くてつらい時にどうぞ。←遅い。→速い。");
		// The fourth help entry is added only here, which enables row 3 in key() and draw().
		if (MyWork.isPhoneOrEditor())
		{
			help = new string[4]
			{
				help[0],
				help[1],
				help[2],
				Localize.GetLocalize("ロクの宝箱のオンオフ。オフにするとアプリ起動時間が若干短縮されるかも。")
			};
		}
		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
	}

	public void exe()
	{
		if (!on)
		{
			return;
		}
		key();
		task();
		draw();
		fc++;
		tCw.sleepWait(0);
	}

	private void end()
	{
		// On leaving, MyUnityAdsSimple.make() runs only if the fourth-row flag is on; the on check
		// keeps it from running twice.
		if (on && mgd.sd.rokudata_on)
		{
			MyUnityAdsSimple.make();
		}
		on = false;
	}

	public bool isEnd()
	{
		return !on;
	}

	private void key()
	{
		if (k.SOFT1() || k.num1())
		{
			end();
		}
		if (k.Up())
		{
			s.se(2);
			select--;
			if (select < 0)
			{
				// Up and Down wrap around the rows.
				select = help.Length - 1;
			}
		}
		else if (k.Down())
		{
			s.se(2);
			select++;
			if (select >= help.Length)
			{
				select = 0;
			}
		}
		else if (k.Right())
		{
			s.se(0);
			switch (select)
			{
			case 0:
				s.volumeUpBgm();
				break;
			case 1:
				s.volumeUpSe();
				break;
			case 2:
				gd.config_speed++;
				if (gd.config_speed > abSpeedMax)
				{
					gd.config_speed = abSpeedMax;
				}
				break;
			// Right selects off and Left selects on, matching the on and off boxes drawn left to
			// right.
			case 3:
				mgd.sd.rokudata_on = false;
				break;
			}
		}
		else if (k.Left())
		{
			s.se(0);
			switch (select)
			{
			case 0:
				s.volumeDownBgm();
				break;
			case 1:
				s.volumeDownSe();
				break;
			case 2:
				gd.config_speed--;
				if (gd.config_speed < 0)
				{
					gd.config_speed = 0;
				}
				break;
			case 3:
				mgd.sd.rokudata_on = true;
				break;
			}
		}
	}

	private void task()
	{
	}

	public void draw()
	{
		tDd.setColor(g, 72, 72, 72);
		tDd.fillRect(g, 0, 0, 240, 240);
		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "コンフィグ", 3, 16);
		tDd.drawImage(g, img[1], 5, 55 + select * 24);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "BGM音量", 22, 67);
		tDd.setColor(g, 42, 42, 42);
		tDd.fillRect(g, 70, 57, 145, 10);
		tDd.setColor(g, 78, 119, 236);
		// Bar width scales linearly; for example, volume 50 fills 145 * 50 / 100 = 72 pixels.
		tDd.fillRect(g, 70, 57, 145 * s.volumeBgm / 100, 10);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "SE音量", 22, 91);
		tDd.setColor(g, 42, 42, 42);
		tDd.fillRect(g, 70, 81, 145, 10);
		tDd.setColor(g, 78, 119, 236);
		tDd.fillRect(g, 70, 81, 145 * s.volumeSe / 100, 10);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "AB速度", 22, 115);
		tDd.setColor(g, 42, 42, 42);
		tDd.fillRect(g, 70, 105, 145, 10);
		tDd.setColor(g, 78, 119, 236);
		// 145 / abSpeedMax is the integer 29, so speed 5 fills 145 pixels and speed 2 fills 58.
		tDd.fillRect(g, 70, 105, 145 / abSpeedMax * gd.config_speed, 10);
		if (help.Length >= 4)
		{
			int num = 22;
			int num2 = 139;
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, "ロクの宝箱", num, num2);
			num += 70;
			if (mgd.sd.rokudata_on)
			{
				tDd.setColor(g, 78, 119, 236);
			}
			else
			{
				tDd.setColor(g, 42, 42, 42);
			}
			tDd.fillRect(g, num, num2 - 12, 30, 12);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, "on", num + 9, num2);
			num += 35;
			if (!mgd.sd.rokudata_on)
			{
				tDd.setColor(g, 78, 119, 236);
			}
			else
			{
				tDd.setColor(g, 42, 42, 42);
			}
			tDd.fillRect(g, num, num2 - 12, 30, 12);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, "off", num + 6, num2);
		}
		tDd.drawImage(g, img[2], 3, 206);
		tDd.setColor(g, 255, 255, 255);
		// Help text longer than 18 characters wraps onto a second line, and everything past
		// character 18 stays on that line.
		if (help[select].Length <= 18)
		{
			tDd.drawString(g, help[select], 9, 223);
		}
		else
		{
			tDd.drawString(g, ExtentionMethod.substring(help[select], 0, 18), 9, 223);
			tDd.drawString(g, ExtentionMethod.substring(help[select], 18), 9, 235);
		}
		cv.draw();
		tDd.unlock(g);
	}
}
