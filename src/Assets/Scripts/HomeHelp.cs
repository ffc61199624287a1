/*
 * Shows a help screen built from a tab-separated data file chosen by language. HelpTextSet parses
 * that file once into titled HelpText entries, each wrapped into pages. Scene 0 is a scrolling
 * table of contents; Select opens the chosen entry in scene 1, where Left and Right turn its pages
 * and the second soft key or key 1 goes back. exe() repaints only when input has set the paint
 * flag.
 */
using System;
using System.Collections.Generic;

public class HomeHelp : HomeSubBase
{
	private class HelpTextSet
	{
		public List<HelpText> helps = new List<HelpText>();

		public HelpTextSet()
		{
			string text = Etc.getRootPath() + "data/helpData2" + LanguageData.GetTale();
			string[] array = new MyWork().loadRText(text).Split('\n');
			string text2 = string.Empty;
			string title = string.Empty;
			for (int i = 0; i < array.Length; i++)
			{
				// Blank lines and any line containing // anywhere are skipped; the first tab field
				// must parse as an integer, or int.Parse throws.
				if (array[i].Trim().Length < 1 || array[i].indexOf("//") >= 0)
				{
					continue;
				}
				string[] array2 = array[i].Split('\t');
				// Only rows whose first field is 0 start an entry; other rows the outer loop
				// reaches are skipped, because the inner loop has already gathered them.
				if (int.Parse(array2[0]) != 0)
				{
					continue;
				}
				text2 = string.Empty;
				title = array2[1];
				// Collects the second field of each following row, one per line, until the next 0
				// row; setting i to j - 1 makes the outer i++ land on that row. For rows 0 A, 1 x,
				// 1 y, 0 B, entry A gets the lines x and y.
				for (int j = i + 1; j < array.Length; j++)
				{
					if (array[j].Trim().Length >= 1 && array[j].indexOf("//") < 0)
					{
						array2 = array[j].Split('\t');
						if (int.Parse(array2[0]) == 0)
						{
							i = j - 1;
							break;
						}
						if (array2[1].Length > 1)
						{
							array2[1] = array2[1].Trim();
						}
						text2 = text2 + array2[1] + "\n";
					}
				}
				HelpText helpText = new HelpText(text2);
				helpText.setTitle(title);
				helps.Add(helpText);
			}
		}
	}

	private class HelpText
	{
		private class Text
		{
			public List<string> strs = new List<string>();

			public Text()
			{
			}
		}

		private int page;

		private char sep = '\n';

		private int charNum = 19;

		private int pageRow = 17;

		private List<Text> texts = new List<Text>();

		public string title = string.Empty;

		public HelpText(string data)
		{
			// Each source line is cut into pieces of charNum characters, and those rows are packed
			// 17 to a page; a new page starts only when an 18th row arrives, so 40 rows give pages
			// of 17, 17 and 6.
			string[] array = data.Split(sep);
			Text text = new Text();
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = MyWork.splitNum(array[i], charNum);
				array2 = MyWork.splitNumAdjustment(array2);
				for (int j = 0; j < array2.Length; j++)
				{
					if (text.strs.Count >= pageRow)
					{
						texts.Add(text);
						text = new Text();
					}
					text.strs.Add(array2[j]);
				}
			}
			if (text.strs.Count >= 1)
			{
				texts.Add(text);
			}
		}

		public void setTitle(string title)
		{
			this.title = title;
		}

		public void addPage(int x)
		{
			// Clamps to the existing pages; each entry keeps its own page, so reopening an entry
			// shows the page last viewed.
			page += x;
			if (page < 0)
			{
				page = 0;
			}
			else if (page >= texts.Count)
			{
				page = texts.Count - 1;
			}
		}

		public void drawTitle(Graphics g, tips_Doja5_draw tDd, int x, int y)
		{
			tDd.drawString(g, title, x, y);
		}

		public void draw(Graphics g, tips_Doja5_draw tDd)
		{
			for (int i = 0; i < texts[page].strs.Count; i++)
			{
				tDd.drawString(g, texts[page].strs[i], 5, 40 + 12 * i);
			}
		}
	}

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	private tips_txt_load ttl = new tips_txt_load();

	private bool on = true;

	private string title = "説明";

	/// <summary>
	/// Set by any input that changes the view and cleared at the end of draw(), so exe() repaints
	/// only after a change.
	/// </summary>
	private bool paint = true;

	private Graphics g;

	private EvteDor.MySound s;

	private GameData gd;

	private Keys k;

	private Library l;

	private commonVolumeDraw cv;

	private Image[] img;

	private int fc;

	private string[][] data;

	private List<HelpText> helpTexts = new List<HelpText>();

	/// <summary>
	/// select is the highlighted visible row (0 to 16) and shift is the scroll offset; the chosen
	/// entry is helps[select + shift].
	/// </summary>
	private int select;

	private int shift;

	private int page;

	private int scene;

	private HelpTextSet helpSet;

	public HomeHelp(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		string[] array = new string[2] { "home/home_titlewin", "dangeon/menu/supply/window" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
		}
		helpSet = new HelpTextSet();
		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
	}

	public void exe()
	{
		if (on)
		{
			key();
			task();
			if (paint)
			{
				draw();
			}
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
			if (k.SOFT1() || k.num1())
			{
				// Ending does not stop Select from being read in the same frame.
				end();
			}
			if (k.Select())
			{
				s.se(0);
				scene++;
				paint = true;
				tDw.setSoftLabel(commonCanvas.frame, string.Empty, "目次");
			}
			else if (k.Up())
			{
				s.se(2);
				paint = true;
				select--;
				if (select < 0)
				{
					// At the top row, Up scrolls the list back by one while entries remain above.
					select = 0;
					if (select + shift > 0)
					{
						shift--;
					}
				}
			}
			else if (k.Down())
			{
				s.se(2);
				paint = true;
				select++;
				if (select > 16)
				{
					// At row 16, Down scrolls forward while select + shift is below the last
					// index; with 20 entries, shift stops at 3.
					select = 16;
					if (select + shift < helpSet.helps.Count - 1)
					{
						shift++;
					}
				}
			}
		}
		else
		{
			if (k.SOFT2() || k.num1())
			{
				s.se(1);
				// Going back to the contents restores the soft label and title; select and shift
				// are kept.
				scene = 0;
				page = 0;
				paint = true;
				tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
				title = "説明";
			}
			if (k.Right())
			{
				s.se(2);
				paint = true;
				page++;
				helpSet.helps[select + shift].addPage(1);
			}
			else if (k.Left())
			{
				s.se(2);
				paint = true;
				helpSet.helps[select + shift].addPage(-1);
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
		tDd.drawString(g, title, 3, 16);
		if (scene == 0)
		{
			// Draws up to 18 titles starting at shift and skips indices past the list; the
			// selected row is white, the others grey.
			for (int i = 0; i < 18; i++)
			{
				if (i + shift >= helpSet.helps.Count)
				{
					continue;
				}
				if (i == select)
				{
					tDd.setColor(g, 255, 255, 255);
				}
				else
				{
					tDd.setColor(g, 190, 190, 190);
				}
				helpSet.helps[i + shift].drawTitle(g, tDd, 8, 35 + 12 * i);
			}
		}
		if (scene == 1)
		{
			tDd.setColor(g, 150, 210, 255);
			helpSet.helps[select + shift].draw(g, tDd);
		}
		cv.draw();
		tDd.unlock(g);
		paint = false;
	}
}
