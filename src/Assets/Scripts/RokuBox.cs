/*
 * A timed treasure-box feature for the home screen. RokuData, taken from mgd.sd, earns one box per
 * 3600 seconds of wall-clock time up to three, and keeps a queue of multiplier digits (1, 2 or 3)
 * that scale each box's contents. RokuBox draws the stacked boxes, a countdown and a sparkle, and
 * opens a window that lists rewards scaled by the front box's multiplier. Picking a reward checks
 * capacity, then shows an ad: adsFinish grants the reward, consumes the box and saves, while
 * adsSkip only closes the window. JumpY supplies the small bounce offsets for the face and the top
 * box.
 */
using System;
using UnityEngine;
using EvteDor;

public class RokuBox
{
	public class RokuData
	{
		public int boxnum;

		/// <summary>
		/// Start of the current earning interval; MinValue means it was never started, and reload
		/// replaces it with the current time.
		/// </summary>
		public DateTime time = DateTime.MinValue;

		/// <summary>
		/// Queue of digit characters, one per upcoming box; the first character is the current
		/// box's multiplier, and makeBaiBox keeps the queue at least 20 long.
		/// </summary>
		public string boxbai = string.Empty;

		private int tick_seconds;

		/// <summary>
		/// Starts at 1 so the first tick() recomputes at once instead of waiting a second.
		/// </summary>
		private float tick_count = 1f;

		private int get_time = 1;

		/// <summary>
		/// One box per get_time * get_time_unit = 1 * 3600 = 3600 seconds.
		/// </summary>
		private int get_time_unit = 3600;

		/// <summary>
		/// Incremented once per recomputed second; its parity makes the clock's separator blink.
		/// </summary>
		private int tickString_count;

		private int stockmax = 3;

		private bool boxincreased;

		private bool kirakira;

		private int getGetTime()
		{
			return get_time * get_time_unit;
		}

		/// <summary>
		/// Credits boxes for the time spent away. Example: with boxnum 0 and 9000 s elapsed, num is
		/// 2 and addBox(2) resets time; because 2 &lt; 3, the leftover 1800 s is carried over, so
		/// the next box is due in 30 minutes.
		/// </summary>
		public void reload()
		{
			makeBaiBox();
			setBlink();
			if (time == DateTime.MinValue)
			{
				time = DateTime.Now;
			}
			TimeSpan timeSpan = DateTime.Now - time;
			int num = (int)(timeSpan.TotalSeconds / getGetTime());
			if (num > 0)
			{
				addBox(num);
			}
			// The leftover part of the interval is carried over only below the cap; while full,
			// the countdown is halted.
			if (boxnum < stockmax)
			{
				int num2 = (int)(timeSpan.TotalSeconds - num * getGetTime());
				time = DateTime.Now;
				time = time.AddSeconds(-num2);
			}
		}

		/// <summary>
		/// Returns the seconds until the next box, recomputed at most once per second of frame
		/// time, or 0 when full. When the countdown drops below zero it adds one box, which
		/// restarts time.
		/// </summary>
		public int tick()
		{
			if (boxnum >= stockmax)
			{
				return 0;
			}
			tick_count += Time.deltaTime;
			if (tick_count < 1f)
			{
				return tick_seconds;
			}
			tick_count = 0f;
			tickString_count++;
			// Example: with 3000 s elapsed, 3600 - 3000 leaves 600 s.
			tick_seconds = (int)(getGetTime() - (DateTime.Now - time).TotalSeconds);
			if (tick_seconds < 0)
			{
				tick_seconds = 0;
				addBox(1);
			}
			return tick_seconds;
		}

		/// <summary>
		/// Formats tick() as two-digit minutes and seconds, so 605 gives "10:05". The colon
		/// alternates with a space on each recomputed second.
		/// </summary>
		public string tickString()
		{
			int num = tick();
			if (num <= 0)
			{
				return "00:00";
			}
			int num2 = num / 60;
			num -= num2 * 60;
			string text = string.Empty + num2;
			if (text.Length == 1)
			{
				text = "0" + text;
			}
			string text2 = string.Empty + num;
			if (text2.Length == 1)
			{
				text2 = "0" + text2;
			}
			if (tickString_count % 2 == 0)
			{
				return text + ":" + text2;
			}
			return text + " " + text2;
		}

		/// <summary>
		/// Reads the cached tick_seconds, so it reflects the last tick() call, not the current
		/// time.
		/// </summary>
		public int getTimeLeftMinute()
		{
			return tick_seconds / 60;
		}

		/// <summary>
		/// Consumes the front box. At the cap the timer was halted, so it restarts from now. The
		/// front multiplier is dropped, the queue is refilled, and the sparkle flag is updated.
		/// </summary>
		public void openBox()
		{
			if (boxnum == stockmax)
			{
				time = DateTime.Now;
			}
			boxnum--;
			boxbai = boxbai.Substring(1);
			makeBaiBox();
			setBlink();
		}

		/// <summary>
		/// The flag is cleared on read, so each increase starts only one bounce.
		/// </summary>
		public bool isIncreased()
		{
			bool result = boxincreased;
			boxincreased = false;
			return result;
		}

		/// <summary>
		/// Adds boxes up to stockmax, sets the increase flag and restarts the interval.
		/// </summary>
		private void addBox(int x)
		{
			if (boxnum >= stockmax)
			{
				return;
			}
			boxnum += x;
			if (boxnum > stockmax)
			{
				boxnum = stockmax;
			}
			boxincreased = true;
			time = DateTime.Now;
		}

		public bool isBlink()
		{
			return kirakira;
		}

		private void setBlink()
		{
			// The sparkle shows for a 2x or 3x front box.
			kirakira = (getBoxBaiNow() > 1);
		}

		/// <summary>
		/// Parses the first character; reload and openBox fill the queue with makeBaiBox before
		/// this is read.
		/// </summary>
		public int getBoxBaiNow()
		{
			return int.Parse(boxbai.Substring(0, 1));
		}

		/// <summary>
		/// Appends digits recursively until the queue holds 20. A roll of 14% gives "2"; failing
		/// that, a second roll of 7% gives "3". Otherwise a quota check forces "2" if the last 10
		/// hold fewer than two "2"s, or "3" if the last 20 hold none; else it appends "1".
		/// </summary>
		private void makeBaiBox()
		{
			if (per(14))
			{
				boxbai += "2";
			}
			else if (per(7))
			{
				boxbai += "3";
			}
			else
			{
				bool flag = false;
				int num = getBaiNum(2, 10);
				if (num < 2)
				{
					flag = true;
					boxbai += "2";
				}
				if (!flag)
				{
					num = getBaiNum(3, 20);
					if (num < 1)
					{
						flag = true;
						boxbai += "3";
					}
				}
				if (!flag)
				{
					boxbai += "1";
				}
			}
			if (boxbai.Length < 20)
			{
				makeBaiBox();
			}
		}

		/// <summary>
		/// Counts the digit bai among the last range characters. It returns 999 while the queue is
		/// shorter than range, so the quotas stay inactive on a short queue.
		/// </summary>
		private int getBaiNum(int bai, int range)
		{
			if (boxbai.Length < range)
			{
				return 999;
			}
			int num = 0;
			int num2 = boxbai.Length - 1;
			while (num2 >= 0 && num2 >= boxbai.Length - range)
			{
				if (int.Parse(boxbai.Substring(num2, 1)) == bai)
				{
					num++;
				}
				num2--;
			}
			return num;
		}

		private bool per(int x)
		{
			// The integer Range excludes its maximum, so the draw is 0..99 and per(x) is true x%
			// of the time.
			return UnityEngine.Random.Range(0, 100) < x;
		}
	}

	private class BoxItem
	{
		public enum IconType
		{
			LV,
			GOLD,
			MEAT
		}

		public enum Type
		{
			LV,
			GOLD,
			HP,
			SP,
			POWER,
			GUARD,
			MAGIC,
			SEARCH
		}

		public string name;

		public int num;

		public IconType itype;

		public Type type;

		public BoxItem(string name, int num, IconType icon, Type t)
		{
			this.name = name;
			this.num = num;
			itype = icon;
			type = t;
		}
	}

	/// <summary>
	/// Plays a fixed, decaying bounce: each table entry is held for time seconds and scaled by
	/// height. getY must be called every frame to advance it.
	/// </summary>
	private class JumpY
	{
		private int index;

		private float count;

		/// <summary>
		/// 23 steps; at 0.02 s each, a bounce lasts about 0.46 s.
		/// </summary>
		private float[] table = new float[]
		{
			1f,
			0.8f,
			0.5f,
			0.2f,
			0f,
			0.8f,
			0.5f,
			0.2f,
			0f,
			0.6f,
			0.4f,
			0.2f,
			0f,
			0.4f,
			0.2f,
			0f,
			0.3f,
			0.1f,
			0f,
			0.1f,
			0f,
			0.1f,
			0f
		};

		private float height = 1f;

		private float time = 0.05f;

		private bool end = true;

		public JumpY()
		{
		}

		public void init(float height, float frametime)
		{
			this.height = height;
			time = frametime;
		}

		public void jump()
		{
			index = 0;
			count = 0f;
			end = false;
		}

		/// <summary>
		/// Returns 0 when idle. It advances at most one step per call, however large deltaTime is;
		/// the int cast truncates, so 0.2 * 5 gives 1.
		/// </summary>
		public int getY()
		{
			if (end)
			{
				return 0;
			}
			count += Time.deltaTime;
			if (count >= time)
			{
				count = 0f;
				index++;
				if (index >= table.Length)
				{
					end = true;
					index = 0;
					return 0;
				}
			}
			return (int)(table[index] * height);
		}
	}

	private MyWork w;

	private My.GameData mgd;

	private GameData gd;

	private tips_Doja5_draw tDd;

	private Graphics g;

	private Keys keys;

	private MySound s;

	private Image img_table;

	private Image img_timebar;

	private Image img_button;

	private Image img_box;

	private Image[] img_icons;

	private Image img_window;

	private Image img_hukidashi;

	private Image img_roku;

	private RokuBox.RokuData rokudata;

	private PikaPika pika;

	private bool window_on;

	/// <summary>
	/// Gold per multiplier unit; makeBox offers gold * multiplier, for example 2000 * 2 = 4000.
	/// </summary>
	private int gold = 2000;

	private string[] mes;

	private RokuBox.BoxItem[] box;

	private int select;

	private RokuBox.JumpY roku_jump;

	private float rokurandom_count;

	private RokuBox.JumpY[] jump_box = new RokuBox.JumpY[3];

	/// <summary>
	/// Loads the images and sets up the bounce animators. It reloads the shared RokuData so boxes
	/// earned while away are credited before the first draw.
	/// </summary>
	public RokuBox(MyWork w, My.GameData mgd, GameData gd, tips_Doja5_draw tdd, Graphics g, Keys k, MySound s)
	{
		this.w = w;
		this.mgd = mgd;
		this.gd = gd;
		this.tDd = tdd;
		this.g = g;
		keys = k;
		this.s = s;
		string path = "img/home/ads/";
		img_table = tDd.load_image(path + "ads_table.png");
		img_timebar = tDd.load_image(path + "ads_time_plate");
		img_button = tDd.load_image(path + "ads_button");
		img_box = tDd.load_image(path + "ads_box");
		string[] array = new string[]
		{
			path + "lv",
			"img/dangeon/menu/gold",
			path + "meet"
		};
		img_icons = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img_icons[i] = tDd.load_image(array[i]);
		}
		img_window = tDd.load_image(path + "ads_window");
		img_hukidashi = tDd.load_image(path + "ads_hukidashi");
		img_roku = tDd.load_image("img/story/face_roku_1");
		roku_jump = new RokuBox.JumpY();
		roku_jump.init(10f, 0.02f);
		for (int j = 0; j < jump_box.Length; j++)
		{
			jump_box[j] = new RokuBox.JumpY();
			jump_box[j].init(5f, 0.02f);
		}
		rokudata = mgd.sd.rokudata;
		rokudata.reload();
		pika = new PikaPika(g, tdd, 180, 157, 17, 7, 5);
	}

	/// <summary>
	/// Per-frame input. When closed, num9 opens the window, but only on phones or the Windows
	/// editor. When open, num1 closes it; with rewards listed, Up/Down move the selection with
	/// wraparound and Select validates the choice, then shows the ad.
	/// </summary>
	public void key()
	{
		if (!window_on)
		{
			bool flag = keys.num9();
			if (flag && (MyWork.isPhone() || Application.platform == RuntimePlatform.WindowsEditor))
			{
				s.se(0);
				startWindow();
			}
		}
		else
		{
			if (box == null)
			{
				bool flag = keys.num1();
				if (flag)
				{
					s.se(1);
					endWindow();
				}
			}
			else
			{
				bool flag = keys.Select();
				if (flag)
				{
					s.se(0);
					// Enum order puts every meat type at HP or later, so >= HP selects them all.
					if (box[select].type >= RokuBox.BoxItem.Type.HP)
					{
						if (!gd.isHaveItem())
						{
							setRoku(Localize.GetLocalize("鞄と倉庫がいっぱいで、もう持てないぞ。"));
							return;
						}
					}
					else if (box[select].type == RokuBox.BoxItem.Type.LV)
					{
						if (!gd.isAddLvToPlayer())
						{
							setRoku(Localize.GetLocalize("もうレベルが最大だぞ。"));
							return;
						}
					}
					else if (box[select].type == RokuBox.BoxItem.Type.GOLD && !gd.isAddGold(box[select].num))
					{
						setRoku(Localize.GetLocalize("ゴールドがマックスでこれ以上持てないぞ。"));
						return;
					}
					// The outcome comes back through adsFinish or adsSkip; the window stays open
					// until then.
					MyUnityAdsSimple.show(new MyWork.ClickMethod(adsFinish), new MyWork.ClickMethod(adsSkip));
				}
				else
				{
					bool flag2 = keys.num1();
					if (flag2)
					{
						s.se(1);
						endWindow();
					}
					else
					{
						bool flag3 = keys.Up();
						if (flag3)
						{
							s.se(2);
							select--;
							if (select < 0)
							{
								select = box.Length - 1;
							}
						}
						else
						{
							bool flag4 = keys.Down();
							if (flag4)
							{
								s.se(2);
								select++;
								if (select >= box.Length)
								{
									select = 0;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws one, two, or three or more boxes; only the topmost box bounces when the count rises.
	/// tickString calls tick(), so boxes accrue while running only as draw is called.
	/// </summary>
	public void draw()
	{
		if (window_on)
		{
			PixelDraw.canvasBrightnessAll(0.5f);
		}
		int num = 160;
		int num2 = 150;
		tDd.drawImage(g, img_table, num, num2);
		if (rokudata.boxnum == 1)
		{
			if (rokudata.isIncreased())
			{
				jump_box[0].jump();
			}
			tDd.drawImage(g, img_box, num + 11, num2 - 2 - jump_box[0].getY());
		}
		else if (rokudata.boxnum == 2)
		{
			if (rokudata.isIncreased())
			{
				jump_box[0].jump();
			}
			tDd.drawImage(g, img_box, num + 4, num2 - 6);
			tDd.drawImage(g, img_box, num + 22, num2 - 3 - jump_box[0].getY());
		}
		else if (rokudata.boxnum >= 3)
		{
			if (rokudata.isIncreased())
			{
				jump_box[0].jump();
			}
			tDd.drawImage(g, img_box, num + 4, num2 - 6);
			tDd.drawImage(g, img_box, num + 22, num2 - 3);
			tDd.drawImage(g, img_box, num + 11, num2 - 20 - jump_box[0].getY());
		}
		// Sparkles only when a box exists and its multiplier is above 1.
		if (rokudata.boxnum > 0 && rokudata.isBlink())
		{
			pika.draw();
		}
		tDd.drawStringHuti(g, rokudata.tickString(), num + 2, num2 + 25 + 12 + 1, 50, 50, 60, 255, 255, 255);
		tDd.drawImage(g, img_button, num + 36, num2 + 20);
		drawWindow();
	}

	/// <summary>
	/// Also calls rokuRandom each frame, so the face rotates hints while the window is open.
	/// </summary>
	private void drawWindow()
	{
		if (!window_on)
		{
			return;
		}
		tDd.drawImage(g, img_roku, 153, 78 - roku_jump.getY());
		int num = 16;
		int num2 = 31;
		tDd.drawImage(g, img_hukidashi, num, num2);
		tDd.setColor(g, 255, 255, 255);
		if (mes != null)
		{
			for (int i = 0; i < mes.Length; i++)
			{
				tDd.drawString(g, mes[i], num + 7, num2 + 5 + 12 + 12 * i);
			}
		}
		num = 36;
		num2 = 93;
		tDd.drawImage(g, img_window, num, num2);
		if (box == null)
		{
			num += 9;
			num2 += 6;
			tDd.drawString(g, "宝箱がない…", num, num2 + 12);
		}
		else
		{
			num += 9;
			num2 += 6;
			tDd.setColor(g, 75, 150, 255);
			// The highlight bar uses the same 12-pixel row pitch as the list.
			tDd.fillRect(g, num - 2, num2 + 12 * select, 95, 12);
			tDd.setColor(g, 255, 255, 255);
			for (int j = 0; j < box.Length; j++)
			{
				tDd.drawImage(g, img_icons[(int)box[j].itype], num, num2 + 12 * j);
				tDd.drawString(g, box[j].name, num + 12, num2 + 12 + 12 * j);
			}
		}
		rokuRandom();
	}

	/// <summary>
	/// Builds one entry per BoxItem.Type, with amount num, except gold at num * gold. With
	/// multiplier 2, that is level +2, 4000 gold, or 2 of each meat. The first two entries take the
	/// LV and GOLD icons by cast; the rest take MEAT. box is null when there is no box, so the
	/// window shows the empty text.
	/// </summary>
	private void makeBox(int num)
	{
		if (rokudata.boxnum <= 0)
		{
			box = null;
			return;
		}
		int num2 = num * gold;
		string[] array = new string[]
		{
			Localize.GetLocalize("レベル＋"),
			Localize.GetLocalize("ゴールド"),
			Localize.GetLocalize("HPアップ肉"),
			Localize.GetLocalize("SPアップ肉"),
			Localize.GetLocalize("力アップ肉"),
			Localize.GetLocalize("守アップ肉"),
			Localize.GetLocalize("魔アップ肉"),
			Localize.GetLocalize("探アップ肉")
		};
		box = new RokuBox.BoxItem[array.Length];
		for (int i = 0; i < Enum.GetNames(typeof(RokuBox.BoxItem.Type)).Length; i++)
		{
			string text = array[i];
			int num3 = num;
			if (i == 1)
			{
				num3 = num2;
			}
			RokuBox.BoxItem.IconType icon = RokuBox.BoxItem.IconType.LV;
			if (i <= 1)
			{
				icon = (RokuBox.BoxItem.IconType)i;
			}
			if (i == 0)
			{
				text = text + string.Empty + num3;
			}
			else if (i == 1)
			{
				text = string.Empty + num3 + text;
			}
			else
			{
				icon = RokuBox.BoxItem.IconType.MEAT;
				text = text + string.Empty + num3 + Localize.GetLocalize("個");
			}
			RokuBox.BoxItem value = new RokuBox.BoxItem(text, num3, icon, (RokuBox.BoxItem.Type)i);
			box[i] = value;
		}
	}

	/// <summary>
	/// Blocks the home keys and resets the selection. It greets by multiplier (index multiplier -
	/// 1) when a box exists, or with the minutes left otherwise.
	/// </summary>
	private void startWindow()
	{
		Home.setHomeKeyOff(true);
		select = 0;
		window_on = true;
		makeBox(rokudata.getBoxBaiNow());
		if (rokudata.boxnum > 0)
		{
			string[] array = new string[]
			{
				Localize.GetLocalize("動画を見たら、オレのお宝から１つだけおすそわけだぜ。欲しいのを選択したら動画が再生されるぜ。"),
				Localize.GetLocalize("おお！中身が二倍の宝箱だぜ！ラッキーだな！動画を見たら１個プレゼントだぜ。"),
				Localize.GetLocalize("のおぉぉ！中身が３倍の宝箱だぜ！超ラッキーだな！動画を見たら１個プレゼントだぜ。")
			};
			setRoku(array[rokudata.getBoxBaiNow() - 1]);
		}
		else
		{
			// Example: 1799 cached seconds display as 29 minutes.
			setRoku(Localize.GetLocalize("宝箱はまだ見つかってないぜ。あと") + rokudata.getTimeLeftMinute() + Localize.GetLocalize("分後には見つかるはずだぜ。"));
		}
	}

	private void endWindow()
	{
		Home.setHomeKeyOff(false);
		window_on = false;
	}

	/// <summary>
	/// Grants the selected reward: LV raises the level by num, GOLD adds gold, and meats add num
	/// single items with id 181 plus the offset from HP, so HP gives 181 and SEARCH gives 186.
	/// </summary>
	public void adsFinish()
	{
		string text = box[select].name + Localize.GetLocalize("を入手！");
		if (box[select].type == RokuBox.BoxItem.Type.LV)
		{
			this.gd.p.lvUp(box[select].num);
			text = Localize.GetLocalize("レベルが") + box[select].num + Localize.GetLocalize("上がった！");
		}
		else if (box[select].type == RokuBox.BoxItem.Type.GOLD)
		{
			this.gd.addGold(box[select].num);
		}
		else
		{
			for (int i = 0; i < box[select].num; i++)
			{
				this.gd.addSoko2(new Item(this.gd, 181 + (box[select].type - RokuBox.BoxItem.Type.HP), 1));
			}
		}
		// The box is consumed only after granting, and the save covers both the reward and the box
		// change.
		rokudata.openBox();
		this.gd.save();
		Home.info(text);
		endWindow();
	}

	public void adsSkip()
	{
		endWindow();
	}

	/// <summary>
	/// Splits the text with MyWork.splitNum(text, 12) and bounces the face. Resetting the hint
	/// timer holds each new message for 4.5 seconds.
	/// </summary>
	private void setRoku(string text)
	{
		mes = MyWork.splitNum(text, 12);
		roku_jump.jump();
		rokurandom_count = 0f;
	}

	/// <summary>
	/// After 4.5 s of the window being open, replaces the message with a randomly picked hint.
	/// </summary>
	private void rokuRandom()
	{
		rokurandom_count += Time.deltaTime;
		if (rokurandom_count < 4.5f)
		{
			return;
		}
		rokurandom_count = 0f;
		string[] array = new string[]
		{
			Localize.GetLocalize("宝箱は１時間あればゲットしてこれるぜ。"),
			Localize.GetLocalize("宝箱は３個まで置いとけるぜ。"),
			Localize.GetLocalize("残念だが宝箱の中身は全部同じだぜ。"),
			Localize.GetLocalize("宝箱機能はコンフィグでオフにできるぞ。"),
			Localize.GetLocalize("宝箱は時々中身が２倍のことがあるぜ。"),
			Localize.GetLocalize("超低確率で中身が３倍のこともあるぜ！"),
			Localize.GetLocalize("倍宝箱の時はキラキラ光るかもな。")
		};
		setRoku(array[w.random(array.Length)]);
	}
}
