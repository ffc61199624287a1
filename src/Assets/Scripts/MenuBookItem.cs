/// <summary>
/// Shows an item encyclopedia screen. The item table is split into four tabs (equipment, items,
/// keys, alchemy) and paged 22 entries at a time in two columns of 11; discovered entries show
/// their names and the rest show placeholders. The owner calls exe once per frame to read keys and
/// draw, and polls isEnd to learn when the screen has closed. In HOME mode, confirming a discovered
/// entry stores it for getSelectItem and closes the screen; in any other mode it flips that item's
/// auto-sell setting in the save data and shows a two-second notice. Cursor state (area, tab, slot
/// and one page number per tab) is shared by key handling and drawing.
/// </summary>
public class MenuBookItem : HomeSubBase {

	public static int HOME = 1;

	/// <summary>
	/// Found in init and used only for the auto-sell flags kept in its save data.
	/// </summary>
	private My.GameData mgd;

	public static int DANGEON;
	tips_Doja5_draw	tDd				= new tips_Doja5_draw();
	tips_Doja3_work	tDw				= new tips_Doja3_work();
	tips_CLDC1_work tCw				= new tips_CLDC1_work();
	tips_CLDC1_240 	tC2				= new tips_CLDC1_240();
	tips_txt_load 	ttl 			= new tips_txt_load();

	Graphics	g;
	EvteDor.MySound		s;

	GameData	gd;

	Keys k;
	Library l;

	int mode;

	bool		on				= true;
	Item		recipe;

	Image[]		img;
	Image[]		img_num;
	/// <summary>
	/// Indexed by tab. makeSort fills only the first four entries of pageMax, one per tab.
	/// </summary>
	int[]		page			= new int[5];
	int[]		pageMax			= new int[5];
	int			fc;

	/// <summary>
	/// 0 means the cursor is on the tab row and 1 means it is in the item list.
	/// </summary>
	int			select_area;
	int			select_sort;
	/// <summary>
	/// A slot on the current page from 0 to 21. Slots 0–10 are the left column's rows and 11–21 are
	/// the right column's rows.
	/// </summary>
	int			select_item;
	int			select_have;

	/// <summary>
	/// One array per tab, each keeping the order of the rows in l.item.
	/// </summary>
	Item[][]	sort;

	/// <summary>
	/// State for the auto-sell notice, which startSutoSellEf sets and drawAutoSellEf counts down.
	/// </summary>
	private bool autoselldraw_on;
	private float autoselldraw_time;
	private string autoselldraw_text = string.Empty;

	public MenuBookItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k, int mode) {
		this.g				= g;
		this.s				= s;
		this.gd				= gd;
		this.k				= k;
		this.l				= gd.l;
		this.mode = mode;

		init();
	}

	/// <summary>
	/// Leaves mode at 0, so Select toggles auto-sell instead of returning a choice.
	/// </summary>
	public MenuBookItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k) {
		this.g				= g;
		this.s				= s;
		this.gd				= gd;
		this.k				= k;
		this.l				= gd.l;

		init();
	}

	public Item getSelectItem() {
		return recipe;
	}

	private void init() {

        // Empty names leave null slots so the positions stay the same as the img[n] indexes used
        // in draw.
        string[] fs ={"menu_window",
                      "dic/menu_selectbar2",
                      "menu_page",
                      "",
                      "",
                      "item/menu_item_icon_base",
                      "item/menu_item_icon_base_select",
                      "item/menu_item_icon_new",
                      "item/menu_item_icon_equip",
                      "item/menu_item_icon_item",
                      "item/menu_item_icon_key",
                      "item/menu_item_icon_alchemy",
						"",
						"",
						"",
						"dic/menu_item_notice2",
						"",
						"",
						"gold",
						"",
						"menu_numsep",
						"dic/star",
		};

		img				= new Image[fs.Length];
		for(int f = 0; f < fs.Length; f++) {
			if(fs[f].Length == 0) continue;
			img[f]		= tDd.load_image("img/dangeon/menu/" + fs[f] + ".gif");
		}

        string[] fsn ={"num6x7",
                       "num6x10",
        };
		img_num			= new Image[fsn.Length];
		for(int f = 0; f < fsn.Length; f++) {
			img_num[f]	= tDd.load_image("img/dangeon/" + fsn[f] + ".gif");
		}

		makeSort();

		string softLabel = "戻る";
		if( mode == HOME)softLabel = "ｷｬﾝｾﾙ";
		tDw.setSoftLabel(commonCanvas.frame, softLabel, "");

		mgd = UnityEngine.GameObject.Find("GameData").GetComponent<My.GameData>();
	}

	/// <summary>
	/// Does nothing once end has run. Otherwise it handles input before drawing, so a change takes
	/// effect in the same frame.
	/// </summary>
	public void exe() {
		if(!on) return;
		key();
		task();
		draw();
		fc++;
		tCw.sleepWait(0);
	}

	/// <summary>
	/// Restores the soft-key labels for the mode and stops exe.
	/// </summary>
	private void end() {
		if(mode == 0) {
			tDw.setSoftLabel(commonCanvas.frame, "閉じる", "");
		} else if(mode == HOME) {
			tDw.setSoftLabel(commonCanvas.frame, "戻る", "削除");
		}
		on				= false;
	}

	public bool isEnd() {
		return !on;
	}

	private void makeSort() {

		int		f, f2;
		Item[]	items		= null;

		int fc = 0;
		fc				= l.item.Length;
		items				= new Item[l.item.Length];

		for(f = 0; f < items.Length; f++) {
			// Each table row becomes an Item whose id is parsed from column 0 of that row.
			items[f]		= new Item(gd, Integer.parseInt(l.item[f][0]), 1);
		}

		sort			= new Item[4][];

		Item[] sort0 	= new Item[items.Length];
		f2				= 0;
		for(f = 0; f < fc; f++) {
			if(items[f] == null || items[f].group != Item.G_EQUIP) continue;
			sort0[ f2 ] = items[f];
			f2++;
		}
		// An empty group still gets a one-slot array, so every tab's array has a length of at
		// least 1.
		if(f2 == 0) f2 = 1;
		Item[] group_1		= new Item[ f2 ];
		for(f = 0; f < f2; f++) {
			group_1[f]		= sort0[f];
		}

		Item[] sort1	= new Item[items.Length];
		f2				= 0;
		for(f = 0; f < fc; f++) {
			if(items[f] == null || items[f].group != Item.G_ITEM) continue;
			sort1[ f2 ] = items[f];
			f2++;
		}
		if(f2 == 0) f2 = 1;
		Item[] group_2		= new Item[ f2 ];
		for(f = 0; f < f2; f++) {
			group_2[f]		= sort1[f];
		}

		Item[] sort2	= new Item[items.Length];
		f2				= 0;
		for(f = 0; f < fc; f++) {
			if(items[f] == null || items[f].group != Item.G_KEY) continue;
			sort2[ f2 ] = items[f];
			f2++;
		}
		if(f2 == 0) f2 = 1;
		Item[] group_3		= new Item[ f2 ];
		for(f = 0; f < f2; f++) {
			group_3[f]		= sort2[f];
		}

		Item[] sort3	= new Item[items.Length];
		f2				= 0;
		for(f = 0; f < fc; f++) {
			if(items[f] == null || items[f].group != Item.G_ALCHEMY) continue;
			sort3[ f2 ] = items[f];
			f2++;
		}
		if(f2 == 0) f2 = 1;
		Item[] group_4		= new Item[ f2 ];
		for(f = 0; f < f2; f++) {
			group_4[f]		= sort3[f];
		}

		sort[0] 		= group_1;
		sort[1] 		= group_2;
		sort[2] 		= group_3;
		sort[3] 		= group_4;

		// 22 entries fit on a page. For example, 44 entries give 44/22+1 = 3, and because 44
		// divides evenly the count drops to 2; 23 entries give 2.
		for(f = 0; f < pageMax.Length - 1; f++) {
			pageMax[f]	= sort[f].Length / 22 + 1;
			if(sort[f].Length != 0 && (sort[f].Length % 22) == 0) {
				pageMax[f]--;
			}
			if(pageMax[f] == 0) pageMax[f] = 1;
		}
	}

	private void key() {

		if(k.SOFT1() || k.num1()) {
			end();
		}

		if(k.Select()) {
			s.se(0);

			if(select_area == 1) {
				// Turns the page slot into a group index. For example, page 1 and slot 13 give 13
				// + 22 = 35.
				int id = select_item + page[select_sort] * 11 * 2;
				// Only discovered entries react, meaning the book count must be above 0.
				if(id < gd.bookItem.Length && id < sort[select_sort].Length && gd.getBookItem(sort[select_sort][id].id, 1) > 0) {
					if(mode == HOME) {
						recipe = sort[select_sort][id];
						end();
					} else {
						bool sell = ItemOptionData.isAutoSell(mgd.sd, sort[select_sort][id].id);
						ItemOptionData.setAutoSell(mgd.sd, sort[select_sort][id].id, !sell);
						// Updates the cached flag and clears autosell_setok so the draw loop reads
						// the stored value again later.
						sort[select_sort][id].autosell = !sell;
						sort[select_sort][id].autosell_setok = false;
						startSutoSellEf(!sell);
					}
				}
			}
		}

		if(k.Left()) {
			s.se(2);
			if(select_area == 0) {
				select_sort--;
				if(select_sort < 0) select_sort = 3;
			} else if(select_item < 11) {
				page[select_sort]--;
				if(page[select_sort] < 0) {
					page[select_sort] = 0;
				} else {
					select_item += 11;
				}
			} else {
				select_item -= 11;
			}
		} else if(k.Right()) {
			s.se(2);
			if(select_area == 0) {
				select_sort++;
				if(select_sort > 3) select_sort = 0;
			} else if(select_item >= 11) {
				page[select_sort]++;
				if(page[select_sort] >= pageMax[select_sort]) {
					page[select_sort] = (pageMax[select_sort] - 1);
				} else {
					select_item -= 11;
				}
			} else {
				select_item += 11;
			}
		} else if(k.Up()) {
			s.se(2);
			// Up at the top of either column returns to the tab row and resets the slot to 0.
			if(select_area == 1 && (select_item == 0 || select_item == 11)) {
				select_area		= 0;
				select_item		= 0;
			} else if(select_area == 1) {
				select_item--;
				if(select_item < 0) select_item = 0;
			}
		} else if(k.Down()) {
			s.se(2);
			if(select_area == 0) {
				select_area		= 1;
			} else if(select_area == 1) {
				// Down moves through the slot numbers in order, so row 10 continues to the top of
				// the right column (11), and it stops at 21.
				select_item++;
				if(select_item >= 22) select_item = 22 - 1;
			}
		}
	}

	private void task() {
	}

	public void draw() {

		int f, f2, x, y;
		string s		= "";
		string s2		= "";
		string[] sw		= { "" , "" };

		tDd.drawImage(g, img[0], 0, 0);

		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "道具", 108, 17);

		x				= 3;
		y				= 14;
		// Draws bookItemC[0]+[2], a separator, then bookItemC[1]+[3], each as three digits.
		tDd.drawImageNumSpace(g, img_num[0], gd.bookItemC[0] + gd.bookItemC[2], x, y, 3);

		tDd.drawImage(g, img[20], x + 18, y);
		tDd.drawImageNumSpace(g, img_num[0], gd.bookItemC[1] + gd.bookItemC[3], x + 18 + img[20].getWidth(), y, 3);

		x				= 3;
		y				= 22;
		for(f = 0; f < 4; f++) {
			if(select_sort == f) {
				tDd.drawImage(g, img[6], x + (1 + img[5].getWidth()) * f, y);
			} else {
				tDd.drawImage(g, img[5], x + (1 + img[5].getWidth()) * f, y);
			}
			// Index f+8 picks the tab icon images 8–11 (equipment, item, key, alchemy).
			tDd.drawImage(g, img[(f + 1) + (1 + 6)], x + (1 + img[5].getWidth()) * f, y);
		}

		tDd.drawImage(g, img[2], 202, 43);
		tDd.drawImageNumSpace(g, img_num[0], (page[select_sort] + 1), 202 + 4, 43, 2);
		tDd.drawImageNumSpace(g, img_num[0], pageMax[select_sort], 202 + 4 + 8 + 8, 43, 2);

		if(select_area == 1) {
			if(select_item < 11) {
				tDd.drawImage(g, img[1], 9, 49 + 12 * select_item);
			} else {
				// Right column bar at x = 120, which lines up with the right text column drawn
				// below.
				tDd.drawImage(g, img[1], 9 + 9 + 28 + 74, 49 + 12 * (select_item - 11));
			}
		}

		x				= 9;
		y				= 60;
		for(f = 0; f < 22; f++) {
			tDd.setColor(g, 255, 255, 255);
			f2 = f + page[select_sort] * 11 * 2;
			s = "";
			if(f2 < sort[select_sort].Length) {
				if(gd.getBookItem(sort[select_sort][f2].id, 1) > 0) {
					s = l.getItemS(sort[select_sort][f2], 1);
					if(sort[select_sort][f2].autosell) {
						tDd.setColor(g, 255, 217, 112);
					} else if(!sort[select_sort][f2].autosell_setok && ItemOptionData.isAutoSell(mgd.sd, sort[select_sort][f2].id)) {
						sort[select_sort][f2].autosell = true;
						sort[select_sort][f2].autosell_setok = true;
						tDd.setColor(g, 255, 217, 112);
					}
				} else {
					// Undiscovered entries keep their slot but hide the name.
					s = "？？？？？？？";
				}
			}
			if(s.Length > 0) {
				if(f < 11) {
					tDd.drawString(g, s, x, y + 12 * f);
				} else {
					tDd.drawString(g, s, 120, y + 12 * (f - 11));
				}
			}
		}

		tDd.drawImage(g, img[15], 3, 180);
		if(select_area == 1) {

			sw[0] = "";
			sw[1] = "";
			string fs0  = "";
			string fs1  = "";
			int fc0 = 0;
			int fc1 = 0;
			f2 = select_item + page[select_sort] * 11 * 2;
			if(f2 < sort[select_sort].Length && gd.getBookItem(sort[select_sort][f2].id, 1) > 0) {
				s = l.getItemS(sort[select_sort][f2], 2);
				if(select_sort == 0) {
					string[] s_equip = {"力", "守", "探", "魔" };
					int i = 0;
					// Bonus is 10% of stat 19, floored with a minimum of 1, then multiplied by the
					// level minus 1. For example, 25 at level 3 gives 2 × 2 = 4, shown as "+25+4".
					i = l.getItem(sort[select_sort][f2], 19) * 10 / 100;
					if(i == 0) i = 1;
					i *= (sort[select_sort][f2].lv - 1);
					if(i == 0) {
						s = Localize.GetLocalize(s_equip[ l.getItem(sort[select_sort][f2], 18) ]) + "+" + l.getItem(sort[select_sort][f2], 19) + " " + s;
					} else {
						s = Localize.GetLocalize(s_equip[ l.getItem(sort[select_sort][f2], 18) ]) + "+" + l.getItem(sort[select_sort][f2], 19) + "+" + i + " " + s;
					}
				}
				// Splits the text into two lines of up to 18 characters each. Anything past 36
				// characters stays on the second line.
				if(s.Length > 18) {
					sw[ 0 ] = ExtentionMethod.substring(s, 0, 18);
					sw[ 1 ] = ExtentionMethod.substring(s, 18);
				} else {
					sw[ 0 ] = s;
				}
				// Column 5 gives the first floor where the item appears. 0 shows the "none" text
				// instead.
				f = l.getItem(sort[select_sort][f2], 5);
				if(f == 0) {
					s = Localize.GetLocalize("なし");
				} else {
					s = "" + tCw.space(f, 3) + Localize.GetLocalize("F以降");
				}
				fc0 = l.getItem(sort[select_sort][f2], 8); 
				fs0 = Localize.GetLocalize("入手数") + tCw.space(gd.getBookItem(sort[select_sort][f2].id, 1), 3) + " " + Localize.GetLocalize("出現") + s;
				fs1 = "レア";
				fc1 = l.getItem(sort[select_sort][f2], 6);
			}

			tDd.setColor(g, 255, 255, 255);
			x				= 7;
			y				= 221;
			if(fs0.Length > 0) {
				tDd.drawString(g, fs0, x, y - 24);
				// The gold icon sits right after the text, at 6 pixels per length2 unit plus a
				// 6-pixel gap, and the column-8 value follows it as seven digits.
				tDd.drawImage(g, img[18],  x + tCw.length2(fs0) * 6 + 6, y - 24 - 12 + 4);
				tDd.drawImageNumSpace(g, img_num[1], fc0, x + tCw.length2(fs0) * 6 + 6 + 12, y - 24 - 12 + 4, 7);
				tDd.drawString(g, fs1, x, y - 12);
				for(f = 0; f < 3; f++) {
					f2 = 1;
					if(f < fc1) f2 = 0;
					// Each star takes a 12-pixel cell from the sheet. Stars below the rarity use
					// the first cell and the rest use the second, so a rarity of 2 draws cells 0,
					// 0, 1.
					tDd.drawImage(g, img[21], x + 24 + 12 * f + 12, y - 12 - 12, (12 * f2), 0, 12, 12);
				}
				tDd.drawString(g, sw[ 0 ], x, y);
				tDd.drawString(g, sw[ 1 ], x, y + 12);
			}

		}

		drawAutoSellEf();

		tDd.unlock(g);
	}

	private void startSutoSellEf(bool autosellon) {
		autoselldraw_on = true;
		// The notice lasts 2 seconds, counted down by drawAutoSellEf.
		autoselldraw_time = 2.0f;
		autoselldraw_text = Localize.GetLocalize("自動売却") + (autosellon ? "on" : "off");
	}

	private void drawAutoSellEf() {
		if(!autoselldraw_on) return;

		int width = 6 * tCw.length2(autoselldraw_text);
		// Right-aligns the box 10 pixels from the 240-pixel-wide screen edge, using 6 pixels per
		// length2 unit.
		int x = 240 - width - 10;
		int y = 165;
		tDd.setColor(g, 61, 63, 66);
		tDd.fillRect(g, x, y, width + 6, 15);
		tDd.setColor(g, 255,255,255);
		tDd.drawString(g, autoselldraw_text, x + 3, y + 2 + 12);
		// Counts down in real time, not in frames, and turns the notice off after it is drawn at
		// or below zero.
		autoselldraw_time -= UnityEngine.Time.deltaTime;
		if(autoselldraw_time <= 0) {
			autoselldraw_on = false;
		}
	}

	private Item selectItem() {
		int f2	= select_item + page[select_sort] * 13;
		if(f2 < sort[select_sort - 1].Length) {
			return sort[select_sort - 1][select_item + page[select_sort] * 13];
		}
		return null;
	}

}
