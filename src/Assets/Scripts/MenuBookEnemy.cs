/*
 * Shows the monster book as one paged list of l.enemy entries in two columns, 13 rows each and 26
 * per page, with a detail panel for the highlighted entry. An optional animated sprite preview is
 * toggled with Select. The constructor loads images, lets makeSort compute pageMax[0] and sets the
 * soft label. The host then calls exe every frame until isEnd turns true. select_sort is only read
 * here and stays 0, so every lookup uses page[0] and pageMax[0]. Each cursor move calls off, which
 * drops the cached sprite and hint. hint splits the entry's hint text into lines, and hintDraw
 * pages through them in place of the description.
 */
using EvteDor;

public class MenuBookEnemy : HomeSubBase
{
    public static int DANGEON = 0;
    public static int HOME = 1;

    //他クラス呼び出し
    Graphics g;
    MySound s;
    GameData gd;
    Keys k;
    Library l;
    int mode;

    //画像
    protected Image[] img;
    protected Image[] img_num;

    //計算用
    protected int fc;
    /// <summary>
    /// select_area starts at 1 and is never changed here, so the cursor always stays in the list.
    /// </summary>
    int select_area = 1, select_sort, select_item, select_have;
    /// <summary>
    /// on_enemyImg turns the preview on. img_prev caches the loaded sprite sheet until off clears
    /// it. muki picks the sprite row and anime the animation step, 0 to 3.
    /// </summary>
    bool on_enemyImg;
    Image img_prev;
    int muki, anime;

    //リスト用配列
    protected Item[][] sort;

    //クラス呼び出し（tipsクラス）
    tips_Doja5_draw tDd = new tips_Doja5_draw();
    tips_Doja3_work tDw = new tips_Doja3_work();
    tips_CLDC1_work tCw = new tips_CLDC1_work();
    tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    tips_txt_load ttl = new tips_txt_load();

    bool on = true;

    public MenuBookEnemy(Graphics g, MySound s, GameData gd, Keys k)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        this.l = gd.l;

        //画像データ参照
        string[] img_name = {"menu_window", "dic/menu_selectbar2", "menu_page", "", "",
                             "item/menu_item_icon_base", "item/menu_item_icon_base_select", "item/menu_item_icon_new", "item/menu_item_icon_equip", "item/menu_item_icon_item", "item/menu_item_icon_key", "item/menu_item_icon_alchemy", "", "", "",
                             "dic/menu_item_notice2", "", "",
                             "gold", "", "menu_numsep",
                             "dic/star",
                             "status/menu_status_icon_skill","dic/menu_book_icon",
							"dic/menu_book_enemy_win"};

        img = new Image[img_name.Length];
        for (int i = 0; i < img_name.Length; i++)
        {
            if (img_name[i].Length == 0)
                continue;
            img[i] = tDd.load_image("img/dangeon/menu/" + img_name[i] + ".gif");
        }

        string[] num_img_name = { "num6x7", "num6x10" };
        img_num = new Image[num_img_name.Length];
        for (int i = 0; i < num_img_name.Length; i++)
        {
            img_num[i] = tDd.load_image("img/dangeon/" + num_img_name[i] + ".gif");
        }

        makeSort();
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
    }

    public void exe()
    {
        if (!on) return;
        key();
        task();
        draw();

        fc++;

        tCw.sleepWait(0);
    }

    void end()
    {
        tDw.setSoftLabel(commonCanvas.frame, "閉じる", "");
        on = false;
    }

    public bool isEnd()
    {
        return !on;
    }

    int[] page = new int[5];
    int[] pageMax = new int[5];

    //ソートごとに分ける処理
    void makeSort()
    {
        // A page holds 26 entries. For example, 53 enemies give 53/26+1 = 3 pages, while 52 give 3
        // minus 1 = 2 pages.
        pageMax[0] = l.enemy.Length / 26 + 1;
        if (l.enemy.Length != 0 && l.enemy.Length % 26 == 0)
            pageMax[0]--;
    }

    //ボタン処理
    void key()
    {

        if (k.SOFT1() || k.num1())
        {
            end();
        }
        if (k.Select())
        {
            s.se(0);
            // Select toggles the preview. Turning it off hides the hint. Turning it on builds the
            // hint only when the slot holds an entry.
            on_enemyImg = !on_enemyImg;
            if (!on_enemyImg)
                hint_on = false;
            else if (select_item + page[select_sort] * 13 * 2 < l.enemy.Length)
                hint();
        }

        if (k.Left())
        {
            s.se(2);
            if (select_area == 0)
            {
            }
            else
            {
                // This works like the alchemy book but with 13 rows per column. off runs only when
                // the cursor or page really changes, so pressing against the first or last page
                // keeps the current preview.
                if (select_item < 13)
                {
                    page[select_sort]--;
                    if (page[select_sort] < 0)
                        page[select_sort] = 0;
                    else
                    {
                        select_item += 13;
                        off();
                    }
                }
                else
                {
                    select_item -= 13;
                    off();
                }
            }
        }
        else if (k.Right())
        {
            s.se(2);
            if (select_area == 0)
            {
            }
            else
            {
                if (select_item >= 13)
                {
                    page[select_sort]++;
                    if (page[select_sort] >= pageMax[select_sort])
                        page[select_sort] = pageMax[select_sort] - 1;
                    else
                    {
                        select_item -= 13;
                        off();
                    }
                }
                else
                {
                    select_item += 13;
                    off();
                }
            }
        }
        else if (k.Up())
        {
            s.se(2);
            if (select_area == 1)
            {
                select_item--;
                // Up at row 0 clamps and does not call off, so the preview survives.
                if (select_item < 0)
                {
                    select_item = 0;
                }
                else
                    off();
            }
        }
        else if (k.Down())
        {
            s.se(2);
            if (select_area == 1)
            {
                select_item++;
                // The last slot on a page is 25, and pressing further keeps it and its preview.
                if (select_item >= 26)
                {
                    select_item = 25;
                }
                else
                    off();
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
        int i, j, k, h = 0, x;

        string str = "";
        string str1 = "";
        string[] str2 = { "", "" };

        //背景
        tDd.drawImage(g, img[0], 0, 0);

        //タイトル
        tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "魔物", 108, 17);

        h = 3;
        int y = 14;
        // Two totals made from pairs of gd.bookEnemyC entries are drawn 3 digits wide, on either
        // side of the separator.
        tDd.drawImageNumSpace(g, img_num[0], gd.bookEnemyC[0] + gd.bookEnemyC[2], h, y, 3);
        tDd.drawImage(g, img[20], h + 18, y);
        tDd.drawImageNumSpace(g, img_num[0], gd.bookEnemyC[1] + gd.bookEnemyC[3], h + 18 + img[20].getWidth(), y, 3);

        //ページ
        h = 9;
		y = 34;
        tDd.drawImage(g, img[2], 202, 14 );
        tDd.drawImageNumSpace(g, img_num[0], page[select_sort] + 1, 206, 14, 2);
        tDd.drawImageNumSpace(g, img_num[0], pageMax[select_sort], 222, 14, 2);
        //カーソル
        if (select_area == 1)
        {
            if (select_item < 13)
            {
                // Cursor bars sit at y = 22 + 12·row, above the text rows that start at y 34.
                tDd.drawImage(g, img[1], 9, 22 + 12 * select_item );
            }
            else
            {
                tDd.drawImage(g, img[1], 120, 22 + 12 * (select_item - 13));
            }
        }
        //リスト
        tDd.setColor(g, 255, 255, 255);
        for (i = 0; i < 26; i++)
        {
            j = i + page[select_sort] * 13 * 2;
            str = "";
            if (j < l.enemy.Length)
            {
                // gd.bookEnemy is indexed by the same position as l.enemy. A positive second
                // column counts the entry as known, and then its name is shown. Otherwise a row of
                // question marks is shown.
                if (gd.bookEnemy[j][1] > 0)
                {
                    str = l.enemy[j][1];
                }
                else
                {
                    str = "？？？？？？？";
                }
            }
            if (str.Length > 0)
            {
                if (i < 13)
                {
                    tDd.drawString(g, str, h, y + 12 * i);
                }
                else
                {
                    tDd.drawString(g, str, 120, y + 12 * (i - 13));
                }
            }
        }

        tDd.drawImage(g, img[15], 3, 180);
        if (select_area == 1)
        {
            str2[0] = "";
            str2[1] = "";
            str1 = "";
            str = "";
            x = 0;
            k = 0;
            j = select_item + page[select_sort] * 13 * 2;
            if (j < l.enemy.Length && gd.bookEnemy[j][1] > 0)
            {
                //説明
                str1 = l.enemy[j][2];
                // The description is split after 18 characters. The second line takes all the
                // rest.
                if (str1.Length > 18)
                {
                    str2[0] = str1.substring(0, 18);
                    str2[1] = str1.substring(18);
                }
                else
                {
                    str2[0] = str1;
                }
                //基本情報
                k = l.getEnemy(gd.bookEnemy[j][0], 5);
                // A value of 0 in enemy field 5 shows the fixed "none" text. Any other value is
                // padded to 3 places and followed by a localized suffix.
                if (k == 0)
                {
					str1 = "なし    ";
                }
                else
                {
					str1 = "" + tCw.space(k, 3) + Localize.GetLocalize("F以降");
                }
				str = Localize.GetLocalize("撃破数")
					+ tCw.space(gd.bookEnemy[j][1], 3)
					+ Localize.GetLocalize(" 出現") + str1
					+ Localize.GetLocalize(" 弱　耐　吸");
				// str1 is reused here for the next line: a full-width space and the name of the
				// item whose id is in enemy field 14.
				str1 = "　"
					+ l.getItemS(l.getEnemy(gd.bookEnemy[j][0], 14), 1);
            }
            
            tDd.setColor(g, 255, 255, 255);
            h = 7;
            y = 221;
            // str is empty for unknown entries, so for them only the panel is drawn.
            if (str.Length > 0)
            {
                tDd.drawString(g, str, h, y - 24);
                // j is reused inside the loop, so the entry index is saved first.
                int enemyIndex = j;
                for (i = 0; i < 3; i++)
                {
                    j = l.getEnemy(gd.bookEnemy[enemyIndex][0], 19 + i);
                    // Each icon is a 12x12 cell of img[22], and the value from enemy fields 19 to
                    // 21 chooses its column. The icons are placed relative to the stats line width
                    // as measured by tCw.length2, 24 px apart.
                    tDd.drawImage(g, img[22], h + tCw.length2(str) * 6 - 48 + 24 * i, y - 24 - 12 + 4, j * 12, 0, 12, 12);
                }
                tDd.drawString(g, str1, h, y - 12);
                tDd.drawImage(g, img[23], h, y - 12 - 12);
                // While a hint is active, its lines take the place of the two description lines.
                if (!hintDraw(h, y))
                {
                    tDd.drawString(g, str2[0], h, y);
                    tDd.drawString(g, str2[1], h, y + 12);
                }
            }
        }

        if (on_enemyImg)
        {
            j = select_item + page[select_sort] * 13 * 2;
            if (j < l.enemy.Length && gd.bookEnemy[j][1] > 0)
            {
                // The preview window is anchored so that its bottom-right corner sits at (236,
                // 180).
                tDd.drawImage(g, img[24], 236 - img[24].getWidth(), 180 - img[24].getHeight());
                if (img_prev == null)
                {
                    // The sprite sheet is loaded only once per selection. It is named from enemy
                    // field 24, and the hint is rebuilt at the same time.
                    img_prev = tDd.load_image("img/dangeon/c" + l.getEnemy(gd.bookEnemy[j][0], 24) + ".gif");

                    hint();
                }
                if (fc % 120 == 0)
                {
                    muki = tCw.random(4);
                }
                int[] mu = { 1, 0, 1, 2 };
                // anime advances every 5 frames and wraps after 3. The mu table maps steps 0 to 3
                // onto sheet columns 1, 0, 1, 2.
                if (fc % 5 == 0)
                {
                    anime++;
                }
                if (anime == 4)
                    anime = 0;
                int x2, y2;
                // These give the centre of the window minus 16, which centres a 32x32 cell.
                x2 = 236 - img[24].getWidth() + img[24].getWidth() / 2 - 16;
                y2 = 180 - img[24].getHeight() + img[24].getHeight() / 2 - 16;
                // A muki below 3 uses that row of the sheet. Any other value draws row 1 mirrored
                // horizontally.
                if (muki < 3)
                {
                    tDd.drawImage(g, img_prev, x2, y2, mu[anime] * 32, muki * 32, 32, 32);
                }
                else
                {
                    tDd.flipX(g);
                    tDd.drawImage(g, img_prev, x2, y2, mu[anime] * 32, 32, 32, 32);
                    tDd.flipReset(g);
                }
            }
            else
            {
                // If the slot is empty or unknown, the preview closes itself.
                on_enemyImg = false;
                off();
            }
        }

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

    void off()
    {
        if (img_prev != null)
        {

            img_prev = null;
        }
        hint_on = false;
    }
    int hint_c, hint_page, hint_pagemax;
    string[] hint_str = new string[10];
    bool hint_on;

    /// <summary>
    /// Cuts field 28 of the entry into at most 10 lines of 18 characters, and blanks the lines
    /// after the last piece. hint_pagemax grows at even line indices from 2 onward that are
    /// actually filled. For example, 40 characters give lines of 18, 18 and 4, so hint_pagemax is
    /// 1, with two pages of two lines each. Text beyond 180 characters is dropped.
    /// </summary>
    void hint()
    {
        int j = select_item + page[select_sort] * 13 * 2;
        string s = l.enemy[j][28];
        bool b = false;
        hint_pagemax = 0;
        for (int i = 0; i < hint_str.Length; i++)
        {
            if (b)
            {
                hint_str[i] = "";
                continue;
            }
            if (s.Length > 18)
            {
                hint_str[i] = s.substring(0, 18);
                s = s.substring(18);
            }
            else
            {
                hint_str[i] = s;
                b = true;
            }
            if (i > 0 && i % 2 == 0)
                hint_pagemax++;
        }
        hint_c = 0;
        hint_page = 0;
        hint_on = true;
    }

    /// <summary>
    /// Called once per drawn frame while a known entry is shown. Every 160 calls it moves to the
    /// next two-line page, and after the last page it returns to page 0. With hint_pagemax 1, page
    /// 1 appears at call 160, and call 320 resets to page 0. It returns whether it drew anything.
    /// </summary>
    bool hintDraw(int x, int y)
    {
        if (hint_on)
        {
            hint_c++;
            if (hint_c % 160 == 0)
                hint_page++;

            if (hint_page > hint_pagemax)
            {
                hint_page = 0;
                hint_c = 0;
            }
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, hint_str[hint_page * 2], x, y);
            tDd.drawString(g, hint_str[hint_page * 2 + 1], x, y + 12);
        }
        return hint_on;
    }
}
