/*
 * Runs a medal shop screen offering five medal bundles. Choosing one starts a chain of dialogs:
 * task() waits for each to finish through checkInfo() and then opens the next. A first-option
 * answer to the final yes/no calls buy() with the bundle's price and count. The dialog animation
 * and its key handling live in drawInfo(), so the dialogs advance only because exe() calls draw()
 * every frame.
 */
using UnityEngine;

public class HomeMedal : HomeSubBase
{
	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	private bool on = true;

	private string[] info_mes = new string[1] { string.Empty };

	/// <summary>
	/// Reset to 1 for each dialog, so a yes/no choice starts on the second option.
	/// </summary>
	private int info_select = 1;

	/// <summary>
	/// Holds the dialog result until checkInfo() reads it; -1 means there is no result yet.
	/// </summary>
	private int info_selectEnd = -1;

	private Graphics g;

	private EvteDor.MySound s;

	private GameData gd;

	private Keys k;

	private Library l;

	private commonVolumeDraw cv;

	private Image[] img;

	private int fc;

	/// <summary>
	/// Medal counts on offer; the price shown and charged is the count times 50.
	/// </summary>
	private int[] menu;

	private int select;

	private int scene;

	private int info_c;

	/// <summary>
	/// info_s is the dialog phase: 0 hidden, 1 opening, 2 shown and reading keys, 3 closing.
	/// </summary>
	private int info_s;

	public HomeMedal(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		string[] array = new string[4] { "home/home_titlewin", "dangeon/menu/dic/menu_item_notice2", "home/medal", "dangeon/num6x10" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
		}
		menu = new int[5];
		menu[0] = 1;
		menu[1] = 5;
		menu[2] = 10;
		menu[3] = 15;
		menu[4] = 20;
		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
	}

	public void exe()
	{
		if (on)
		{
			key();
			task();
			draw();
			fc++;
			tCw.sleepWait(0);
		}
	}

	private void end()
	{
		on = false;
	}

	public bool isEnd()
	{
		return !on;
	}

	private void key()
	{
		// Menu keys are read only in scene 0; while a dialog runs, drawInfo() reads Select and the
		// arrows itself. Up and Down clamp at the ends instead of wrapping.
		if (scene == 0)
		{
			if (k.SOFT1() || k.num1())
			{
				end();
			}
			if (k.Select())
			{
				s.se(0);
				scene++;
				info("メダル" + menu[select] + "枚 \\" + menu[select] * 50 + "を購入します。");
			}
			else if (k.Up())
			{
				s.se(2);
				select--;
				if (select < 0)
				{
					select = 0;
				}
			}
			else if (k.Down())
			{
				s.se(2);
				select++;
				if (select >= menu.Length)
				{
					select = menu.Length - 1;
				}
			}
		}
	}

	private void task()
	{
		// Each dialog's result is taken once through checkInfo() before the next dialog opens:
		// purchase notice, confirmation, then the yes/no choice.
		if (scene == 1)
		{
			if (checkInfo() >= 0)
			{
				info("よろしいですか？（購入サイトに移動）");
				scene++;
			}
			return;
		}
		if (scene == 2)
		{
			if (checkInfo() >= 0)
			{
				string[] mes = new string[2] { "はい", "いいえ" };
				info(mes);
				scene++;
			}
			return;
		}
		if (scene == 3)
		{
			int num = checkInfo();
			// 0 is the first option, so buy() runs; Up or Down sets a result equal to the option
			// count, which returns to the menu just as the second option does.
			if (num == 0)
			{
				buy();
				scene = 0;
			}
			else if (num > 0)
			{
				scene = 0;
			}
		}
	}

	public void draw()
	{
		tDd.setColor(g, 72, 72, 72);
		tDd.fillRect(g, 0, 0, 240, 240);
		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "メダル屋", 3, 16);
		drawSelect(4, 22 + 12 * select + 1, 232, 12);
		tDd.setColor(g, 255, 255, 255);
		for (int i = 0; i < menu.Length; i++)
		{
			int num = 34 + 12 * i;
			tDd.drawString(g, "メダル" + menu[i] + "枚", 6, num);
			tDd.drawString(g, "\\" + menu[i] * 50, 204, num);
		}
		int num2 = (240 - img[1].getWidth()) / 2;
		int num3 = 240 - img[1].getHeight() - 3;
		tDd.drawImage(g, img[1], num2, num3);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "メダルの購入は実際のお金を使います！", num2 + 4, num3 + 12 + 4);
		tDd.drawString(g, "購入時、一度アプリが終了して、購入", num2 + 4, num3 + 12 + 4 + 12);
		tDd.drawString(g, "サイトに移動します！", num2 + 4, num3 + 12 + 4 + 12 + 12);
		tDd.drawImage(g, img[2], 158, 5);
		tDd.drawImageNumSpace(g, img[3], gd.medal, 175, 9, 8);
		drawInfo();
		cv.draw();
		tDd.unlock(g);
	}

	private void drawSelect(int x, int y, int w, int h)
	{
		tDd.setColor(g, 83, 128, 255);
		tDd.fillRect(g, x, y + 1, w, h - 2);
		tDd.fillRect(g, x + 1, y, w - 2, h);
	}

	private void buy()
	{
		MyPayment myPayment = new MyPayment();
		// Passes the price, a label, the medal count and select + 1 to MyPayment.buy; a false
		// return is only logged.
		if (!myPayment.buy(menu[select] * 50, "ｼﾛの大冒険mini ﾒﾀﾞﾙ" + menu[select] + "枚", menu[select], select + 1))
		{
			Debug.Log("内部課金buy失敗");
		}
	}

	private void info(string[] str)
	{
		info_c = 0;
		info_mes = str;
		info_s = 1;
		info_select = 1;
		info_selectEnd = -1;
	}

	private void info(string str)
	{
		string[] str2 = new string[1] { str };
		info(str2);
	}

	private int checkInfo()
	{
		// Returns the stored result once and resets it, so later calls see -1 until the next
		// dialog closes.
		int result = info_selectEnd;
		if (info_selectEnd >= 0)
		{
			info_selectEnd = -1;
		}
		return result;
	}

	private void drawInfo()
	{
		if (info_s <= 0)
		{
			return;
		}
		int num = 0;
		string[] array = new string[1] { string.Empty };
		if (info_s == 1)
		{
			// Opening grows the box over frames through heights 0, 3 and 6, then moves to phase 2
			// at full height 14.
			if (info_c < 3)
			{
				num += 3 * info_c;
			}
			else
			{
				info_s++;
				info_c = -1;
			}
			info_c++;
		}
		else if (info_s == 2)
		{
			num = 14;
			array = info_mes;
			// A single message closes on Select; a choice list wraps with Left and Right, confirms
			// with Select and cancels with Up or Down.
			if (array.Length == 1)
			{
				if (k.Select())
				{
					info_c = 0;
					info_s++;
				}
			}
			else if (k.Select())
			{
				s.se(0);
				info_s = 3;
			}
			else if (k.Left())
			{
				s.se(2);
				info_select--;
				if (info_select < 0)
				{
					info_select = info_mes.Length - 1;
				}
			}
			else if (k.Right())
			{
				s.se(2);
				info_select++;
				if (info_select >= info_mes.Length)
				{
					info_select = 0;
				}
			}
			else if (k.Up() || k.Down())
			{
				s.se(1);
				info_select = info_mes.Length;
				info_s = 3;
			}
		}
		else if (info_s == 3)
		{
			// Closing shrinks the box through 12, 9 and 6, then publishes info_select as the
			// result and hides the dialog.
			if (info_c < 3)
			{
				num += 12 - 3 * info_c;
			}
			else
			{
				info_s = 0;
				info_c = -1;
				info_selectEnd = info_select;
			}
			info_c++;
		}
		tDd.setColor(g, 0, 0, 0);
		// The box is centered vertically on y 120.
		tDd.fillRect(g, 0, 120 - num / 2, 240, num);
		int num2 = 0;
		for (int i = 0; i < array.Length; i++)
		{
			if (i == info_select || array.Length <= 1)
			{
				tDd.setColor(g, 255, 255, 255);
			}
			else
			{
				tDd.setColor(g, 150, 150, 150);
			}
			// Options are laid out left to right at 12 pixels per character plus a 10-pixel gap;
			// for はい and いいえ, the second starts at 10 + 24 + 10 = 44.
			if (i == 0)
			{
				num2 = 10;
			}
			else if (i > 0)
			{
				num2 += array[i - 1].Length * 12 + 10;
			}
			tDd.drawString(g, array[i], num2, 125);
		}
	}
}
