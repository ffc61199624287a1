/*
 * Runs a two-option item draw screen one frame at a time: exe() calls key() for input, task() to
 * advance the scene and draw() to render, for as long as on stays true. In scene 0 the player
 * picks the gold or medal draw. The cost is taken only if gd.isHaveItem() is true and enough
 * currency is held. Scene 1 then animates for 20 frames, scene 2 picks and stores an item, shows
 * its name and saves, and scene 3 waits for that message to close before returning to the menu.
 * mes() sets the on-screen message and key() dismisses it.
 */
using UnityEngine;

public class HomeGatya : HomeSubBase
{
	/// <summary>
	/// Price of the option-0 draw; key() subtracts it from gd.gold, and draw() prints it beside the
	/// first menu row.
	/// </summary>
	private int gold = 200;

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	/// <summary>
	/// Cleared by end(); exe() then does nothing and isEnd() reports true, so the caller polls
	/// isEnd() to leave the screen.
	/// </summary>
	private bool on = true;

	/// <summary>
	/// takoX and takoX2 are the x positions of the two machine sprites; draw() slides them each
	/// frame toward the layout for the current select, in integer steps of a distance divided by
	/// takoF.
	/// </summary>
	private int takoX = 56;

	private int takoX2 = 240;

	private int takoF = 5;

	private string mes_s = string.Empty;

	private Graphics g;

	private EvteDor.MySound s;

	private GameData gd;

	private Keys k;

	private Library l;

	private commonVolumeDraw cv;

	private Image[] img;

	private Image[] img_num;

	private int fc;

	/// <summary>
	/// scene: 0 menu, 1 twenty-frame wait, 2 draw the item, 3 wait for the result message to close.
	/// </summary>
	private int scene;

	private int select;

	private int count;

	private Item item;

	private bool on_mes;

	private int mes_c;

	private PikaPika pikapika;

	public HomeGatya(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		string[] array = new string[6] { "home/home_titlewin", "dangeon/menu/supply/window", "home/home_money", "home/penzo_silver", "home/penzo_gold", "home/back_gatya" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
		}
		string[] array2 = new string[1] { "dangeon/num6x10" };
		img_num = new Image[array2.Length];
		for (int j = 0; j < img_num.Length; j++)
		{
			img_num[j] = tDd.load_image("img/" + array2[j] + ".gif");
		}
		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
		pikapika = new PikaPika(g, tDd);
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
		if (scene == 0)
		{
			// Soft key or key 1 first dismisses a pending message; otherwise it ends the screen,
			// but the rest of this frame's input is still read.
			if (k.SOFT1() || k.num1())
			{
				if (mes_c > 0)
				{
					mes_c = 0;
					on_mes = false;
					s.se(1);
					return;
				}
				end();
			}
			if (k.Select())
			{
				s.se(0);
				if (on_mes)
				{
					on_mes = false;
					mes_c = 0;
					return;
				}
				else if (gd.isHaveItem())
				{
					// Payment is taken here, before task() chooses the item; a failed check only
					// posts a message and leaves scene at 0.
					if (select == 0)
					{
						if (gd.gold >= gold)
						{
							gd.addGold(-gold);
							scene++;
						}
						else
						{
							mes("ゴールドが足りない！");
						}
					}
					else if (select == 1)
					{
						if (gd.medal >= 1)
						{
							gd.addMedal(-1);
							scene++;
						}
						else
						{
							mes("メダルを持ってない！");
						}
					}
				}
				else
				{
					mes("鞄も倉庫もいっぱいだ！");
				}
			}
			// Up and Down wrap between the two options.
			if (k.Up())
			{
				s.se(2);
				select--;
				if (select < 0)
				{
					select = 1;
				}
			}
			else if (k.Down())
			{
				s.se(2);
				select++;
				if (select > 1)
				{
					select = 0;
				}
			}
			return;
		}
		if (scene == 1)
		{
			return;
		}
		// Select in scene 3 only closes the result message; task() then sees on_mes false and
		// returns to the menu.
		if (scene == 3 && k.Select())
		{
			s.se(0);
			if (on_mes)
			{
				on_mes = false;
				mes_c = 0;
				return;
			}
		}
	}

	private void task()
	{
		if (scene == 0)
		{
			return;
		}
		if (scene == 1)
		{
			count++;
			if (count >= 20)
			{
				count = 0;
				scene++;
			}
			return;
		}
		// Runs for a single frame: getItem() fills item, a new Item built from it goes to gd
		// through addSoko2, and the game is saved after scene has moved on.
		if (scene == 2)
		{
			getItem();
			gd.addSoko2(new Item(gd, item));
			mes(l.getItemS(item, 1) + Localize.GetLocalize("が出てきた！！"));
			scene++;
			gd.save();
		}
		else if (scene == 3)
		{
			if (!on_mes)
			{
				scene = 0;
			}
		}
	}

	public void draw()
	{
		string text = string.Empty;
		// Tiles img[5] in a 5 by 5 grid at 48-pixel steps, covering the 240 by 240 screen.
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				tDd.drawImage(g, img[5], j * 48, i * 48);
			}
		}
		int num = 0;
		int num2 = 0;
		// During the wait, the chosen machine is raised 6 pixels for 4 of every 8 frames.
		if (scene == 1)
		{
			if (select == 0 && fc % 8 < 4)
			{
				num = -6;
			}
			if (select == 1 && fc % 8 < 4)
			{
				num2 = -6;
			}
		}
		tDd.drawImage(g, img[3], takoX, 165 - img[3].getHeight() + num);
		tDd.drawImage(g, img[4], takoX2, 165 - img[4].getHeight() + num2);
		// With select 0, takoX moves right by 139/5 = 27 per frame and is clamped at 57 (from
		// -127: -100, -73, ..., 35, then 62 becomes 57); takoX2 moves by 35 and stops once at or
		// past 240 without a clamp.
		if (select == 0)
		{
			if (takoX < 57)
			{
				takoX += 139 / takoF;
				if (takoX > 57)
				{
					takoX = 57;
				}
			}
			if (takoX2 < 240)
			{
				takoX2 += 177 / takoF;
			}
		}
		else
		{
			// With select 1, takoX moves left by 36 until at or below -127, and takoX2 moves left
			// by 32 with a clamp at 41 (from 240: 208, 176, ..., 48, then 16 becomes 41).
			if (takoX > -127)
			{
				takoX -= 184 / takoF;
			}
			if (takoX2 > 41)
			{
				takoX2 -= 161 / takoF;
				if (takoX2 < 41)
				{
					takoX2 = 41;
				}
			}
		}
		pikapika.draw();
		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "ガチャペンゾ", 3, 16);
		tDd.drawImage(g, img[1], (240 - img[1].getWidth()) / 2, 167);
		drawSelect(42, 184 + 12 * select, 155, 12);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, Localize.GetLocalize("ガチャ") + " " + gold + "G", 54, 195);
		tDd.drawString(g, "レアガチャ メダル1枚", 54, 207);
		// Only the top half of img[2] is drawn.
		tDd.drawImage(g, img[2], 155, 3, 0, 0, img[2].getWidth(), img[2].getHeight() / 2);
		tDd.drawImageNumSpace(g, img_num[0], gd.gold, 173, 7, 8);
		tDd.drawImageNumSpace(g, img_num[0], gd.medal, 173, 19, 8);
		if (on_mes)
		{
			tDd.setColor(g, 61, 63, 66, 0.5f);
			tDd.fillRect(g, 0, 112, 240, 16);
			tDd.setColor(g, 255, 255, 255);
			text = mes_s;
			// Centers the text assuming 12 pixels per character, so a 10-character message starts
			// at x 60.
			tDd.drawString(g, text, (240 - 12 * text.Length) / 2, 126);
		}
		cv.draw();
		tDd.unlock(g);
	}

	private void drawSelect(int x, int y, int w, int h)
	{
		tDd.setColor(g, 83, 128, 255);
		tDd.fillRect(g, x, y + 1, w, h - 2);
		tDd.fillRect(g, x + 1, y, w - 2, h);
	}

	private void mes(string str)
	{
		// mes_c is cleared when the message is dismissed; key() checks it to decide whether the
		// soft key closes the message or leaves the screen.
		on_mes = true;
		mes_s = str;
		mes_c = 40;
	}

	private void getItem()
	{
		if (select == 0)
		{
			// When tCw.kakuritu(5) is true, the option-0 draw uses the getItemR() pool instead.
			if (tCw.kakuritu(5))
			{
				getItemR();
				return;
			}
			item = null;
			// Retries random rows of l.item until one is accepted; rows whose column 5 parses to 0
			// or less are never taken here.
			while (item == null)
			{
				int num = tCw.random(l.item.Length);
				int num2 = tCw.parse(l.item[num][5]);
				if (num2 > 0)
				{
					// When tCw.kakuritu(40) is true, a row is taken at once if its column-5 value
					// is within gd.fMax, or, when gd.addDangeon is nonzero, within gd.fMax for
					// values up to 200 and within gd.fMax2 above 200.
					if (tCw.kakuritu(40))
					{
						bool flag = false;
						if (gd.addDangeon == 0)
						{
							if (num2 <= gd.fMax)
							{
								flag = true;
							}
						}
						else if (num2 <= 200 && num2 <= gd.fMax)
						{
							flag = true;
						}
						else if (num2 > 200 && num2 <= gd.fMax2)
						{
							flag = true;
						}
						if (flag)
						{
							item = new Item(gd, tCw.parse(l.item[num][0]), 1);
							break;
						}
					}
					// Otherwise, including when the check above found no match, a row at or above
					// gd.fMax can still be taken if it is under a cap set by gd.fMax: 100 below
					// 70, 140 below 100, 200 below 170, else 240; for example, fMax 80 accepts a
					// value of 130.
					if (gd.addDangeon == 0)
					{
						if (num2 >= gd.fMax)
						{
							if (gd.fMax < 100)
							{
								if (gd.fMax < 70)
								{
									if (num2 <= 100)
									{
										item = new Item(gd, tCw.parse(l.item[num][0]), 1);
									}
								}
								else if (num2 <= 140)
								{
									item = new Item(gd, tCw.parse(l.item[num][0]), 1);
								}
							}
							else if (gd.fMax < 170)
							{
								if (num2 <= 200)
								{
									item = new Item(gd, tCw.parse(l.item[num][0]), 1);
								}
							}
							else if (num2 <= 240)
							{
								item = new Item(gd, tCw.parse(l.item[num][0]), 1);
							}
						}
					}
					else if (num2 >= gd.fMax2)
					{
						// With gd.addDangeon nonzero and a value at or above gd.fMax2, the row is
						// taken while fMax2 is below 270; once fMax2 reaches 270, the next branch
						// takes values of 250 or more that lie below fMax2.
						if (gd.fMax2 < 270)
						{
							item = new Item(gd, tCw.parse(l.item[num][0]), 1);
						}
					}
					else if (gd.fMax2 >= 270 && num2 >= 250)
					{
						item = new Item(gd, tCw.parse(l.item[num][0]), 1);
					}
				}
			}
		}
		else
		{
			getItemR();
		}
	}

	private void getItemR()
	{
		// Takes only rows whose column 5 parses to 0 and whose column 0 is not 249; with
		// gd.addDangeon 0, column 4 must also be 0 and column 6 at most 1, otherwise column 6 may
		// be up to 2.
		item = null;
		while (item == null)
		{
			int num = tCw.random(l.item.Length);
			int num2 = tCw.parse(l.item[num][5]);
			if (num2 != 0)
			{
				continue;
			}
			if (gd.addDangeon == 0)
			{
				if (tCw.parse(l.item[num][0]) != 249 && tCw.parse(l.item[num][4]) == 0 && tCw.parse(l.item[num][6]) <= 1)
				{
					item = new Item(gd, tCw.parse(l.item[num][0]), 1);
				}
			}
			else if (tCw.parse(l.item[num][0]) != 249 && tCw.parse(l.item[num][6]) <= 2)
			{
				item = new Item(gd, tCw.parse(l.item[num][0]), 1);
			}
		}
	}
}
