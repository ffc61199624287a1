/*
 * Runs the dungeon entry screen one frame per exe(). Scene 0 offers going to the deepest floor or
 * choosing a floor, plus two matching rows for the added dungeon when gd.addDangeon is 1. Scene 1
 * adjusts the chosen floor number, which is kept in gd.selectF or gd.selectF2. Confirming sets
 * gd.dangeonF and gd.homeToDangeon, then ends the screen.
 */
using EvteDor;

public class HomeDan : HomeSubBase
{
	private Graphics g;

	private MySound s;

	private GameData gd;

	private Keys k;

	private Library l;

	private commonVolumeDraw cv;

	private Image[] img;

	private int fc;

	private int scene;

	private int select;

	private bool on = true;

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	public HomeDan(Graphics g, MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		string[] array = new string[3] { "home/home_titlewin", "dangeon/menu/supply/window", "home/back_dan" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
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
		on = false;
	}

	public bool isEnd()
	{
		return !on;
	}

	private void key()
	{
		// SOFT1 leaves from either scene; key 1 leaves only in scene 0, because scene 1 uses it to
		// go back.
		if (k.SOFT1() || (scene == 0 && k.num1()))
		{
			end();
		}
		if (scene == 0)
		{
			if (k.Select())
			{
				s.se(0);
				// Rows 0 and 2 enter at the deepest floor at once; rows 1 and 3 open scene 1 to
				// pick a floor.
				if (select == 0 || select == 2)
				{
					if (select == 0)
					{
						gd.dangeonF = gd.fMax;
					}
					else if (gd.addDangeon == 1 && select == 2)
					{
						gd.dangeonF = gd.fMax2;
					}
					gd.homeToDangeon = true;
					end();
				}
				else
				{
					scene++;
					tDw.setSoftLabel(commonCanvas.frame, "戻る", "ｷｬﾝｾﾙ");
				}
				return;
			}
			if (k.Up())
			{
				s.se(2);
				select--;
				// Up from row 0 wraps to the last row, which is 1 or 3 depending on gd.addDangeon.
				if (select < 0)
				{
					select = 1;
					if (gd.addDangeon == 1)
					{
						select = 3;
					}
				}
				return;
			}
			if (k.Down())
			{
				s.se(2);
				select++;
				if (gd.addDangeon == 0 && select > 1)
				{
					select = 0;
				}
				else if (gd.addDangeon == 1 && select > 3)
				{
					select = 0;
				}
				return;
			}
		}
		if (scene != 1)
		{
			return;
		}
		// Going back to scene 0 keeps select, so the same row stays highlighted.
		if (k.SOFT2() || k.num1())
		{
			s.se(1);
			tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
			scene = 0;
		}
		if (k.Select())
		{
			s.se(0);
			if (select == 1)
			{
				gd.dangeonF = gd.selectF;
			}
			else if (gd.addDangeon == 1 && select == 3)
			{
				gd.dangeonF = gd.selectF2;
			}
			gd.homeToDangeon = true;
			end();
		}
		else if (k.Up())
		{
			s.se(2);
			// Row 1 edits gd.selectF within 1 to gd.fMax; any other row edits gd.selectF2 within
			// 201 to gd.fMax2.
			if (select == 1)
			{
				gd.selectF++;
				if (gd.selectF > gd.fMax)
				{
					gd.selectF = gd.fMax;
				}
			}
			else
			{
				gd.selectF2++;
				if (gd.selectF2 > gd.fMax2)
				{
					gd.selectF2 = gd.fMax2;
				}
			}
		}
		else if (k.Down())
		{
			s.se(2);
			if (select == 1)
			{
				gd.selectF--;
				if (gd.selectF < 1)
				{
					gd.selectF = 1;
				}
			}
			else
			{
				gd.selectF2--;
				if (gd.selectF2 < 201)
				{
					gd.selectF2 = 201;
				}
			}
		}
		else if (k.Right())
		{
			s.se(2);
			if (select == 1)
			{
				// Right lowers the floor by 10 and Left raises it by 10, with the same clamps; for
				// example, gd.selectF 7 minus 10 clamps to 1.
				gd.selectF -= 10;
				if (gd.selectF < 1)
				{
					gd.selectF = 1;
				}
			}
			else
			{
				gd.selectF2 -= 10;
				if (gd.selectF2 < 201)
				{
					gd.selectF2 = 201;
				}
			}
		}
		else if (k.Left())
		{
			s.se(2);
			if (select == 1)
			{
				gd.selectF += 10;
				if (gd.selectF > gd.fMax)
				{
					gd.selectF = gd.fMax;
				}
			}
			else
			{
				gd.selectF2 += 10;
				if (gd.selectF2 > gd.fMax2)
				{
					gd.selectF2 = gd.fMax2;
				}
			}
		}
	}

	private void task()
	{
	}

	public void draw()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				tDd.drawImage(g, img[2], j * 48, i * 48);
			}
		}
		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "ダンジョン", 3, 16);
		tDd.drawImage(g, img[1], (240 - img[1].getWidth()) / 2, (240 - img[1].getHeight()) / 2);
		if (scene == 0)
		{
			// Highlight rows are 12 pixels apart from y=94, matching the text baselines at 106 +
			// 12 * row.
			drawSelect(45, 94 + select * 12, 150, 12);
			tDd.setColor(g, 255, 255, 255);
			string[] array = new string[4]
			{
				Localize.GetLocalize("最新階へ") + gd.fMax + "F",
				"階を選択する",
				Localize.GetLocalize("追加ダンジョン最新") + gd.fMax2 + "F",
				"追加ダンジョン階選択"
			};
			for (int k = 0; k < array.Length; k++)
			{
				// Rows 2 and 3 are drawn only when gd.addDangeon is not 0.
				if (gd.addDangeon != 0 || k <= 1)
				{
					tDd.drawString(g, array[k], 53, 106 + 12 * k);
				}
			}
		}
		else
		{
			int num = gd.selectF;
			// Scene 1 shows gd.selectF2 only for row 3, the same choice key() makes.
			if (select == 3)
			{
				num = gd.selectF2;
			}
			string[] array2 = new string[3] { string.Empty + num + "F", "↑↓で±1", "←→で±10" };
			tDd.setColor(g, 255, 255, 255);
			for (int l = 0; l < array2.Length; l++)
			{
				tDd.drawString(g, array2[l], 53, 106 + 12 * l);
			}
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
}
