/*
 * Runs a medal exchange screen. The constructor loads four images and a language-specific offer
 * table, and each exe() call while the screen is active handles one key, runs an empty task step,
 * redraws and advances the frame counter. Select calls swap(), which checks medals, the unlock
 * rule and the remaining stock, applies the reward chosen by the row's kind column, and charges
 * through medalSwap(). The outcome appears as a message that draw() counts down. Stock is computed
 * against gd.swapBuyNum by row index, so the table's row order must line up with that array.
 */
using EvteDor;
using System;
using UnityEngine;

public class HomeSwap : HomeSubBase
{
	private Graphics g;

	private MySound s;

	private GameData gd;

	private Keys k;

	private Library l;

	private commonVolumeDraw cv;

	private Image[] img;

	private int fc;

	/// <summary>
	/// Rows from loadFile. Column 0 is the name, 1 the description, 3 the reward kind read by
	/// swap(), 4 the stock limit (-1 means unlimited) and 5 the unlock rule read by isOK(). Column
	/// 2 is not read here.
	/// </summary>
	private string[][] data;

	/// <summary>
	/// Index of the highlighted row. key() clamps it to 0..data.Length-1, and medalSwap() also uses
	/// it to index gd.swapBuyNum.
	/// </summary>
	private int select;

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	private tips_txt_load ttl = new tips_txt_load();

	private bool on = true;

	private bool mes_on;

	/// <summary>
	/// Counts down once per draw() call from the 80 set by mes(). Setting it to 0 hides the message
	/// on the next draw.
	/// </summary>
	private int mes_c;

	private string mes_s = string.Empty;

	public HomeSwap(Graphics g, MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		string[] array = new string[4] { "home/home_titlewin", "dangeon/menu/item/menu_item_notice", "home/medal", "dangeon/num6x10" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
		}
		// The tale suffix picks the language-specific CSV.
		string tale = LanguageData.GetTale();
		data = loadFile("data/swapData" + tale + ".csv");
		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
	}

	public void exe()
	{
		// Once end() clears on, exe does nothing, so the caller has to poll isEnd() to leave the
		// screen.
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
		// Each Keys query resets the key when it matches, so one key press triggers at most one of
		// these branches. While a message is showing, the back keys only dismiss it instead of
		// closing the screen.
		if (k.SOFT1() || k.num1())
		{
			if (mes_on)
			{
				mes_c = 0;
			}
			else
			{
				end();
			}
		}
		if (k.Select())
		{
			s.se(0);
			// Select while a message is up only dismisses it, and no exchange is attempted.
			if (mes_on)
			{
				mes_c = 0;
				return;
			}
			// swap() returns false for several reasons, and only the zero-medal case gets its own
			// text. A locked row, an empty stock or an unmet reward condition all show the last
			// message.
			if (swap())
			{
				mes(data[select][0] + Localize.GetLocalize("を交換した！"));
				RankingSendData.getRankingSendData().change++;
			}
			else if (gd.medal == 0)
			{
				mes("メダルを持っていない！");
			}
			else
			{
				mes("在庫なしか、道具をこれ以上持てない！");
			}
		}
		else if (k.Up())
		{
			s.se(2);
			// Clamped rather than wrapped, at both ends of the list.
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
			if (select >= data.Length)
			{
				select = data.Length - 1;
			}
		}
		// Right and Left are consumed here with no effect.
		if (k.Right())
		{
		}
		else
		{
			if (k.Left())
			{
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
		int y;
		// The highlight sits 12 px per row. For select 0 it starts at y 27 and covers the first
		// row's text at y 38.
		drawSelect(4, 22 + 12 * select + 1 + 4, 232, 12);
		tDd.setColor(g, 255, 255, 255);
		string text = string.Empty;
		for (int i = 0; i < data.Length; i++)
		{
			y = 34 + 12 * i + 4;
			int stock = getStock(i);
			text = ((stock == -1) ? "在庫∞" : (Localize.GetLocalize("在庫") + stock));
			// A row is drawn gray when its stock is exactly 0 or isOK rejects it.
			if (stock == 0 || !isOK(i))
			{
				tDd.setColor(g, 170, 170, 170);
			}
			else
			{
				tDd.setColor(g, 255, 255, 255);
			}
			tDd.drawString(g, data[i][0], 6, y);
			tDd.drawString(g, text, 198, y);
		}
		// Centers the notice box and sets it 3 px above the bottom of the 240 px screen. For
		// example, a 200 px wide image gets x = 20.
		int num = (240 - img[1].getWidth()) / 2;
		int num2 = 240 - img[1].getHeight() - 3;
		tDd.drawImage(g, img[1], num, num2);
		string[] array = new string[2] { string.Empty, string.Empty };
		// The description is split at 19 characters into two lines, and anything past that goes
		// onto the second line unwrapped.
		if (data[select][1].Length > 19)
		{
			array[0] = ExtentionMethod.substring(data[select][1], 0, 19);
			array[1] = ExtentionMethod.substring(data[select][1], 19);
		}
		else
		{
			array[0] = data[select][1];
		}
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, array[0], num + 4, num2 + 12 + 4);
		tDd.drawString(g, array[1], num + 4, num2 + 12 + 4 + 12);
		tDd.drawImage(g, img[2], 158, 5);
		tDd.drawImageNumSpace(g, img[3], gd.medal, 175, 9, 8);
		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "交換屋", 3, 16);
		if (mes_on)
		{
			tDd.setColor(g, 61, 63, 66, 0.5f);
			tDd.fillRect(g, 0, 112, 240, 16);
			tDd.setColor(g, 255, 255, 255);
			// Centering assumes 12 px per character. A 10-character message starts at (240 - 120)
			// / 2 = 60.
			tDd.drawString(g, mes_s, (240 - 12 * mes_s.Length) / 2, 125);
			mes_c--;
			if (mes_c <= 0)
			{
				mes_on = false;
			}
		}
		cv.draw();
		tDd.unlock(g);
	}

	/// <summary>
	/// Trims each line, drops lines shorter than 2 characters or starting with //, and splits the
	/// rest on commas. Kept rows are packed in file order into an array of exact length.
	/// </summary>
	private string[][] loadFile(string path)
	{
		string src = ttl.load_txt(path);
		string[] array = tCw.split(src, "\n");
		string[][] array2 = new string[array.Length][];
		int num = 0;
		for (int i = 0; i < array2.Length; i++)
		{
			array[i] = array[i].Trim();
			if (array[i].Length >= 2 && array[i].IndexOf("//") != 0)
			{
				array2[num] = tCw.split(array[i], ",");
				num++;
			}
		}
		string[][] array3 = new string[num][];
		for (int j = 0; j < array3.Length; j++)
		{
			array3[j] = array2[j];
		}
		return array3;
	}

	private int getStock(int i)
	{
		// Remaining stock is the limit minus purchases, so a limit of 3 with 1 bought gives 2. A
		// limit of -1 is passed through as unlimited.
		int num = tCw.parse(data[i][4]);
		if (num == -1)
		{
			return -1;
		}
		return num - gd.swapBuyNum[i];
	}

	private bool isOK(int i)
	{
		// Kind 0 is always available, and kind 1 only once gd.addDangeon is 1 (reward kind 1 sets
		// it). Any other value is unavailable.
		switch (tCw.parse(data[i][5]))
		{
		case 0:
			return true;
		case 1:
			if (gd.addDangeon == 1)
			{
				return true;
			}
			break;
		}
		return false;
	}

	private void drawSelect(int x, int y, int w, int h)
	{
		tDd.setColor(g, 83, 128, 255);
		tDd.fillRect(g, x, y + 1, w, h - 2);
		tDd.fillRect(g, x + 1, y, w - 2, h);
	}

	private bool swap()
	{
		// Nothing is changed or charged if any of these checks fails.
		if (gd.medal <= 0)
		{
			return false;
		}
		if (!isOK(select))
		{
			return false;
		}
		int stock = getStock(select);
		// Passes when the stock is -1 (unlimited) or positive.
		if (stock <= 0 && stock != -1)
		{
			return false;
		}
		// Kind 1 sets the addDangeon and limit flags, 2 adds 30 to itemMax, 3 adds 100 to sokoMax
		// and 4 raises the player 20 levels. Kinds 5 to 12 add fixed level-1 item bundles through
		// addSoko2. Kinds 4 to 12 apply only when their gd check passes. Any other kind returns
		// false without charging.
		switch (tCw.parse(data[select][3]))
		{
		case 1:
			gd.addDangeon = 1;
			gd.limit = 1;
			medalSwap();
			return true;
		case 2:
			medalSwap();
			gd.itemMax += 30;
			return true;
		case 3:
			medalSwap();
			gd.sokoMax += 100;
			return true;
		case 4:
			if (gd.isAddLvToPlayer())
			{
				medalSwap();
				gd.p.lvUp(20);
				return true;
			}
			break;
		case 5:
			if (gd.isHaveItem(9))
			{
				gd.addSoko2(new Item(gd, 125, 1));
				gd.addSoko2(new Item(gd, 125, 1));
				gd.addSoko2(new Item(gd, 125, 1));
				gd.addSoko2(new Item(gd, 132, 1));
				gd.addSoko2(new Item(gd, 132, 1));
				gd.addSoko2(new Item(gd, 132, 1));
				gd.addSoko2(new Item(gd, 141, 1));
				gd.addSoko2(new Item(gd, 141, 1));
				gd.addSoko2(new Item(gd, 141, 1));
				medalSwap();
				return true;
			}
			break;
		case 6:
			if (gd.isHaveItem(9))
			{
				gd.addSoko2(new Item(gd, 127, 1));
				gd.addSoko2(new Item(gd, 127, 1));
				gd.addSoko2(new Item(gd, 127, 1));
				gd.addSoko2(new Item(gd, 134, 1));
				gd.addSoko2(new Item(gd, 134, 1));
				gd.addSoko2(new Item(gd, 134, 1));
				gd.addSoko2(new Item(gd, 142, 1));
				gd.addSoko2(new Item(gd, 142, 1));
				gd.addSoko2(new Item(gd, 142, 1));
				medalSwap();
				return true;
			}
			break;
		case 7:
			if (gd.isHaveItem(9))
			{
				gd.addSoko2(new Item(gd, 129, 1));
				gd.addSoko2(new Item(gd, 129, 1));
				gd.addSoko2(new Item(gd, 129, 1));
				gd.addSoko2(new Item(gd, 136, 1));
				gd.addSoko2(new Item(gd, 136, 1));
				gd.addSoko2(new Item(gd, 136, 1));
				gd.addSoko2(new Item(gd, 143, 1));
				gd.addSoko2(new Item(gd, 143, 1));
				gd.addSoko2(new Item(gd, 143, 1));
				medalSwap();
				return true;
			}
			break;
		case 8:
			if (gd.isHaveItem(3))
			{
				gd.addSoko2(new Item(gd, 27, 1));
				gd.addSoko2(new Item(gd, 57, 1));
				gd.addSoko2(new Item(gd, 74, 1));
				medalSwap();
				return true;
			}
			break;
		case 9:
			if (gd.isHaveItem(3))
			{
				gd.addSoko2(new Item(gd, 817, 1));
				gd.addSoko2(new Item(gd, 917, 1));
				gd.addSoko2(new Item(gd, 1009, 1));
				medalSwap();
				return true;
			}
			break;
		case 10:
			if (gd.isHaveItem(3))
			{
				gd.addSoko2(new Item(gd, 849, 1));
				gd.addSoko2(new Item(gd, 949, 1));
				gd.addSoko2(new Item(gd, 1023, 1));
				medalSwap();
				return true;
			}
			break;
		case 11:
			if (gd.isHaveItem(13))
			{
				gd.addSoko2(new Item(gd, 163, 1));
				gd.addSoko2(new Item(gd, 163, 1));
				gd.addSoko2(new Item(gd, 163, 1));
				gd.addSoko2(new Item(gd, 152, 1));
				gd.addSoko2(new Item(gd, 152, 1));
				gd.addSoko2(new Item(gd, 152, 1));
				gd.addSoko2(new Item(gd, 200, 1));
				gd.addSoko2(new Item(gd, 201, 1));
				gd.addSoko2(new Item(gd, 202, 1));
				gd.addSoko2(new Item(gd, 210, 1));
				gd.addSoko2(new Item(gd, 211, 1));
				gd.addSoko2(new Item(gd, 212, 1));
				gd.addSoko2(new Item(gd, 213, 1));
				medalSwap();
				return true;
			}
			break;
		case 12:
			if (gd.isHaveItem(6))
			{
				gd.addSoko2(new Item(gd, 181, 1));
				gd.addSoko2(new Item(gd, 182, 1));
				gd.addSoko2(new Item(gd, 183, 1));
				gd.addSoko2(new Item(gd, 184, 1));
				gd.addSoko2(new Item(gd, 185, 1));
				gd.addSoko2(new Item(gd, 186, 1));
				medalSwap();
				return true;
			}
			break;
		}
		return false;
	}

	private void medalSwap()
	{
		// Takes one medal and records a purchase for the selected row, with the count held at no
		// more than 99.
		gd.addMedal(-1);
		gd.swapBuyNum[select]++;
		if (gd.swapBuyNum[select] > 99)
		{
			gd.swapBuyNum[select] = 99;
		}
	}

	/// <summary>
	/// Replaces any message already showing and keeps it for 80 draw calls.
	/// </summary>
	private void mes(string str)
	{
		mes_on = true;
		mes_c = 80;
		mes_s = str;
	}
}
