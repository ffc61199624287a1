/*
 * Shows the alchemy recipe book as four tabs, each holding a paged list in two columns, with a
 * detail panel for the highlighted entry. The constructors load images through init, and init
 * calls makeSort once to split gd.bookAlchemy by item group into sort and work out pageMax. After
 * that the host calls exe every frame; exe runs key, task and draw in that order and then advances
 * fc. In HOME mode, Select on a known entry stores it in recipe and ends the menu. isEnd then
 * reports true, and getSelectItem returns that item, or null when nothing was chosen.
 */
using EvteDor;

public class MenuBookAlchemy : HomeSubBase
{
    /// <summary>
    /// These are the values compared against mode. Only the five-argument constructor sets mode, so
    /// an instance made with the four-argument one keeps 0 and behaves as DANGEON.
    /// </summary>
    public static int DANGEON = 0;
    public static int HOME = 1;

    //他クラス呼び出し
    Graphics g;
    MySound s;
    GameData gd;
    Keys k;
    Library l;
    int mode;
    /// <summary>
    /// Set only by Select in HOME mode. It stays null when the menu is left with the soft key.
    /// </summary>
    Item recipe;

    //画像
    protected Image[] img;
    protected Image[] img_num;

    //計算用
    protected int fc;
    /// <summary>
    /// select_area is 0 on the tab row and 1 in the list. select_sort is the tab, 0 to 3.
    /// select_item is the slot on the current page, 0 to 21: slots 0 to 10 fill the left column and
    /// 11 to 21 the right.
    /// </summary>
    int select_area, select_sort, select_item, select_have;

    //リスト用配列
    protected Item[][] sort;

    //クラス呼び出し（tipsクラス）
    tips_Doja5_draw tDd = new tips_Doja5_draw();
    tips_Doja3_work tDw = new tips_Doja3_work();
    tips_CLDC1_work tCw = new tips_CLDC1_work();
    tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    tips_txt_load ttl = new tips_txt_load();

    /// <summary>
    /// Cleared by end. Once it is false, exe does nothing and isEnd returns true.
    /// </summary>
    bool on = true;

    /// <summary>
    /// Each tab keeps its own current page and page count, so switching tabs returns to the page
    /// last viewed there. Only indices 0 to 3 are used.
    /// </summary>
    int[] page = new int[5];
    int[] pageMax = new int[5];


    public MenuBookAlchemy(Graphics g, MySound s, GameData gd, Keys k, int mode)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        this.l = gd.l;
        this.mode = mode;

        init();
    }

    /// <summary>
    /// mode stays at its default 0 here, which is DANGEON, so Select never picks a recipe and init
    /// shows the "戻る" label.
    /// </summary>
    public MenuBookAlchemy(Graphics g, MySound s, GameData gd, Keys k)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        this.l = gd.l;

        init();
    }

    public Item getSelectItem()
    {
        return recipe;
    }



    #region initetc

    //初期化
    public void init()
    {
        //データ読み込み
        //画像データ参照
        string[] img_name = {"menu_window", "dic/menu_selectbar2", "menu_page", "", "",
                             "item/menu_item_icon_base", "item/menu_item_icon_base_select", "item/menu_item_icon_new", "item/menu_item_icon_equip", "item/menu_item_icon_item", "item/menu_item_icon_key", "item/menu_item_icon_alchemy", "", "", "",
                             "dic/menu_item_notice2", "", "",
                             "gold", "", "menu_numsep",
                             "dic/star"};

        img = new Image[img_name.Length];
        for (int i = 0; i < img_name.Length; i++)
        {
            // Empty names leave null slots so that the positions match the indices draw uses: 0 is
            // the background, 1 the cursor bar, 2 the page frame, 5 and 6 the tab bases, 8 to 11
            // the tab icons, 15 the detail panel and 20 the number separator.
            if (img_name[i].Length == 0)
                continue;
            img[i] = tDd.load_image("img/dangeon/menu/" + img_name[i] + ".gif");
        }

        // Only img_num[0] is drawn in this class.
        string[] num_img_name = { "num6x7", "num6x10" };
        img_num = new Image[num_img_name.Length];

        for (int i = 0; i < num_img_name.Length; i++)
        {
            img_num[i] = tDd.load_image("img/dangeon/" + num_img_name[i] + ".gif");
        }

        // This must run before the first key or draw call, since both index sort and pageMax.
        makeSort();

		string str = "戻る";
		// The left soft label depends on mode: HOME gets the cancel text and every other mode the
		// back text.
		if (mode == HOME)
			str = "ｷｬﾝｾﾙ";
		tDw.setSoftLabel(commonCanvas.frame, str, "");
    }
    #endregion

    public void exe()
    {
        // Once end has run, input and drawing stop, though the host can still poll isEnd.
        if (!on) return;
        key();
        task();
        draw();

        fc++;

        tCw.sleepWait(0);
    }

    /// <summary>
    /// Sets the soft labels for the screen being returned to before clearing on. DANGEON gets only
    /// a left label, while HOME gets left and right labels.
    /// </summary>
    void end()
    {
        if (mode == DANGEON)
			tDw.setSoftLabel(commonCanvas.frame, "閉じる", "");
        else if (mode == HOME)
            tDw.setSoftLabel(commonCanvas.frame, "戻る", "削除");
        on = false;
    }

    public bool isEnd()
    {
        return !on;
    }

    //ソートごとに分ける処理
    void makeSort()
    {
        int i, j;

        // Each row of gd.bookAlchemy becomes an Item built from its first column with a count of
        // 1.
        Item[] items = null;
        int max = 0;

        max = gd.bookAlchemy.Length;
        items = new Item[max];
        for (i = 0; i < items.Length; i++)
        {
            items[i] = new Item(gd, gd.bookAlchemy[i][0], 1);
        }
        // Four identical passes follow, one for each group 1 to 4. Each pass collects matching
        // items into a temporary array and then copies them into an array trimmed to size.
        sort = new Item[4][];

        Item[] group1_temp = new Item[items.Length];
        j = 0;
        for (i = 0; i < max; i++)
        {
            if (items[i] != null && items[i].group == 1)
            {
                group1_temp[j] = items[i];
                j++;
            }
        }
        // An empty group becomes a one-element array holding null. Because of this, sort[i].Length
        // is never 0, and key and draw both skip null entries.
        if (j == 0)
            j = 1;
        Item[] group_1 = new Item[j];
        for (i = 0; i < j; i++)
            group_1[i] = group1_temp[i];

        Item[] group2_temp = new Item[items.Length];
        j = 0;
        for (i = 0; i < max; i++)
        {
            if (items[i] != null && items[i].group == 2)
            {
                group2_temp[j] = items[i];
                j++;
            }
        }
        if (j == 0)
            j = 1;
        Item[] group_2 = new Item[j];
        for (i = 0; i < j; i++)
            group_2[i] = group2_temp[i];

        Item[] group3_temp = new Item[items.Length];
        j = 0;
        for (i = 0; i < max; i++)
        {
            if (items[i] != null && items[i].group == 3)
            {
                group3_temp[j] = items[i];
                j++;
            }
        }
        if (j == 0)
            j = 1;
        Item[] group_3 = new Item[j];
        for (i = 0; i < j; i++)
            group_3[i] = group3_temp[i];

        Item[] group4_temp = new Item[items.Length];
        j = 0;
        for (i = 0; i < max; i++)
        {
            if (items[i] != null && items[i].group == 4)
            {
                group4_temp[j] = items[i];
                j++;
            }
        }
        if (j == 0)
            j = 1;
        Item[] group_4 = new Item[j];
        for (i = 0; i < j; i++)
            group_4[i] = group4_temp[i];


        sort[0] = group_1;
        sort[1] = group_2;
        sort[2] = group_3;
        sort[3] = group_4;

        // The loop runs for the four groups, and a page holds 22 entries. For example, 23 entries
        // give 23/22+1 = 2 pages, while 22 entries give 2 minus 1 = 1 page. An empty group's null
        // placeholder has length 1, which gives 1 page.
        for (i = 0; i < pageMax.Length - 1; i++)
        {
            pageMax[i] = sort[i].Length / 22 + 1;
            if (sort[i].Length != 0 && sort[i].Length % 22 == 0)
                pageMax[i]--;
            if (pageMax[i] == 0)
                pageMax[i] = 1;
        }

    }

    //ボタン処理
    void key()
    {
        // Leaves without changing recipe, in either mode.
        if (k.SOFT1() || k.num1())
        {
            end();
        }
        if (k.Select())
        {
            s.se(0);
            // Picking works only in HOME mode with the cursor in the list. The index adds 22 per
            // page, so page 1, slot 3 is entry 25. The entry must exist and have a positive
            // gd.getBookAlchemy count, which is the same test draw uses to show its name instead
            // of question marks.
            if (mode == HOME && select_area == 1)
            {
                int i = select_item + page[select_sort] * 11 * 2;
                if (i < sort[select_sort].Length && sort[select_sort][i] != null && gd.getBookAlchemy(sort[select_sort][i].id, 1) > 0)
                {
                    recipe = sort[select_sort][i];
                    end();
                }
            }
        }

        if (k.Left())
        {
            s.se(2);
            // On the tab row, Left wraps from tab 0 to tab 3.
            if (select_area == 0)
            {
                select_sort--;
                if (select_sort < 0)
                {
                    select_sort = 3;
                }
            }
            else
            {
                // From the left column, Left turns back one page and lands on the same row in the
                // right column. For example, page 2, slot 4 becomes page 1, slot 15. On page 0
                // nothing moves.
                if (select_item < 11)
                {
                    page[select_sort]--;
                    if (page[select_sort] < 0)
                        page[select_sort] = 0;
                    else
                    {
                        select_item += 11;
                    }
                }
                else
                {
                    select_item -= 11;
                }
            }
        }
        else if (k.Right())
        {
            s.se(2);
            if (select_area == 0)
            {
                select_sort++;
                if (select_sort > 3)
                {
                    select_sort = 0;
                }
            }
            else
            {
                // This mirrors Left. From the right column, Right goes to the next page on the
                // same row in the left column. On the last page, the page is clamped and the
                // cursor stays put.
                if (select_item >= 11)
                {
                    page[select_sort]++;
                    if (page[select_sort] >= pageMax[select_sort])
                        page[select_sort] = pageMax[select_sort] - 1;
                    else
                    {
                        select_item -= 11;
                    }
                }
                else
                {
                    select_item += 11;
                }
            }
        }
        else if (k.Up())
        {
            s.se(2);
            if (select_area == 1)
            {
                // Up from the top row of either column, slot 0 or 11, moves to the tab row and
                // resets the slot to 0. The following check then fails, so no decrement happens.
                if (select_item == 0 || select_item == 11)
                {
                    select_area = 0;
                    select_item = 0;
                }
            }
            if (select_area == 1)
            {
                select_item--;
                if (select_item < 0)
                {
                    select_item = 0;
                }
            }
        }
        else if (k.Down())
        {
            s.se(2);
            if (select_area == 0)
            {
                select_area = 1;
            }
            else if (select_area == 1)
            {
                // Down steps by one slot, so from slot 10 it continues to slot 11 at the top of
                // the right column. It stops at 21.
                select_item++;
                if (select_item >= 22)
                {
                    select_item = 21;
                }
            }
        }

    }

    //変数の計算
    void task()
    {
        int i, x;

    }

    //描画
    public void draw()
    {
        int i, j, h = 0;


        string str = "";
        string tempstr = "";

        string[] str2 = {"", ""};

        //背景
        tDd.drawImage(g, img[0], 0, 0);

        //タイトル
        tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "錬金", 108, 17);

        h = 3;
        int y = 14;
        // Two totals made from pairs of gd.bookAlchemyC entries are drawn 3 digits wide, on either
        // side of the separator image.
        tDd.drawImageNumSpace(g, img_num[0], gd.bookAlchemyC[0] + gd.bookAlchemyC[2], h, y, 3);
        tDd.drawImage(g, img[20], h + 18, y);
        tDd.drawImageNumSpace(g, img_num[0], gd.bookAlchemyC[1] + gd.bookAlchemyC[3], h + 18 + img[20].getWidth(), y, 3);

        //ソート
        h = 3;
        y = 22;
        // Tab cells sit one pixel apart, each offset by the base image's width. The icon for tab i
        // is img[8 + i], drawn over the highlighted or plain base.
        for (i = 0; i < 4; i++)
        {
            if (select_sort == i)
            {
                tDd.drawImage(g, img[6], h + (1 + img[5].getWidth()) * i, y);
            }
            else
            {
                tDd.drawImage(g, img[5], h + (1 + img[5].getWidth()) * i, y);
            }
            tDd.drawImage(g, img[7 + i + 1], h + (1 + img[5].getWidth()) * i, y);
        }

        //ページ
        tDd.drawImage(g, img[2], 202, 43);
        // The page number shown is 1-based, drawn over pageMax.
        tDd.drawImageNumSpace(g, img_num[0], page[select_sort] + 1, 206, 43, 2);
        tDd.drawImageNumSpace(g, img_num[0], pageMax[select_sort], 222, 43, 2);
        //カーソル
        if (select_area == 1)
        {
            // The cursor bar for a row is drawn at y = 49 + 12·row, just above the text line for
            // that row at 60 + 12·row. The left column is at x 9 and the right at x 120.
            if (select_item < 11)
            {
                tDd.drawImage(g, img[1], 9, 49 + 12 * select_item);
            }
            else
            {
                tDd.drawImage(g, img[1], 120, 49 + 12 * (select_item - 11));
            }
        }

        //リスト
        h = 9;
        y = 60;
        tDd.setColor(g, 255, 255, 255);
        for (i = 0; i < 22; i++)
        {
            j = i + page[select_sort] * 11 * 2;
            str = "";
            // Known recipes show their name and unknown ones a fixed row of question marks. Slots
            // past the end of the group, or the null placeholder, draw nothing.
            if (j < sort[select_sort].Length && sort[select_sort][j] != null)
            {
                if (gd.getBookAlchemy(sort[select_sort][j].id, 1) > 0)
                {
                    str = l.getItemS(sort[select_sort][j], 1);
                }
                else
                {
                    str = "？？？？？？？";
                }
            }
            if (str.Length > 0)
            {
                if (i < 11)
                {
                    tDd.drawString(g, str, h, y + 12 * i);
                }
                else
                {
                    tDd.drawString(g, str, 120, y + 12 * (i - 11));
                }
            }
        }

        tDd.drawImage(g, img[15], 3, 180);
        // The detail text appears only while the cursor is in the list and on an existing entry.
        // Otherwise just the empty panel is drawn.
        if (select_area == 1)
        {
            j = select_item + page[select_sort] * 11 * 2;
            if (j < sort[select_sort].Length && sort[select_sort][j] != null)
            {
                if (gd.getBookAlchemy(sort[select_sort][j].id, 1) > 0)
                {
                    tDd.setColor(g, 255, 255, 255);

                    h = 7;
                    y = 197;
					tDd.drawString(g, Localize.GetLocalize("作成数")+ gd.getBookAlchemy(sort[select_sort][j].id, 1), h, y);
                    // Five item ids are read from item fields 12 to 16. Three of them go in the
                    // left column and two in the right, 12 px apart below the count line. An id of
                    // 0 leaves that line empty. An item whose field 5 is 0 is tinted light blue.
                    for (i = 0; i < 5; i++)
                    {
                        str = "";
                        int a = l.getItem(sort[select_sort][j], 12 + i);
                        if (a > 0)
                        {
                            str = l.getItemS(a, 1);
                        }
                        if (a > 0 && l.getItem(a, 5) == 0)
                        {
                            tDd.setColor(g, 145, 200, 255);
                        }
                        else
                        {
                            tDd.setColor(g, 255, 255, 255);
                        }

                        if (i < 3)
                        {
                            tDd.drawString(g, str, h, y + 12 + 12 * i);
                        }
                        else
                        {
                            tDd.drawString(g, str, 120, y + 12 + 12 * (i - 3));
                        }
                    }
                }
                else
                {
                    tDd.setColor(g, 255, 255, 255);

                    h = 7;
                    y = 197;
					tDd.drawString(g, Localize.GetLocalize("作成数") + gd.getBookAlchemy(sort[select_sort][j].id, 1), h, y);
                    for (i = 0; i < 5; i++)
                    {
                        str = "";
                        int a = l.getItem(sort[select_sort][j], 12 + i);
                        if (a > 0)
                        {
                            str = l.getItemS(a, 1);
                        }
                        tempstr = "";
                        // For a recipe that is not known, each name is masked with one full-width
                        // question mark per character, so only its length shows.
                        for (int k = 0; k < str.Length; k++)
                        {
                            tempstr += "？";
                        }
                        str = tempstr;
                        if (a > 0 && l.getItem(a, 5) == 0)
                        {
                            tDd.setColor(g, 145, 200, 255);
                        }
                        else
                        {
                            tDd.setColor(g, 255, 255, 255);
                        }

                        if (i < 3)
                        {
                            tDd.drawString(g, str, h, y + 12 + 12 * i);
                        }
                        else
                        {
                            tDd.drawString(g, str, 120, y + 12 + 12 * (i - 3));
                        }
                    }

                }
            }
        }

        // Called once, after everything for the frame has been drawn.
        tDd.unlock(g);

    }

    //選択しているアイテムを返す関数
    Item selectItem()
    {
        int i = select_item + page[select_sort] * 13;
        if (i < sort[select_sort - 1].Length)
        {
            return sort[select_sort - 1][select_item + page[select_sort] * 13];
        }
        return null;
    }
}
