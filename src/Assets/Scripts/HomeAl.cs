/*
 * Runs the home alchemy screen one frame per exe() call: key() reads input, task() finishes a
 * pending alchemy and feeds the message queue, and draw() renders the 240-pixel-wide screen. scene
 * holds the state: 0 is the mode menu, 1 is free alchemy with chosen materials in sozai, 2 is
 * alchemy from a chosen recipe, and 3 is a one-frame state in which task() stores the newItem set
 * by freeAl() or recipeAl(). While the item picker or recipe book submenu is open, exe() hands
 * each frame to it and merges its result when it ends. Messages queue in info_v and are shown one
 * at a time until the player confirms each.
 */
using EvteDor;

public class HomeAl : HomeSubBase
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

	/// <summary>
	/// Materials chosen in free alchemy, in slot order; the slot whose index equals sozai.size() is
	/// the empty add slot.
	/// </summary>
	private Vector sozai = new Vector();

	/// <summary>
	/// Predicted product of the current materials, kept only if the recipe book already records it;
	/// yoso2 stays true when a match exists but is hidden, so draw() shows the vague hint instead.
	/// </summary>
	private Item yoso;

	private bool yoso2;

	private bool lvupAl;

	/// <summary>
	/// Result of isLvup(): 0 means no level-up merge, 1 means the level would rise, 2 means the
	/// highest material is already at the cap.
	/// </summary>
	private int lvupOk;

	private Item recipe;

	/// <summary>
	/// Recomputed by draw() each frame in scene 2 and read by key() on the next frame to allow
	/// recipe alchemy.
	/// </summary>
	private bool recipeOk;

	/// <summary>
	/// Set when a special product replaces the normal one; task() reports it and clears it after
	/// storing the item.
	/// </summary>
	private bool spAlchemy;

	private Item newItem;

	private MenuItem mi;

	private bool menuitem_on;

	private MenuBookAlchemy mba;

	private bool menubookalchemy_on;

	private bool on = true;

	private Image img_backillust;

	private bool on_info;

	/// <summary>
	/// Frames since the current banner opened; draw() uses it for the opening animation.
	/// </summary>
	private int info_c;

	private string info_mes = string.Empty;

	/// <summary>
	/// Set by Select while a message shows; task() then swaps in the next queued message.
	/// </summary>
	private bool info_key;

	/// <summary>
	/// Vertical bob offset of the message icon, cycling 0 to 3.
	/// </summary>
	private int info_y;

	private Vector info_v = new Vector();

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	public HomeAl(Graphics g, MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;
		// draw() refers to these images by index, so their order matters.
		string[] array = new string[7] { "home/home_titlewin", "dangeon/menu/supply/window", "home/back_al", "home/home_al_itemwin", "home/home_al_itemwinselect", "dangeon/menu/dic/menu_item_notice2", "dangeon/mes_icon" };
		img = new Image[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			img[i] = tDd.load_image("img/" + array[i] + ".gif");
		}
		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
		img_backillust = tDd.load_image("img/home/alchemy.png");
	}

	public void exe()
	{
		if (!on)
		{
			return;
		}
		// While the item picker is open, it alone gets the frame. When it ends, the picked
		// material is added unless the same inventory entry (same index and bag) is already in
		// sozai.
		if (menuitem_on)
		{
			mi.exe();
			if (mi.isEnd())
			{
				Item sozai = mi.getSozai();
				if (sozai != null)
				{
					bool flag = false;
					for (int i = 0; i < this.sozai.size(); i++)
					{
						Item item = (Item)this.sozai.elementAt(i);
						if (item.index == sozai.index && item.bag == sozai.bag)
						{
							info("同じ道具は指定できません！");
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						// When select equals the count, it is on the add slot, so the material is
						// appended; otherwise the slot is replaced.
						if (select == this.sozai.size())
						{
							this.sozai.addElement(sozai);
						}
						else
						{
							this.sozai.setElementAt(sozai, select);
						}
						yoso = checkAl(this.sozai);
						if (yoso != null)
						{
							yoso2 = true;
							// A prediction is named only if the recipe book count is nonzero;
							// otherwise yoso2 keeps the hint.
							if (gd.getBookAlchemy(yoso.id, 1) == 0)
							{
								yoso = null;
							}
						}
						lvupOk = isLvup();
					}
				}
				tDw.setSoftLabel(commonCanvas.frame, "ｷｬﾝｾﾙ", "錬金");
				menuitem_on = false;
			}
		}
		else if (menubookalchemy_on)
		{
			mba.exe();
			if (mba.isEnd())
			{
				Item item2 = mba.getSelectItem();
				if (item2 != null)
				{
					recipe = item2;
				}
				tDw.setSoftLabel(commonCanvas.frame, "ｷｬﾝｾﾙ", "錬金");
				menubookalchemy_on = false;
			}
		}
		else
		{
			// key() may open a submenu; task and draw are then skipped for this frame, and the
			// submenu runs from the next frame.
			key();
			if (!menuitem_on && !menubookalchemy_on)
			{
				task();
				draw();
				fc++;
				tCw.sleepWait(0);
			}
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
		// While a message is showing, only Select is handled, so other input cannot change the
		// scene under the banner.
		if (!on_info)
		{
			if (k.SOFT1() || k.num1())
			{
				if (scene == 0)
				{
					end();
				}
				else
				{
					s.se(1);
					scene = 0;
					select = 0;
					tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
				}
			}
			if (k.SOFT2() || k.num3())
			{
				// SOFT2 starts alchemy; scene 3 makes the next task() store the product.
				if (scene == 1 && sozai.size() > 0)
				{
					freeAl();
					scene = 3;
				}
				else if (scene == 2 && recipeOk)
				{
					recipeAl();
					scene = 3;
				}
			}
			if (k.Select())
			{
				s.se(0);
				if (scene == 0)
				{
					if (select == 0)
					{
						scene = 1;
					}
					else if (select == 1)
					{
						scene = 2;
					}
					tDw.setSoftLabel(commonCanvas.frame, "ｷｬﾝｾﾙ", "錬金");
				}
				else if (scene == 1)
				{
					// Select on a filled slot starts free alchemy. On the add slot, it clears the
					// prediction and opens the item picker, passing sozai.
					if (isSetSozai(select))
					{
						freeAl();
						scene = 3;
						return;
					}
					yoso = null;
					yoso2 = false;
					lvupOk = 0;
					mi = new MenuItem(g, s, gd, k, true, sozai);
					menuitem_on = true;
					return;
				}
				else if (scene == 2)
				{
					mba = new MenuBookAlchemy(g, s, gd, k, MenuBookAlchemy.HOME);
					menubookalchemy_on = true;
					return;
				}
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
				// In scene 1, select stops at the last slot (alchemyNum - 1) and at the add slot.
				// For example, with alchemyNum 5 and 2 materials, select goes from 3 back to 2.
				// Scene 2 has one row, so select stays 0.
				if (scene == 0 && select > 1)
				{
					select = 1;
				}
				if (scene == 1)
				{
					if (sozai.size() == 0)
					{
						select = 0;
					}
					else if (select >= gd.alchemyNum)
					{
						select = gd.alchemyNum - 1;
					}
					else if (select > sozai.size())
					{
						select = sozai.size();
					}
				}
				if (scene == 2)
				{
					select = 0;
				}
			}
			if (scene == 1 && (k.Left() || k.Right()))
			{
				s.se(1);
				// Left or Right on a filled slot removes that material and recomputes the
				// prediction and level-up state; on the add slot it does nothing.
				if (sozai.size() > 0 && select < sozai.size())
				{
					sozai.removeElementAt(select);
					yoso = checkAl(sozai);
					yoso2 = false;
					if (yoso != null)
					{
						yoso2 = true;
						if (gd.getBookAlchemy(yoso.id, 1) == 0)
						{
							yoso = null;
						}
					}
					lvupOk = isLvup();
				}
			}
		}
		else if (k.Select())
		{
			s.se(0);
			info_key = true;
			// With the queue empty, this Select closes the banner; otherwise task() shows the next
			// message.
			if (info_v.size() == 0)
			{
				on_info = false;
			}
		}
	}

	private void task()
	{
		// Scene 3 lasts one frame: it queues the result messages, stores newItem, records it in
		// the recipe book and saves.
		if (scene == 3)
		{
			if (spAlchemy)
			{
				info("特殊錬金発生！！");
			}
			string text = l.getItemS(newItem, 1) + "Lv" + newItem.lv;
			info(text + Localize.GetLocalize("ができた！"));
			// The first-success check runs before upBookAlchemy() raises the count, so it fires
			// only on the first creation; level-up merges and item id 249 never count.
			if (!lvupAl && newItem.id != 249 && gd.getBookAlchemy(newItem.id, 1) == 0)
			{
				info(text + Localize.GetLocalize("の作成に初成功！"));
				info(text + Localize.GetLocalize("のレシピを入手！"));
			}
			gd.addSoko2(new Item(gd, newItem.id, newItem.lv));
			if (!lvupAl)
			{
				gd.upBookAlchemy(newItem.id);
			}
			// The materials were already consumed by freeAl() or recipeAl(), so the slots are
			// cleared and the screen returns to the mode menu.
			sozai.removeAllElements();
			scene = 0;
			select = 0;
			tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
			gd.save();
			spAlchemy = false;
		}
		// Opening a banner resets info_c so draw() replays the opening animation; later messages
		// reuse the open banner once info_key is set.
		if (!on_info && info_v.size() > 0)
		{
			on_info = true;
			info_c = 0;
			info_mes = (string)info_v.elementAt(0);
			info_key = false;
			info_v.removeElementAt(0);
		}
		else if (on_info && info_key && info_v.size() > 0)
		{
			info_mes = (string)info_v.elementAt(0);
			info_key = false;
			info_v.removeElementAt(0);
		}
	}

	public void draw()
	{
		// Tiles the 48-pixel background 5 by 5 to cover 240 by 240.
		for (int row = 0; row < 5; row++)
		{
			for (int col = 0; col < 5; col++)
			{
				tDd.drawImage(g, img[2], col * 48, row * 48);
			}
		}
		tDd.drawImage(g, img_backillust, (240 - img_backillust.getWidth()) / 2, 20);
		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "錬金", 3, 16);
		tDd.drawImage(g, img[5], 3, 181);
		string text;
		if (scene == 0)
		{
			text = ((select != 0) ? "一度作成済みの道具を錬金。" : "持っている道具を自由に選んで錬金。");
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, text, 8, 198);
		}
		else if (scene == 1)
		{
			text = "素材数はダンジョンを進めると増える。";
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, text, 8, 198);
			tDd.drawString(g, "決定で錬金", 8, 210);
			tDd.drawString(g, "←→で素材キャンセル", 8, 222);
			text = string.Empty;
			if (yoso != null)
			{
				text = l.getItemS(yoso, 1) + Localize.GetLocalize("ができそうだ。");
			}
			else if (yoso == null && yoso2)
			{
				text = "何かできそうな予感がする…。";
			}
			if (lvupOk == 1)
			{
				text = "レベルが上がりそうだ。";
			}
			else if (lvupOk == 2)
			{
				text = "これ以上レベルは上がらない！";
			}
			tDd.drawString(g, text, 8, 234);
		}
		else if (scene == 2)
		{
			text = ((recipe != null) ? string.Empty : "決定キーでレシピ選択。");
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, text, 8, 198);
			if (recipe != null)
			{
				// recipeOk starts true and turns false if any ingredient in columns 12 to 16 of
				// the recipe names an item the player has none of.
				recipeOk = true;
				int num = 8;
				int num2 = 198;
				for (int i = 0; i < 5; i++)
				{
					int id = recipe.id;
					int item = l.getItem(id, 12 + i);
					if (item > 0)
					{
						int num3 = (id = gd.getHaveItemNum(item));
						if (recipeOk && num3 == 0)
						{
							recipeOk = false;
						}
						text = l.getItemS(item, 1) + " " + num3;
						// The first three ingredients go in the left column and the rest at x=120.
						if (i < 3)
						{
							tDd.drawString(g, text, num, num2 + 12 * i);
						}
						else
						{
							tDd.drawString(g, text, 120, num2 + 12 * (i - 3));
						}
					}
				}
				text = ((!recipeOk) ? "素材が足らない！" : "素材がそろってる。");
				tDd.drawString(g, text, num, num2 + 36);
			}
		}
		if (scene == 0)
		{
			tDd.drawImage(g, img[1], (240 - img[1].getWidth()) / 2, (240 - img[1].getHeight()) / 2);
			drawSelect(43, 108 + 12 * select + 1, 154, 12);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, "自由に錬金", 84, 120);
			tDd.drawString(g, "レシピで錬金", 84, 132);
		}
		else if (scene == 1)
		{
			for (int j = 0; j < gd.alchemyNum; j++)
			{
				int num4 = 0;
				if (j == select)
				{
					num4 = 1;
				}
				tDd.setAlpha(img[3 + num4], 0.6f);
				// Slot j is drawn semi-transparent at y = 30 + (frame height + 1) * j, with the
				// selected slot using the highlighted frame.
				tDd.drawImage(g, img[3 + num4], (240 - img[4].getWidth()) / 2, 30 + (img[4].getHeight() + 1) * j);
				tDd.resetAlpha(img[3 + num4]);
				tDd.setColor(g, 255, 255, 255);
				text = string.Empty;
				Item item2 = null;
				if (j < sozai.size())
				{
					item2 = (Item)sozai.elementAt(j);
				}
				if (j < sozai.size())
				{
					text = l.getItemS(item2, 1) + "Lv" + item2.lv;
				}
				else if (j == sozai.size())
				{
					text = "追加";
				}
				// Centering assumes 12 pixels per character; for example, a 4-character name
				// starts at x = (240 - 48) / 2 = 96.
				tDd.drawString(g, text, (240 - text.Length * 12) / 2, 44 + (img[4].getHeight() + 1) * j);
			}
		}
		else if (scene == 2)
		{
			tDd.setAlpha(img[4], 0.6f);
			tDd.drawImage(g, img[4], (240 - img[4].getWidth()) / 2, 30);
			tDd.resetAlpha(img[4]);
			tDd.setColor(g, 255, 255, 255);
			text = "選ぶ";
			if (recipe != null)
			{
				text = l.getItemS(recipe, 1);
			}
			tDd.drawString(g, text, (240 - text.Length * 12) / 2, 44);
		}
		if (on_info)
		{
			int num5 = 0;
			text = string.Empty;
			// The banner grows 0, 3 and 6 pixels high over its first three frames, then stays 13
			// high with the text.
			if (info_c < 3)
			{
				num5 += 3 * info_c;
			}
			else
			{
				num5 = 13;
				text = info_mes;
			}
			tDd.setColor(g, 0, 0, 0, 0.6f);
			tDd.fillRect(g, 0, 120 - num5 / 2, 240, num5 + 1);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, text, (240 - 6 * tCw.length2(text)) / 2, 126);
			// The icon moves down one pixel every 4 frames and wraps after 3.
			if (fc % 4 == 0)
			{
				info_y++;
			}
			if (info_y >= 4)
			{
				info_y = 0;
			}
			tDd.drawImage(g, img[6], 240 - img[6].getWidth() - 2, 126 - img[6].getHeight() + info_y);
			info_c++;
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

	private void info(string str)
	{
		info_v.addElement(str);
	}

	private bool isSetSozai(int index)
	{
		return sozai.size() >= index + 1;
	}

	/// <summary>
	/// Returns 1 when two or more materials share one id and the highest level is below the cap in
	/// column 28, and 2 when it is at or above the cap; otherwise it returns 0. For example, Lv3,
	/// Lv5 and Lv2 of one id with a cap of 10 give 1. The levels after the first material must sum
	/// above zero.
	/// </summary>
	private int isLvup()
	{
		int num = 0;
		int num2 = 0;
		if (sozai.size() >= 2)
		{
			bool flag2 = true;
			Item item = (Item)sozai.elementAt(0);
			num2 = item.lv;
			for (int i = 1; i < sozai.size(); i++)
			{
				Item item2 = (Item)sozai.elementAt(i);
				if (item.id != item2.id)
				{
					flag2 = false;
					break;
				}
			}
			if (flag2)
			{
				for (int j = 1; j < sozai.size(); j++)
				{
					Item item3 = (Item)sozai.elementAt(j);
					num += item3.lv;
					if (num2 < item3.lv)
					{
						num2 = item3.lv;
					}
				}
			}
			if (num > 0)
			{
				num += item.lv;
				int item4 = l.getItem(item, 28);
				if (num2 < item4)
				{
					return 1;
				}
				return 2;
			}
		}
		return 0;
	}

	/// <summary>
	/// When two or more materials share an id, they merge: the new level is the sum of all levels
	/// plus 1, 3 or 5 for 3, 4 or 5 materials, clamped to column 28. For example, three Lv2 items
	/// give 2+2+2+1 = 7. Otherwise the first matching normal recipe is made, or item 249 Lv1 if
	/// none matches. An already known product is replaced by a special result that is not yet in
	/// the book.
	/// </summary>
	private void freeAl()
	{
		Item item = null;
		lvupAl = false;
		bool flag = false;
		int num = 0;
		if (sozai.size() >= 2)
		{
			bool flag2 = true;
			Item item2 = (Item)sozai.elementAt(0);
			for (int i = 1; i < sozai.size(); i++)
			{
				Item item3 = (Item)sozai.elementAt(i);
				if (item2.id != item3.id)
				{
					flag2 = false;
					break;
				}
			}
			if (flag2)
			{
				for (int j = 1; j < sozai.size(); j++)
				{
					Item item4 = (Item)sozai.elementAt(j);
					num += item4.lv;
				}
			}
			if (num > 0)
			{
				flag = true;
				num += item2.lv;
				switch (sozai.size())
				{
				case 3:
					num++;
					break;
				case 4:
					num += 3;
					break;
				case 5:
					num += 5;
					break;
				}
				int item5 = l.getItem(item2, 28);
				if (num > item5)
				{
					num = item5;
				}
				item = new Item(gd, item2.id, num);
				lvupAl = true;
			}
		}
		if (!flag)
		{
			item = checkAl(sozai);
			if (item == null)
			{
				item = new Item(gd, 249, 1);
			}
			else if (gd.getBookAlchemy(item.id, 1) >= 1)
			{
				Item item6 = checkAlSp(sozai);
				if (item6 != null && gd.getBookAlchemy(item6.id, 1) == 0)
				{
					item = item6;
					spAlchemy = true;
				}
			}
		}
		newItem = item;
		// Every material is removed from the inventory after the product is chosen, whatever the
		// result.
		for (int k = 0; k < sozai.size(); k++)
		{
			Item used = (Item)sozai.elementAt(k);
			gd.removeItem(used);
		}
	}

	/// <summary>
	/// Builds the ingredient list from recipe columns 12 to 16, where zero means unused. If the
	/// recipe is already known, it checks for an unknown special product, then removes one
	/// inventory item per ingredient via getItemSmall().
	/// </summary>
	private void recipeAl()
	{
		Item item = null;
		Vector vector = new Vector();
		for (int i = 0; i < 5; i++)
		{
			int id = recipe.id;
			int item2 = l.getItem(id, 12 + i);
			if (item2 > 0)
			{
				vector.addElement(new Item(gd, item2, 1));
			}
		}
		if (gd.getBookAlchemy(recipe.id, 1) >= 1)
		{
			Item item3 = checkAlSp(vector);
			if (item3 != null && gd.getBookAlchemy(item3.id, 1) == 0)
			{
				spAlchemy = true;
				item = item3;
			}
		}
		if (item != null)
		{
			newItem = item;
		}
		else
		{
			newItem = recipe;
		}
		for (int j = 0; j < vector.size(); j++)
		{
			Item item4 = (Item)vector.elementAt(j);
			Item item5 = gd.getItemSmall(item4.id);
			gd.removeItem(item5);
		}
	}

	/// <summary>
	/// Scans the item table in order and returns Lv1 of the first normal entry (column 17 is 0)
	/// whose ingredients match v; returns null for no materials or no match.
	/// </summary>
	private Item checkAl(Vector v)
	{
		if (v.size() == 0)
		{
			return null;
		}
		for (int i = 0; i < l.item.Length; i++)
		{
			if (tCw.parse(l.item[i][17]) == 0)
			{
				Item item = checkAlCheck(v, i);
				if (item != null)
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan, but over entries whose column 17 is 1.
	/// </summary>
	private Item checkAlSp(Vector v)
	{
		for (int i = 0; i < l.item.Length; i++)
		{
			if (tCw.parse(l.item[i][17]) == 1)
			{
				Item item = checkAlCheck(v, i);
				if (item != null)
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Counts an entry's ingredient ids in columns 12 to 16 up to the first zero, and how many of
	/// them appear in v. A match needs v to have exactly that many items with every ingredient
	/// found, in any order. For example, ingredients 5 and 7 match materials with ids 7 and 5, but
	/// not 5 and 5.
	/// </summary>
	private Item checkAlCheck(Vector v, int index)
	{
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < 5; i++)
		{
			int num3 = tCw.parse(l.item[index][12 + i]);
			if (num3 == 0)
			{
				break;
			}
			num2++;
			for (int j = 0; j < v.size(); j++)
			{
				Item item = (Item)v.elementAt(j);
				if (item.id == num3)
				{
					num++;
					break;
				}
			}
		}
		if (v.size() == num2 && num == num2)
		{
			return new Item(gd, tCw.parse(l.item[index][0]), 1);
		}
		return null;
	}
}
