/*
 * Menu screens, a number-popup pool and search points for the dungeon part of the game. MenuStatus
 * and MenuSupply each run one frame per exe() call (input, an empty task step, drawing, frame
 * count) until isEnd() turns true, and both read and write the shared GameData. MenuSupply hands
 * control to a MenuBookAlchemy or MenuBookItem sub-screen and resumes with the item it returns.
 * PointSys keeps animated damage-style numbers that make() starts and draw() advances every frame.
 * SerchPoint fills a map cell with random items that serch() hands out against a character's
 * search value.
 */
using System;

/// <summary>
/// Status screen with two pages, stats and equipment on page 0 and skills on page 1; every text
/// line is built once in the constructor, so player changes made while it is open are not shown.
/// </summary>
public class MenuStatus : HomeSubBase {
    private Graphics g;
    private EvteDor.MySound s;
    private GameData gd;
    private Keys k;
    private Library l;
    private int mode;
    private Image[] img;
    private Image[] img_c;
    private int fc;
    private int page;
    private string[] skill;
    private int[] skillIcon;
    private int carsolX;
    private int next;
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    private bool on = true;
    private string[] status = new string[7];
    private string[] equip = new string[6];
    public MenuStatus(Graphics g, EvteDor.MySound s, GameData gd, Keys k) {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        l = gd.l;
        string la = LanguageData.GetTale();
        // Order matters: draw() uses img[0] as window, img[1] equip icons, img[2] the skill icon
        // sheet of 12-pixel cells, img[3] the page arrow and img[4]-img[7] the stat, next-exp,
        // equip and skill panels; the next-exp panel name gets the suffix from
        // LanguageData.GetTale().
        string[] sa = new string[] { "menu_window", "status/menu_status_icon_equip", "status/menu_status_icon_skill",
            "status/menu_status_okuri", "status/status_win_para",
            "status/status_win_next" + la, "status/status_win_equip", "status/status_win_skill" };
        img = new Image[sa.Length];
        for (int n = 0; n < sa.Length; n++) {
            img[n] = tDd.load_image("img/dangeon/menu/" + sa[n] + ".gif");
        }
        string[] sa2 = new string[] { "menu_status_chara" };
        img_c = new Image[sa2.Length];
        for (int n = 0; n < sa2.Length; n++) {
            img_c[n] = tDd.load_image("img/dangeon/menu/status/" + sa2[n] + ".gif");
        }
        status[0] = gd.p.name + " Lv" + gd.p.lv;
        status[1] = Localize.GetLocalize("Hp ") + space(gd.p.hp, 4) + "/" + space(gd.p.hpMax, 4);
        status[2] = Localize.GetLocalize("Sp ") + space(gd.p.sp, 4) + "/" + space(gd.p.spMax, 4);
        status[3] = Localize.GetLocalize("力 ") + space(gd.p.power, 4) + "+" + space(gd.p.w_power, 4);
        status[4] = Localize.GetLocalize("守 ") + space(gd.p.gard, 4) + "+" + space(gd.p.w_gard, 4);
        status[5] = Localize.GetLocalize("探 ") + space(gd.p.serch, 4) + "+" + space(gd.p.w_serch, 4);
        status[6] = Localize.GetLocalize("魔 ") + space(gd.p.gardm, 4) + "+" + space(gd.p.w_gardm, 4);
        // Each slot shows item name and level, or a fixed placeholder when null; equipMagic is
        // read at indexes 0-2, so it must have at least three entries.
        if (gd.p.equipSword != null) {
            equip[0] = "" + l.getItemS(gd.p.equipSword, 1) + "Lv" + gd.p.equipSword.lv;
        } else {
            equip[0] = "なし";
        }
        if (gd.p.equipShield != null) {
            equip[1] = "" + l.getItemS(gd.p.equipShield, 1) + "Lv" + gd.p.equipShield.lv;
        } else {
            equip[1] = "なし";
        }
        if (gd.p.equipGrove != null) {
            equip[2] = "" + l.getItemS(gd.p.equipGrove, 1) + "Lv" + gd.p.equipGrove.lv;
        } else {
            equip[2] = "なし";
        }
        if (gd.p.equipMagic[0] != null) {
            equip[3] = "" + l.getItemS(gd.p.equipMagic[0], 1) + "Lv" + gd.p.equipMagic[0].lv;
        } else {
            equip[3] = "なし";
        }
        if (gd.p.equipMagic[1] != null) {
            equip[4] = "" + l.getItemS(gd.p.equipMagic[1], 1) + "Lv" + gd.p.equipMagic[1].lv;
        } else {
            equip[4] = "なし";
        }
        if (gd.p.equipMagic[2] != null) {
            equip[5] = "" + l.getItemS(gd.p.equipMagic[2], 1) + "Lv" + gd.p.equipMagic[2].lv;
        } else {
            equip[5] = "なし";
        }
        // One extra leading entry is reserved and never drawn; with a null skill list n2 stays 1,
        // the loop below does nothing and page 1 lists no skills.
        int n2 = 1;
        if (gd.p.skill != null) {
            n2 += gd.p.skill.Length;
        }
        skill = new string[n2];
        skillIcon = new int[n2];
        skill[0] = "skill";
        for (int n = 1; n < n2; n++) {
            // Skill ids 1 and 2 get fixed labels and icon cells 7 and 8; any other id takes its
            // name, Sp cost (field 4) and icon cell (field 7) from the Library.
            if (gd.p.skill[n - 1] == 1) {
                skill[n] = "攻撃";
                skillIcon[n] = 7;
            } else if (gd.p.skill[n - 1] == 2) {
                skill[n] = "盗む/探索";
                skillIcon[n] = 8;
            } else {
                skill[n] = l.getSkillS(gd.p.skill[n - 1], 1) + " Sp" + l.getSkill(gd.p.skill[n - 1], 4);
                skillIcon[n] = l.getSkill(gd.p.skill[n - 1], 7);
            }
        }
        // Experience still needed: the level cap is 99 when gd.limit is 0 and 999 when it is 1; at
        // the cap, or for another limit value, next stays 0. E.g. lv 10, getExpNext 500, expN 320
        // gives 180.
        if (gd.limit == 0) {
            if (gd.p.lv < 99) {
                next = l.getExpNext(gd.p.lv) - gd.p.expN;
            } else {
                next = 0;
            }
        } else if (gd.limit == 1) {
            if (gd.p.lv < 999) {
                next = l.getExpNext(gd.p.lv) - gd.p.expN;
            } else {
                next = 0;
            }
        }
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
    }
    /// <summary>
    /// Does nothing once end() has run, so the caller must poll isEnd() to leave the screen.
    /// </summary>
    public void exe() {
        if (!on) {
            return;
        }
        key();
        task();
        draw();
        fc++;
        tCw.sleepWait(0);
    }
    private void end() {
        tDw.setSoftLabel(commonCanvas.frame, "閉じる", "");
        on = false;
    }
    public bool isEnd() {
        return !on;
    }
    private void key() {
        // SOFT1 or the 1 key closes; Right and Left set the page directly, so pressing Right again
        // on page 1 only replays the sound.
        if (k.SOFT1() || k.num1()) {
            end();
        }
        if (k.Right()) {
            s.se(2);
            page = 1;
        } else if (k.Left()) {
            s.se(2);
            page = 0;
        }
    }
    private void task() {
    }
    public void draw() {
        int x, y;
        string n = "";
        string[] sa = new string[] { "", "" };
        tDd.drawImage(g, img[0], 0, 0);
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, "ステータス", 90, 17);
        tDd.drawImage(g, img_c[0], 2, 21);
        if (page == 0) {
            tDd.setAlpha(img[4], 0.6f);
            tDd.drawImage(g, img[4], 158, 52);
            tDd.setAlpha(img[4], 1f);
            x = 162;
            y = 66;
            tDd.setColor(g, 255, 255, 255);
            for (int n2 = 0; n2 < status.Length; n2++) {
                tDd.drawString(g, status[n2], x, y + 12 * n2);
            }
            tDd.setAlpha(img[5], 0.6f);
            tDd.drawImage(g, img[5], 112, 143);
            tDd.setAlpha(img[5], 1f);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, tCw.space(next, 7), 192, 156);
            tDd.setAlpha(img[6], 0.6f);
            tDd.drawImage(g, img[6], 93, 161);
            tDd.setAlpha(img[6], 1f);
            x = 96;
            y = 164;
            tDd.setColor(g, 255, 255, 255);
            for (int n2 = 0; n2 < equip.Length; n2++) {
                // Names sit 12 pixels right of the equip icon strip drawn at (96, 164), one
                // 12-pixel row per slot.
                tDd.drawString(g, equip[n2], x + 12, y - 2 + 12 * n2 + 12);
            }
            tDd.drawImage(g, img[1], x, y);
            // The arrow sways: carsolX steps 0, 1, 2 and back to 0, advancing every 4th frame;
            // page 0 draws the right half of img[3] near the right edge, shifted left by carsolX.
            if (fc % 4 == 0) {
                carsolX++;
            }
            if (carsolX == 3) {
                carsolX = 0;
            }
            tDd.drawImage(g, img[3], 240 - img[3].getWidth() / 2 - carsolX, 50, img[3].getWidth() / 2, 0, img[3].getWidth() / 2, img[3].getHeight());
        } else {
            tDd.setAlpha(img[7], 0.6f);
            tDd.drawImage(g, img[7], 121, 90);
            tDd.setAlpha(img[7], 1f);
            x = 122;
            y = 85;
            tDd.setColor(g, 255, 255, 255);
            // Starts at 1 to skip the reserved entry; each icon is cell skillIcon[n2] of img[2],
            // e.g. icon 7 is cut from x 84.
            for (int n2 = 1; n2 < skill.Length; n2++) {
                tDd.drawString(g, skill[n2], x + 12, y + 12 * n2 + 12);
                if (n2 > 0) {
                    tDd.drawImage(g, img[2], x, y + 2 + 12 * n2, 12 * skillIcon[n2], 0, 12, 12);
                }
            }
            if (fc % 4 == 0) {
                carsolX++;
            }
            if (carsolX == 3) {
                carsolX = 0;
            }
            // Page 1 uses the left half of img[3] at the left edge, moving right by carsolX.
            tDd.drawImage(g, img[3], carsolX, 50, 0, 0, img[3].getWidth() / 2, img[3].getHeight());
        }
        tDd.unlock(g);
    }
    /// <summary>
    /// Left-pads x with spaces to keta characters: space(7, 4) gives "   7"; a number already keta
    /// long or longer comes back unchanged.
    /// </summary>
    private string space(int x, int keta) {
        string n = "" + x;
        string n2 = "";
        for (int n3 = 0; n3 < keta - n.Length; n3++) {
            n2 += " ";
        }
        n = n2 + n;
        return n;
    }
}
/// <summary>
/// Supply order list of 10 slots kept in gd.supply; each row holds [0] kind (0 recipe, 1 material,
/// same as select_type and the icon column), [1] item id with 0 meaning empty, [2] quantity and [3]
/// a flag read as done when 1. Input modes: slot list, kind chooser (on_type), quantity entry
/// (on_num) and a book sub-screen.
/// </summary>
public class MenuSupply : HomeSubBase {
    public static int DANGEON = 0;
    public static int HOME = 1;
    private Graphics g;
    private EvteDor.MySound s;
    private GameData gd;
    private Keys k;
    private Library l;
    private int mode;
    private Image[] img;
    private Image[] img_num;
    private int fc;
    private int select;
    private bool on_type;
    private int select_type;
    private Item type_item;
    private bool on_num;
    private int num;
    private MenuBookAlchemy mba;
    private bool menubookalchemy_on;
    private MenuBookItem mbi;
    private bool menubookitem_on;
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    private tips_txt_load ttl = new tips_txt_load();
    private bool on = true;
    private bool[] comp = new bool[10];
    public MenuSupply(Graphics g, EvteDor.MySound s, GameData gd, Keys k) {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        l = gd.l;
        // Blank names leave null entries; draw() uses only img[0], img[5] (kind icons), img[6]
        // (row strip), img[7] (popup) and img[15] (ingredient panel).
        string[] sa = new string[] { "menu_window", "", "", "", "", "supply/get_icon", "supply/get_select", "supply/window", "", "",
            "", "", "", "", "", "dic/menu_item_notice2", "", "", "", "",
            "", "" };
        img = new Image[sa.Length];
        for (int n = 0; n < sa.Length; n++) {
            if (sa[n].Length == 0) {
                continue;
            }
            img[n] = tDd.load_image("img/dangeon/menu/" + sa[n] + ".gif");
        }
        string[] sa2 = new string[] { "num6x7", "num6x10" };
        img_num = new Image[sa2.Length];
        for (int n = 0; n < sa2.Length; n++) {
            img_num[n] = tDd.load_image("img/dangeon/" + sa2[n] + ".gif");
        }
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "削除");
        // Flags are computed at open so finished slots are marked from the first frame.
        checkComp();
    }
    public void exe() {
        if (!on) {
            return;
        }
        // An open book gets the whole frame; when it ends, a chosen item goes straight into
        // quantity entry for the current slot, and no choice drops back to the slot list.
        if (menubookalchemy_on) {
            mba.exe();
            if (!mba.isEnd()) {
                return;
            }
            Item selected = mba.getSelectItem();
            mba = null;
            if (selected != null) {
                type_item = selected;
                onNum();
                tDw.setSoftLabel(commonCanvas.frame, "戻る", "ｷｬﾝｾﾙ");
            }
            menubookalchemy_on = false;
            return;
        } else if (menubookitem_on) {
            mbi.exe();
            if (!mbi.isEnd()) {
                return;
            }
            Item selected = mbi.getSelectItem();
            mbi = null;
            if (selected != null) {
                type_item = selected;
                onNum();
                tDw.setSoftLabel(commonCanvas.frame, "戻る", "ｷｬﾝｾﾙ");
            }
            menubookitem_on = false;
            return;
        }
        key();
        task();
        draw();
        fc++;
        tCw.sleepWait(0);
    }
    private void end() {
        tDw.setSoftLabel(commonCanvas.frame, "閉じる", "");
        on = false;
    }
    public bool isEnd() {
        return !on;
    }
    private void key() {
        // Closing is blocked only in the kind chooser; during quantity entry SOFT1 still closes
        // the whole menu.
        if (!on_type) {
            if (k.SOFT1() || k.num1()) {
                end();
            }
        }
        // SOFT2 cancels quantity entry, or in the slot list clears the selected slot; in the
        // chooser it only plays the sound.
        if (k.SOFT2()) {
            s.se(1);
            if (on_num) {
                offNum();
            } else if (!on_type && !on_num) {
                remove();
            }
        }
        if (!on_type && !on_num) {
            if (k.Select()) {
                s.se(0);
                // An empty slot asks for recipe or material first; an occupied slot goes straight
                // to editing its quantity.
                if (gd.supply[select][1] == 0) {
                    onType();
                } else {
                    onNum();
                }
            } else if (k.Up()) {
                s.se(2);
                select--;
                if (select < 0) {
                    select = 9;
                }
            } else if (k.Down()) {
                s.se(2);
                select++;
                if (select > 9) {
                    select = 0;
                }
            }
        } else if (on_type) {
            if (k.Select()) {
                s.se(0);
                offType();
                // The chooser closes before the book opens, both books in HOME mode; select_type 0
                // opens the recipe book.
                if (select_type == 0) {
                    mba = new MenuBookAlchemy(g, s, gd, k, MenuBookAlchemy.HOME);
                    menubookalchemy_on = true;
                } else {
                    mbi = new MenuBookItem(g, s, gd, k, MenuBookItem.HOME);
                    menubookitem_on = true;
                }
            } else if (k.num1()) {
                s.se(1);
                offType();
            } else if (k.Up()) {
                s.se(2);
                select_type--;
                if (select_type < 0) {
                    select_type = 1;
                }
            } else if (k.Down()) {
                s.se(2);
                select_type++;
                if (select_type > 1) {
                    select_type = 0;
                }
            }
        } else if (on_num) {
            if (k.Select()) {
                s.se(0);
                // Entry mode closes before add() writes num into the slot.
                offNum();
                add();
            } else if (k.Up()) {
                // Quantity stays in 1..99; Left adds 10 and Right subtracts 10, e.g. 95 with Left
                // gives 99 and 5 with Right gives 1.
                s.se(2);
                num++;
                if (num > 99) {
                    num = 99;
                }
            } else if (k.Down()) {
                s.se(2);
                num--;
                if (num < 1) {
                    num = 1;
                }
            } else if (k.Left()) {
                s.se(2);
                num += 10;
                if (num > 99) {
                    num = 99;
                }
            } else if (k.Right()) {
                s.se(2);
                num -= 10;
                if (num < 1) {
                    num = 1;
                }
            }
        }
    }
    private void task() {
    }
    public void draw() {
        int x, y, i, x2, y2;
        string s1 = "";
        string s2 = "";
        string[] sa = new string[] { "", "" };
        tDd.drawImage(g, img[0], 0, 0);
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, "調達", 108, 17);
        x = 4;
        y = 22;
        for (int n = 0; n < 10; n++) {
            // The row strip has three looks cut from source y 0, 10 and 20; the selection look
            // wins over the done look.
            if (n == select) {
                tDd.drawImage(g, img[6], x, y + 2 + 13 * n, 0, 20, img[6].getWidth(), img[6].getHeight() / 3);
            } else if (comp[n]) {
                tDd.drawImage(g, img[6], x, y + 2 + 13 * n, 0, 10, img[6].getWidth(), img[6].getHeight() / 3);
            } else {
                tDd.drawImage(g, img[6], x, y + 2 + 13 * n, 0, 0, img[6].getWidth(), img[6].getHeight() / 3);
            }
            tDd.setColor(g, 255, 255, 255);
            s1 = "追加";
            // Occupied rows show kind icon, number, item name, quantity and a status text at x
            // 168; empty rows center an add label at 12 pixels per character.
            if (gd.supply[n][1] > 0) {
                tDd.drawImage(g, img[5], x, y + 13 * n, 12 * gd.supply[n][0], 0, 12, 12);
                tDd.drawString(g, "" + (n + 1) + "." + l.getItemS(gd.supply[n][1], 1), x + 12, y + 12 + 13 * n);
                tDd.drawString(g, "x" + gd.supply[n][2], x + 96, y + 12 + 13 * n);
                if (comp[n]) {
                    s1 = "調達完了！";
                } else {
                    s1 = "調達中...";
                }
                tDd.drawString(g, s1, 168, y + 12 + 13 * n);
            } else {
                tDd.drawString(g, s1, (240 - s1.Length * 12) / 2, y + 12 + 13 * n);
            }
        }
        if (on_type) {
            tDd.drawImage(g, img[7], (240 - img[7].getWidth()) / 2, (240 - img[7].getHeight()) / 2);
            x = 96;
            y = 120;
            sa[0] = "レシピ";
            sa[1] = "素材";
            for (int n = 0; n < 2; n++) {
                tDd.drawImage(g, img[5], x, y + 12 * n - 12, 12 * n, 0, 12, 12);
                if (n == select_type) {
                    tDd.setColor(g, 255, 255, 255);
                } else {
                    tDd.setColor(g, 105, 105, 105);
                }
                tDd.drawString(g, sa[n], x + 12, y + 12 * n);
            }
        }
        if (on_num) {
            int up = 0;
            y = (240 - img[7].getHeight()) / 2;
            tDd.drawImage(g, img[7], (240 - img[7].getWidth()) / 2, y);
            tDd.setColor(g, 255, 255, 255);
            s1 = l.getItemS(type_item, 1) + "x" + num;
            // The item line is centered using tCw.length2 times 6 pixels.
            tDd.drawString(g, s1, (240 - tCw.length2(s1) * 6) / 2, y + 4 + 12);
            up = y + 4 + 12;
            tDd.drawString(g, "↑↓で±1", 93, up + 10 + 12);
            up += 22;
            tDd.drawString(g, "←→で±10", 90, up + 12);
        }
        tDd.drawImage(g, img[15], 3, 180);
        // For a recipe slot, item fields 12-16 of the stored id are read as up to five ingredient
        // ids; each nonzero one shows the held count against the ordered quantity, three in a left
        // column and the rest at x 120.
        if (gd.supply[select][1] > 0 && gd.supply[select][0] == 0) {
            x = 7;
            y = 197;
            for (int n = 0; n < 5; n++) {
                i = gd.supply[select][1];
                int j = l.getItem(i, 12 + n);
                if (j > 0) {
                    s1 = l.getItemS(j, 1) + " " + gd.getHaveItemNum(j) + "/" + gd.supply[select][2];
                    if (n < 3) {
                        tDd.drawString(g, s1, x, y + 12 * n);
                    } else {
                        tDd.drawString(g, s1, 120, y + 12 * (n - 3));
                    }
                }
            }
        }
        tDd.unlock(g);
    }
    private void add() {
        // Occupied slot: only the quantity changes and the done flag is cleared; empty slot: kind,
        // the book item's id and quantity are written. Either way checkComp() refreshes comp[].
        if (gd.supply[select][1] > 0) {
            gd.supply[select][2] = num;
            gd.supply[select][3] = 0;
        } else {
            gd.supply[select][0] = select_type;
            gd.supply[select][1] = type_item.id;
            gd.supply[select][2] = num;
        }
        checkComp();
    }
    private void checkComp() {
        // gd.checkSupply() runs first, then each row's [3] == 1 is mirrored into comp[].
        gd.checkSupply();
        for (int i = 0; i < 10; i++) {
            if (gd.supply[i][3] == 1) {
                comp[i] = true;
            } else {
                comp[i] = false;
            }
        }
    }
    private void onType() {
        on_type = true;
        select_type = 0;
    }
    private void offType() {
        on_type = false;
    }
    private void onNum() {
        on_num = true;
        // Occupied slot: type_item is rebuilt from the stored id at level 1 and the stored
        // quantity loaded; empty slot: type_item stays the book's pick and num starts at 1.
        if (gd.supply[select][1] > 0) {
            type_item = new Item(gd, gd.supply[select][1], 1);
            num = gd.supply[select][2];
        } else {
            num = 1;
        }
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "ｷｬﾝｾﾙ");
    }
    private void offNum() {
        on_num = false;
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "削除");
    }
    private void remove() {
        // Zeroing the whole row sets its id to 0, which every check here treats as empty.
        for (int n = 0; n < gd.supply[select].Length; n++) {
            gd.supply[select][n] = 0;
        }
        comp[select] = false;
    }
}
public class MyPayment {
    private long content_id = 10000018435L;
    private int SPgroup = 2;
    private int buynow;
    private int buyNum;
    private int buyID;
    private int buyAllNum;
    private tips_Doja3_sp tDsp = new tips_Doja3_sp();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    public MyPayment() {
    }
    public bool buy(int price, string name, int num, int id) {
        return false;
    }
    public int check() {
        return 0;
    }
    public int newgame() {
        return 0;
    }
    private void load() {
        String str = this.tDsp.SP_load_s(this.SPgroup, 0, 13);
        if (str.Trim().Length == 0) {
            save();
        } else {
            this.buynow = this.tCw.parse(ExtentionMethod.substring(str, 0, 1));
            this.buyNum = this.tCw.parse(ExtentionMethod.substring(str, 1, 3));
            this.buyID = this.tCw.parse(ExtentionMethod.substring(str, 3, 8));
            this.buyAllNum = this.tCw.parse(ExtentionMethod.substring(str, 8));
        }
    }
    private void save() {
        String savestr = "" + this.buynow + this.tCw.zero(this.buyNum, 2) + this.tCw.zero(this.buyID, 5) + this.tCw.zero(this.buyAllNum, 5);
        this.tDsp.SP_write_s(savestr, this.SPgroup, 0);
    }
}
public class PointSys {
    private Graphics g;
    private Image img;
    /// <summary>
    /// 30 popup slots of 18 ints: [0] value, [1] center x, [2] base y, [3] active flag, [4] color
    /// row, [5] age, [6] onward one frame index per digit into anime, [14]/[15] scroll correction,
    /// [16]/[17] scroll seen last frame.
    /// </summary>
    private int[][] d = Etc.newInt(30, 18);
    private int count;
    private int fc;
    /// <summary>
    /// Vertical offsets per animation step: a digit rises, falls and bounces, ending on 0 where its
    /// index is then held.
    /// </summary>
    private int[] anime = new int[] { 10, 8, 5, 0, 3, 7, 8, 7, 3, 0, 2, 3, 2, 0 };
    /// <summary>
    /// Age units between starting successive digits, and extra age a finished number stays on
    /// screen.
    /// </summary>
    private int anime2 = Etc.getFrameIncrement(4);
    private int anime_wait = Etc.getFrameIncrement(10);
    public static int NORMAL = 0;
    public static int CRITICAL = 1;
    public static int RECOVER = 2;
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    public PointSys(Graphics g, String path) {
        this.g = g;
        this.img = tDd.load_image(path);
    }
    public void draw(int mapscrollX, int mapscrollY) {
        // count tracks active slots, so an empty pool skips the scan.
        if (count <= 0) {
            return;
        }
        for (int n = 0; n < d.Length; n++) {
            if (d[n][3] == 1) {
                String num = "" + d[n][0];
                // When a scroll offset returns to 0, the sign it had last frame moves the stored
                // correction by 32 so the popup keeps its screen spot: a last x scroll of -32 then
                // 0 draws at base - 32 both frames.
                if (mapscrollX == 0) {
                    if (d[n][16] < 0) {
                        d[n][14] -= 32;
                    } else if (d[n][16] > 0) {
                        d[n][14] += 32;
                    }
                }
                if (mapscrollY == 0) {
                    if (d[n][17] < 0) {
                        d[n][15] -= 32;
                    } else if (d[n][17] > 0) {
                        d[n][15] += 32;
                    }
                }
                d[n][16] = mapscrollX;
                d[n][17] = mapscrollY;
                for (int i = 0; i < num.Length; i++) {
                    // Digit i starts once age reaches i * anime2; its source cell is the digit
                    // times a tenth of the sheet width, in row [4] of three.
                    if (d[n][5] >= i * anime2) {
                        tDd.drawImage(g, img, d[n][1] - num.Length * img.getWidth() / 10 / 2 + i * img.getWidth() / 10 + mapscrollX + d[n][14], d[n][2] - img.getHeight() / 3 - anime[d[n][6 + i]] + mapscrollY + d[n][15], img.getWidth() / 10 * Integer.parseInt(ExtentionMethod.substring(num, i, i + 1)), d[n][4] * (img.getHeight() / 3), img.getWidth() / 10, img.getHeight() / 3);
                        d[n][6 + i] += Etc.getFrameIncrement();
                        if (d[n][6 + i] >= anime.Length) {
                            d[n][6 + i] = anime.Length - 1;
                        }
                    }
                }
                d[n][5] += Etc.getFrameIncrement();
                // Life covers the last digit's start, its bounce and the hold, e.g. 3 digits live
                // anime2 * 2 + 14 + anime_wait age units; then the slot is freed.
                if (d[n][5] >= anime2 * (num.Length - 1) + anime.Length + anime_wait) {
                    d[n][3] = 0;
                    count--;
                }
            }
        }
    }
    /// <summary>
    /// Takes the first inactive slot and resets age, digit frames and scroll fields; with all 30
    /// slots active the popup is dropped.
    /// </summary>
    public void make(int num, int xC, int y, int group) {
        for (int n = 0; n < d.Length; n++) {
            if (d[n][3] == 0) {
                d[n][0] = num;
                d[n][1] = xC;
                d[n][2] = y;
                d[n][3] = 1;
                d[n][4] = group;
                d[n][5] = 0;
                d[n][6] = 0;
                d[n][7] = 0;
                d[n][8] = 0;
                d[n][9] = 0;
                d[n][10] = 0;
                d[n][11] = 0;
                d[n][14] = 0;
                d[n][15] = 0;
                d[n][16] = 0;
                d[n][17] = 0;
                count++;
                break;
            }
        }
    }
    public void make(int num, int xC, int y) {
        make(num, xC, y, PointSys.NORMAL);
    }
}
/// <summary>
/// Scene ids for this part of the game, beside those of commonSene.
/// </summary>
public class Sene : commonSene {
    private static int MAP = 3;
    private static int BUTTLE = 4;
    private static int MENU = 5;
    public static int HOME = 6;
    public static int DANGEON = 7;
    public static int STORY = 8;
}
/// <summary>
/// Random item cache at one map cell; items and p are parallel arrays, p[n] being the search value
/// needed to take items[n].
/// </summary>
public class SerchPoint {
    public int mapX;
    public int mapY;
    private Library l;
    private GameData gd;
    public Item[] items;
    public int[] p;
    public int num;
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    public int index = -1;
    public SerchPoint(GameData gd, Item[] list, int x, int y) {
        this.gd = gd;
        l = gd.l;
        mapX = x;
        mapY = y;
        make(list);
    }
    private void make(Item[] list) {
        // The count starts at random(5) + 1; when kakuritu(10) passes, a count under 4 is redrawn
        // as random(3) + 3 and one of 4 or more as random(3) + 1.
        num = tCw.random(5) + 1;
        if (num < 4 && tCw.kakuritu(10)) {
            num = tCw.random(3) + 3;
        } else if (num >= 4 && tCw.kakuritu(10)) {
            num = tCw.random(3) + 1;
        }
        items = new Item[num];
        p = new int[num];
        bool flag = true;
        // While flag is true only G_ALCHEMY items are accepted; a passing kakuritu(10) lets any
        // group in from the start.
        if (tCw.kakuritu(10)) {
            flag = false;
        }
        int n = 0;
        int i = 0;
        while (n < num) {
            int j = tCw.random(list.Length);
            if (list[j].group == Item.G_ALCHEMY || !flag) {
                items[n] = new Item(gd, list[j].id, list[j].lv);
                int k = l.getItem(items[n], 5);
                // Item field 5 is compared with the dungeon floor; a lower value raises the level
                // by the getItemLvF gap, with 1 as the floor.
                if (k < gd.dangeonF) {
                    items[n].lv = gd.getItemLvF(gd.dangeonF) - gd.getItemLvF(k);
                }
                if (items[n].lv < 1) {
                    items[n].lv = 1;
                }
                // Required search is the average-style half of two getBParaF values, e.g.
                // getBParaF(k) = 10 at level 1 gives p = 5.
                p[n] = gd.getBParaF(k);
                if (items[n].lv > 1) {
                    p[n] += gd.getBParaF(items[n].lv);
                }
                p[n] /= 2;
                n++;
            }
            i++;
            // After 50 draws with slots still unfilled any group is accepted, so a list with few
            // or no alchemy items still finishes.
            if (i >= 50 && n < num) {
                flag = false;
            }
        }
    }
    /// <summary>
    /// Returns null unless the character stands on this cell; otherwise makes 20 random picks and
    /// returns copies of the items taken, or null if none.
    /// </summary>
    public Item[] serch(MapChara mc) {
        if (mc.mapX != mapX || mc.mapY != mapY) {
            return null;
        }
        int serch = mc.getSerch();
        int i = 0;
        Vector vector = new Vector();
        while (i < 20) {
            int n = tCw.random(items.Length);
            // An item is taken if the remaining search covers p[n], or by kakuritu(5) luck when
            // its field 5 is above the current floor; the glove's field 20 must also reach the
            // item's field 6.
            if (items[n] != null && (serch >= p[n] || (serch < p[n] && l.getItem(items[n], 5) > gd.dangeonF && tCw.kakuritu(5)))) {
                if (l.getItem(mc.equipGrove, 20) >= l.getItem(items[n], 6)) {
                    // Each take spends p[n] from the budget, which a lucky take can push below 0;
                    // the taken entry becomes null, so later calls find fewer items.
                    serch -= p[n];
                    vector.addElement(new Item(gd, items[n].id, items[n].lv));
                    items[n] = null;
                }
            }
            i++;
        }
        if (vector.size() > 0) {
            Item[] BPs = new Item[vector.size()];
            for (int i2 = 0; i2 < BPs.Length; i2++) {
                BPs[i2] = (Item)vector.elementAt(i2);
            }
            return BPs;
        }
        return null;
    }
}
