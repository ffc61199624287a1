/*
 * Models one character on the dungeon grid, either the player or an enemy, holding its tile
 * position, stats, equipment bonuses, temporary buffs and action-gauge charges. task() is meant to
 * run once per frame. It advances a step in progress, updates encounter state, ticks buffs and
 * regeneration, resolves death, runs enemy movement and attack choices, and fills the action
 * gauge. draw() renders the sprite, attack and magic nudges, damage blink, enemy level, HP and
 * gauge bars and the speech balloon, and it also advances those animation counters. Position is
 * shared with the Dangeon through d.mapC, where this character's index marks the tile it occupies
 * or has reserved.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapChara {
    private Graphics g;
    private GameData gd;
    private Dangeon d;
    private Library l;
    /// <summary>
    /// tDd makes every draw call and image load in this class; tCw supplies random(), kakuritu()
    /// and abs() for wandering, combat rolls and level-up gains.
    /// </summary>
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    /// <summary>
    /// img_width and img_height hold the scaled size for bosses (see makeE), not the raw image
    /// size; draw divides img_width by 3 to get the on-screen cell size.
    /// </summary>
    private Image img;
    private int img_width;
    private int img_height;
    /// <summary>
    /// Filled by makeE: [0] is drawn before the enemy level digits, [1] is drawn under the HP and
    /// gauge bars, and [2] is the digit image passed to drawImageNum.
    /// </summary>
    private Image[] img_eLv = new Image[3];
    private Image img_huki;
    /// <summary>
    /// Frame counter that wraps after 1000; only its remainders (fc % 5 for walking frames, fc % 8
    /// for balloon flicker) are used.
    /// </summary>
    private int fc;
    /// <summary>
    /// Value written into d.mapC for the tile this character holds and used as its d.mapChara slot;
    /// a d.mapC cell holding 0 is read as empty by move.
    /// </summary>
    private int index;
    public int mapX;
    public int mapY;
    /// <summary>
    /// Facing, 0 to 3, used as the index into mukiX and mukiY and as the sprite row.
    /// </summary>
    public int muki;

    /// <summary>
    /// Direction table: muki 0 is +y, 1 is -x, 2 is -y, 3 is +x. Rows 0 to 2 of the sprite sheet
    /// match muki 0 to 2, and muki 3 reuses row 1 mirrored.
    /// </summary>
    private int[] mukiX = new int[] {
        0,
        -1,
        0,
        1
    };
    private int[] mukiY = new int[] {
        1,
        0,
        -1,
        0
    };
    /// <summary>
    /// Pixels moved per frame step while scrolling into the next 32-pixel tile; the player keeps 4,
    /// which takes 8 steps per tile, and makeE overrides it for enemies.
    /// </summary>
    public int walkSpeed = 4;
    private int anime;
    /// <summary>
    /// True from a successful move() until scrollTask reaches the destination tile; moveE and
    /// attackE do nothing while it is set.
    /// </summary>
    public bool on_scroll;
    /// <summary>
    /// Pixel offset from the current tile toward the destination, added to the draw position and
    /// reset to 0 on arrival.
    /// </summary>
    private float scrollX;
    private float scrollY;
    /// <summary>
    /// Set to 5 on every walking frame and counted down afterwards; when it reaches 0 the player
    /// sprite holds the standing column.
    /// </summary>
    private int animeStopC;
    /// <summary>
    /// huki_c is the frames left for the balloon; huki_m picks the balloon's column in img_huki.
    /// </summary>
    private int huki_c;
    private int huki_m;
    /// <summary>
    /// Defaults to 0, which is T_PLAYER, so every instance counts as the player until makeE sets
    /// T_ENEMY.
    /// </summary>
    public int type;
    public static int T_PLAYER = 0;
    public static int T_ENEMY = 1;
    /// <summary>
    /// The attack and magic nudges are driven by draw(); action_end is set when a nudge finishes
    /// and is consumed once by actionEnd().
    /// </summary>
    private bool on_action_attack;
    private bool on_action_magic;
    private bool action_end;
    private int action_c;
    /// <summary>
    /// 0 means no blink; otherwise it counts up from 1 and draw hides the sprite on odd values
    /// until it passes 20.
    /// </summary>
    private int on_blink;
    public MapChara[] target;
    /// <summary>
    /// 1 is the sword attack, 2 the glove skill, and values from 10 up are looked up with
    /// l.getSkill; it also selects the SP cost in useSp and isUseSp.
    /// </summary>
    public int skillID = 1;
    /// <summary>
    /// Rebuilt by skillUp from the current equipment; it stays null until an equip leaves at least
    /// one entry, and changeSkill and setAGSpeed index it.
    /// </summary>
    public int[] skill;
    public int skillPos;
    public string name = "シロ";
    public int lv = 1;
    public int hp;
    public int hpMax = 10;
    public int sp;
    public int spMax = 5;
    public int power = 5;
    public int gard = 1;
    public int gardm;
    public int serch = 1;
    /// <summary>
    /// ac is the gauge from 0 to 100; acNum counts stored full gauges, up to acLv; each attack or
    /// spell spends one through useAG.
    /// </summary>
    public int ac;
    public int acNum;
    public int acLv = 1;
    public int acSpeed = 1;
    /// <summary>
    /// exp is the running total, capped at 99,999,999; expN is progress toward the next level and
    /// is reduced as levels are gained.
    /// </summary>
    public int exp;
    public int expN;
    public Item equipSword;
    public Item equipShield;
    public Item equipGrove;
    /// <summary>
    /// Three magic slots whose getP values are summed into w_gardm; the other equipment slots each
    /// set their w_ value outright.
    /// </summary>
    public Item[] equipMagic = new Item[3];
    public int w_power;
    public int w_gard;
    public int w_gardm;
    public int w_serch;
    /// <summary>
    /// m_ fields are buffs from helpMagic, and each *Time field counts frame steps down in
    /// magicTime; m_acSpeed scales gauge gain in actionGauge.
    /// </summary>
    public int m_power;
    public int m_powerTime;
    public int m_gard;
    public int m_gardTime;
    public int m_gardm;
    public int m_gardmTime;
    public int m_serch;
    public int m_serchTime;
    public int m_acSpeed;
    public int m_acSpeedTime;
    public int e_ai;
    public int e_speed;
    public int e_steel;
    public int e_id = 1;
    /// <summary>
    /// e_move 0 wanders, 1 approaches the player, and 2 moves away from the player; e_attack
    /// selects one of three attack patterns in attackE. Both are set from e_ai in makeE.
    /// </summary>
    public int e_move;
    public int e_attack;
    /// <summary>
    /// e_notice is set when the enemy enters the encounter window and gates chasing and attacking;
    /// e_counter forces the next melee roll to succeed after the enemy is hit with a full gauge.
    /// </summary>
    public bool e_notice = false;
    public bool e_counter;
    /// <summary>
    /// encount is true while this enemy sits inside the encounter window and is counted in
    /// gd.encount; encountComp makes the encounter message appear only once.
    /// </summary>
    public bool encount;
    public bool encountComp;
    /// <summary>
    /// Recomputed at the start of every visible draw from img_width.
    /// </summary>
    private int draw_c_size;
    private int draw_c_shiftX;
    private int draw_c_shiftY;
    /// <summary>
    /// Accumulates frame steps for the player's periodic regeneration, which fires every 400.
    /// </summary>
    private int autoRecover_c;

    /// <summary>
    /// The starting HP and SP equal the default maxima; makeE recomputes both for enemies.
    /// </summary>
    public MapChara(Graphics g, GameData gd, Dangeon d) {
        this.g = g;
        this.gd = gd;
        this.d = d;
        this.l = gd.l;
        hp = hpMax;
        sp = spMax;
    }

    /// <summary>
    /// Each effective stat is the base value plus the equipment bonus (w_) plus the temporary buff
    /// (m_).
    /// </summary>
    public int getPower() {
        return power + w_power + m_power;
    }

    public int getGard() {
        return gard + w_gard + m_gard;
    }

    public int getSerch() {
        return serch + w_serch + m_serch;
    }

    public int getGardm() {
        return gardm + w_gardm + m_gardm;
    }

    /// <summary>
    /// The P variants leave out the buff and count only base and equipment.
    /// </summary>
    public int getPowerP() {
        return power + w_power;
    }

    public int getGardP() {
        return gard + w_gard;
    }

    public int getSerchP() {
        return serch + w_serch;
    }

    public int getGardmP() {
        return gardm + w_gardm;
    }

    /// <summary>
    /// Maps an Item.GE_* group to the matching buff-free stat and returns 0 for any other group.
    /// </summary>
    public int getParaP(int x) {
        if (x == Item.GE_POWER) {
            return getPowerP();
        }
        else if (x == Item.GE_GARD) {
            return getGardP();
        }
        else if (x == Item.GE_SERCH) {
            return getSerchP();
        }
        else if (x == Item.GE_GARDM) {
            return getGardmP();
        }
        return 0;
    }

    /// <summary>
    /// Adds x to one stat chosen by gg: 0 hpMax, 1 spMax, 2 power, 3 gard, 4 gardm, 5 serch. The
    /// result is capped at 999 when gd.limit is 0 and at 9999 when it is 1, no cap applies for
    /// other limits, and there is no lower bound. Any other gg is ignored.
    /// </summary>
    public void upPara(int x, int gg) {
        switch (gg) {
            case 0:
                hpMax += x;
                if (gd.limit == 0 && hpMax > 999) {
                    hpMax = 999;
                }
                else if (gd.limit == 1 && hpMax > 9999) {
                    hpMax = 9999;
                }
                break;
            case 1:
                spMax += x;
                if (gd.limit == 0 && spMax > 999) {
                    spMax = 999;
                }
                else if (gd.limit == 1 && spMax > 9999) {
                    spMax = 9999;
                }
                break;
            case 2:
                power += x;
                if (gd.limit == 0 && power > 999) {
                    power = 999;
                }
                else if (gd.limit == 1 && power > 9999) {
                    power = 9999; 
                }
                break;
            case 3:
                gard += x;
                if (gd.limit == 0 && gard > 999) {
                    gard = 999;
                }
                else if (gd.limit == 1 && gard > 9999) {
                    gard = 9999;
                }
                break;
            case 4:
                gardm += x;
                if (gd.limit == 0 && gardm > 999) {
                    gardm = 999;
                }
                else if (gd.limit == 1 && gardm > 9999) { 
                    gardm = 9999;
                }
                break;
            case 5:
                serch += x;
                if (gd.limit == 0 && serch > 999) {
                    serch = 999;
                }
                else if (gd.limit == 1 && serch > 9999) {
                    serch = 9999; 
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Experience is gained only below the level cap (99, or 999 when gd.limit is 1). Both counters
    /// rise, but only exp is clamped, and only a positive gain tries to level up.
    /// </summary>
    public void addExp(int x) {
        if ((gd.limit == 0 && lv < 99) || (gd.limit == 1 && lv < 999)) {
            exp += x;
            expN += x;
            if (exp > 99999999) {
                exp = 99999999;
            }
            if (x > 0) {
                lvUp();
            }
        }
    }

    /// <summary>
    /// HP is floored at 0. Only positive damage blinks the sprite, sets the enemy counter when its
    /// gauge is full (ac 100) and tCw.kakuritu(25) passes, and makes the player's face react
    /// through d.faceDamage.
    /// </summary>
    public void damage(int x) {
        hp -= x;
        if (hp < 0) {
            hp = 0;
        }
        if (x > 0) {
            blink();
            if (type == T_ENEMY && ac == 100 && tCw.kakuritu(25)) {
                e_counter = true;
            }
            if (type == T_PLAYER) {
                d.faceDamage();
            }
        }
    }

    /// <summary>
    /// Clamped to hpMax; recover(9999) is used elsewhere as a full heal.
    /// </summary>
    public void recover(int x) {
        hp += x;
        if (hp > hpMax) {
            hp = hpMax;
        }
    }

    public void recoverSp(int x) {
        sp += x;
        if (sp > spMax) {
            sp = spMax;
        }
    }

    /// <summary>
    /// SP never drops below 0, so spending more than is held leaves 0.
    /// </summary>
    public void useSp(int x) {
        sp -= x;
        if (sp < 0) {
            sp = 0;
        }
    }

    /// <summary>
    /// Cost rule shared with isUseSp: skill 2 costs column 22 of the equipped glove, IDs of 10 and
    /// above cost column 4 of the skill table, and all others, including the sword attack (1), are
    /// free.
    /// </summary>
    public void useSp() {
        int needSp = 0;
        if (skillID == 2) {
            needSp = l.getItem(equipGrove, 22);
        }
        else if (skillID >= 10) {
            needSp = l.getSkill(skillID, 4);
        }
        useSp(needSp);
    }

    /// <summary>
    /// Only checks whether current SP covers the cost of skillID; it does not spend anything.
    /// </summary>
    public bool isUseSp() {
        int useSp = 0;
        if (skillID == 2) {
            useSp = l.getItem(equipGrove, 22);
        }
        else if (skillID >= 10) {
            useSp = l.getSkill(skillID, 4);
        }
        if (sp >= useSp) {
            return true;
        }
        return false;
    }

    public Item equip(Item it) {
        return equip(it, 3);
    }

    /// <summary>
    /// Equips it and returns the item it replaced, or null if the slot was empty or it belongs to
    /// no known group. The slot holds a new Item built from it.
    /// </summary>
    public Item equip(Item it, int gardmm) {
        Item old = null;
        // Magic slot: the outgoing item's getP is removed from w_gardm before the new one is
        // added, so w_gardm stays the sum over all three slots.
        if (it.group2 == Item.GE_GARDM) {
            if (equipMagic[gardmm] != null) {
                w_gardm -= equipMagic[gardmm].getP();
            }
            w_gardm += it.getP();
            old = equipMagic[gardmm];
            equipMagic[gardmm] = new Item(gd, it);
        }
        else if (it.group2 == Item.GE_POWER) {
            w_power = it.getP();
            old = equipSword;
            equipSword = new Item(gd, it);
        }
        else if (it.group2 == Item.GE_GARD) {
            w_gard = it.getP();
            old = equipShield;
            equipShield = new Item(gd, it);
        }
        else if (it.group2 == Item.GE_SERCH) {
            w_serch = it.getP();
            old = equipGrove;
            equipGrove = new Item(gd, it);
        }
        // The replaced item is rebuilt and given the index of the item being equipped.
        if (old != null) {
            old = new Item(gd, old);
            old.setIndex(it.index);
        }
        // The equipment changed, so the skill list and gauge speed are rebuilt.
        skillUp();            
        return old;
    }

    /// <summary>
    /// Builds the skill list: 1 if a sword is equipped, 2 if a glove is, then each distinct nonzero
    /// skill ID from columns 20 to 22 of every equipped magic item, in slot order.
    /// </summary>
    private void skillUp() {
        // Capacity 11 is 2 weapon entries plus 9 magic entries (3 items × 3 columns); dc holds the
        // magic IDs already taken so duplicates are dropped.
        int[] bk = new int[11];
        int bkPos = 0;
        if (equipSword != null) {
            bk[bkPos] = 1;
            bkPos++;
        }
        if (equipGrove != null) {
            bk[bkPos] = 2;
            bkPos++;
        }
        int[] dc = new int[9];
        int dcPos = 0;
        for (int i = 0; i < equipMagic.Length; i++) {
            if (equipMagic[i] != null) {
                for (int k = 0; k < 3; k++) {
                    int sID = l.getItem(equipMagic[i], 20 + k);
                    if (sID > 0) {
                        bool flag = false;
                        for (int j = 0; j < dc.Length; j++) {
                            if (sID == dc[j]) {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag) {
                            bk[bkPos] = sID;
                            bkPos++;
                            dc[dcPos] = sID;
                            dcPos++;
                        }
                    }
                }
            }
        }
        // With no equipment the previous list and skillID are kept unchanged.
        if (bkPos > 0) {
            skill = new int[bkPos];
            for (int i = 0; i < skill.Length; i++) {
                skill[i] = bk[i];
            }
            // Keeps the selected position valid when the list shrinks; for example, position 4
            // with a new list of 3 becomes 2.
            if (skillPos >= skill.Length) {
                skillPos = skill.Length - 1;
            }
            skillID = skill[skillPos];
            setAGSpeed();
        }
    }

    /// <summary>
    /// Cycles to the next skill, wrapping to the first, and updates the gauge speed for it.
    /// </summary>
    public void changeSkill() {
        skillPos++;
        if (skillPos >= skill.Length) {
            skillPos = 0;
        }
        skillID = skill[skillPos];
        setAGSpeed();
    }

    /// <summary>
    /// Gauge speed depends on the selected skill: column 21 of the sword for skill 1, column 21 of
    /// the glove for skill 2, and otherwise the highest column 23 among the equipped magic items,
    /// or 0 if none.
    /// </summary>
    private void setAGSpeed() {
        int skillID = skill[skillPos];
        int speedP = 0;
        if (skillID == 1) {
            speedP = l.getItem(equipSword, 21);
        }
        else if (skillID == 2) {
            speedP = l.getItem(equipGrove, 21);
        }
        else {
            for (int i = 0; i < 3; i++) {
                if (equipMagic[i] != null) {
                    int m = l.getItem(equipMagic[i], 23);
                    if (m > speedP) {
                        speedP = m;
                    }
                }
            }
        }
        acSpeed = speedP;
    }

    /// <summary>
    /// Columns 10 to 13 of skill idd give buff values. The first three are percentages of the base
    /// stat, so power 40 with 25 gives m_power 10. The fourth is stored directly as the gauge
    /// multiplier. Each buff lasts 1200 frame steps, and a zero column leaves that buff untouched.
    /// </summary>
    public void helpMagic(int idd) {
        int time = 1200;
        for (int i = 0; i < 4; i++) {
            int bm = l.getSkill(idd, 10 + i);
            if (bm > 0) {
                if (i == 0) {
                    m_power = power * bm / 100;
                    m_powerTime = time;
                }
                else if (i == 1) {
                    m_gard = gard * bm / 100;
                    m_gardTime = time;
                }
                else if (i == 2) {
                    m_gardm = gardm * bm / 100;
                    m_gardmTime = time;
                }
                else if (i == 3) {
                    m_acSpeedTime = 1200;
                    m_acSpeed = bm;
                }
            }
        }
    }

    /// <summary>
    /// Order matters: the step finishes and position updates before the encounter check, and death
    /// is resolved before the enemy AI acts and before the gauge fills.
    /// </summary>
    public void task() {
        scrollTask();
        checkEncount();
        magicTime();
        autoRecover();
        dead();

        moveE();
        attackE();

        actionGauge();
        fc++;
        if (fc > 1000) {
            fc = 0;
        }
    }

    public void draw() {
        // Only tiles inside the 11 × 11 camera window starting at d.cameraX, d.cameraY are drawn.
        if (mapX >= d.cameraX && mapX < d.cameraX + 11 &&
                mapY >= d.cameraY && mapY < d.cameraY + 11) {
            // A player with no HP left is not drawn.
            if (type == T_PLAYER && hp < 1) {
                return;
            }
            int px, py, y;
            string s;
            int hx = 0;
            int hy = 0;
            // Attack nudge along the facing: action_c 0 to 2 gives 0, 2 and 4 pixels, and 3 to 5
            // gives 14, 12 and 10. At 6 the nudge ends and action_c is set to -1 so the increment
            // below returns it to its start.
            if (on_action_attack) {
                if (action_c < 3) {
                    hx = mukiX[muki] * action_c * 2;
                    hy = mukiY[muki] * action_c * 2;
                }
                else if (action_c < 6) {
                    hx = mukiX[muki] * (20 - action_c * 2);
                    hy = mukiY[muki] * (20 - action_c * 2);
                }
                else {
                    action_end = true;
                    on_action_attack = false;
                    action_c = -1;
                }
                action_c += Etc.getFrameIncrement();
            }
            // Magic nudge uses the same timing as the attack, but moves the sprite upward instead
            // of along the facing.
            if (on_action_magic) {
                if (action_c < 3) {
                    hy = -1 * action_c * 2;
                }
                else if (action_c < 6) {
                    hy = -1 * (20 - action_c * 2);
                }
                else {
                    action_end = true;
                    on_action_magic = false;
                    action_c = -1;
                }
                action_c += Etc.getFrameIncrement();
            }
            // Once blink() sets it to 1 it keeps counting here and stops after passing 20.
            if (on_blink > 0) {
                on_blink += Etc.getFrameIncrement();
                if (on_blink > 20) {
                    on_blink = 0;
                }
            }
            // Column sequence 0, 1, 2, 1 gives a back-and-forth walk cycle, advancing once every 5
            // values of fc.
            int[] ia = new int[] {
                0,
                1,
                2,
                1
            };
            if (fc % 5 == 0) {
                anime++;
            }
            if (anime == 4) {
                anime = 0;
            }
            // A player who has not moved for a while shows column 1 as the standing pose; enemies
            // keep animating.
            if (type == T_PLAYER && animeStopC == 0) {
                anime = 1;
            }
            // Screen position is the tile's position plus this character's step offset, the
            // dungeon's own scroll offset and the action nudge.
            px = getScreenX() + (int)scrollX + (int)d.scrollX + hx;
            py = getScreenY() + (int)scrollY + (int)d.scrollY + hy;
            // Skipping odd blink values makes the sprite flicker after damage.
            if (on_blink == 0 || on_blink % 2 == 0) {
                // The sheet holds 3 columns of 32-pixel cells, so img_width / 3 is the on-screen
                // size. The shifts centre the cell horizontally and align its bottom with the tile
                // bottom: a 2× boss has size 64, shiftX -16 and shiftY -32.
                draw_c_size = img_width / 3;
                draw_c_shiftX = 16 - draw_c_size / 2;
                draw_c_shiftY = 32 - draw_c_size;
                if (muki < 3) {
                    // Unscaled sprites are copied directly; larger ones scale the 32 × 32 source
                    // cell up to draw_c_size.
                    if (draw_c_size == 32) {
                        tDd.drawImage(
                            g,
                            img,
                            px + draw_c_shiftX,
                            py + draw_c_shiftY,
                            ia[anime] * draw_c_size,
                            muki * draw_c_size,
                            draw_c_size,
                            draw_c_size);
                    }
                    else {
                        tDd.drawScaledImage(
                            g,
                            img,
                            px + draw_c_shiftX,
                            py + draw_c_shiftY,
                            draw_c_size,
                            draw_c_size,
                            ia[anime] * 32,
                            muki * 32,
                            32,
                            32);
                    }
                }
                else {
                    // Facing 3 has no row of its own: row 1 (facing -x) is drawn mirrored, and the
                    // flip is reset afterwards.
                    tDd.flipX(g);
                    if (draw_c_size == 32) {
                        tDd.drawImage(
                            g,
                            img,
                            px + draw_c_shiftX,
                            py + draw_c_shiftY,
                            ia[anime] * draw_c_size,
                            draw_c_size,
                            draw_c_size,
                            draw_c_size);
                    }
                    else {
                        tDd.drawScaledImage(
                            g,
                            img,
                            px + draw_c_shiftX,
                            py + draw_c_shiftY,
                            draw_c_size,
                            draw_c_size,
                            ia[anime] * 32,
                            32,
                            32,
                            32);
                    }
                    tDd.flipReset(g);
                }
            }
            if (type == T_ENEMY) {
                s = "" + lv;
                // The level label plus digits is centred on the tile, assuming 6 pixels per digit.
                px = getScreenXC() + (int)scrollX + (int)d.scrollX + hx -
                    (img_eLv[0].getWidth() + s.Length * 6) / 2;
                // The overlay sits 10 pixels above the tile top and rises further for oversized
                // sprites, by the extra cell height beyond 32.
                py = getScreenY() + (int)scrollY + (int)d.scrollY + hy - 4 - 6
                    - (img_height / 3 - 32);
                tDd.drawImage(g, img_eLv[0], px, py + 1);
                tDd.drawImageNum(g, img_eLv[2], lv, px + 8, py);
                px = (getScreenXC() + (int)scrollX + (int)d.scrollX) + hx - (img_eLv[1].getWidth() / 2);
                tDd.drawImage(g, img_eLv[1], px, py + 7);
                tDd.setColor(g, 0, 255, 0);
                // The green HP bar is up to 16 pixels wide: hp 30 of 120 gives 16 * 25 / 100 = 4
                // pixels.
                if (hp > 0) {
                    tDd.fillRect(g, px + 1,
                        (py + 7) + 1, 16 * (hp * 100 / hpMax) / 100, 2);
                }
                tDd.setColor(g, 255, 0, 0);
                // The red gauge bar lies two pixels below the HP bar; a full gauge (ac 100) fills
                // all 16 pixels.
                tDd.fillRect(g, px + 1,
                        (py + 7) + 1 + 1 + 1, 16 * ac / 100, 2);
            }
            // The balloon counts down from 40. While huki_c is 15 or more it alternates between
            // rows 0 and 1 every 4 frames, and in its last frames it holds row 0.
            if (huki_c > 0) {
                if (huki_c < 15) {
                    y = 0;
                }
                else {
                    if (fc % 8 < 4) {
                        y = 0;
                    }
                    else {
                        y = 1;
                    }
                }
                px = getScreenXC() + (int)scrollX + (int)d.scrollX + hx - 7;
                py = getScreenY() + (int)scrollY + (int)d.scrollY + hy - 7;
                tDd.drawImage(g, img_huki, px, py, 14 * huki_m, 13 * y, 14, 13);
                huki_c -= Etc.getFrameIncrement();
            }
        }
    }

    public void setImgHukidashi(Image img) {
        img_huki = img;
    }

    /// <summary>
    /// The old cell is cleared before the new one is marked, which assumes index has already been
    /// set through setIndex.
    /// </summary>
    public void setPos(int x, int y) {
        d.mapC[mapX][mapY] = 0;
        mapX = x;
        mapY = y;
        d.mapC[mapX][mapY] = index;
    }

    public void setPos(int[] x) {
        setPos(x[0], x[1]);
    }

    public void changeMuki(int x) {
        muki = x;
    }

    /// <summary>
    /// The character turns to face x even when the step is blocked, and false is returned.
    /// </summary>
    public bool move(int x) {
        muki = x;
        // The target tile must have a d.map value above 1 and hold no character in d.mapC.
        if (d.map[mapX + mukiX[muki]][mapY + mukiY[muki]] > 1 &&
                d.mapC[mapX + mukiX[muki]][mapY + mukiY[muki]] == 0) {
            // The destination is reserved now, while the starting cell stays marked until setPos
            // runs on arrival, so no other character can enter either tile during the step.
            d.mapC[mapX + mukiX[muki]][mapY + mukiY[muki]] = index;
            on_scroll = true;
            // For the player, the dungeon is told to scroll in the same direction and to block
            // further moves until moveCompPlayer clears noMove.
            if (type == T_PLAYER) {
                d.noMove = true;
                d.scroll = true;
                d.scrollMuki = muki;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Loads the player sprite and keeps its real size, since the player is never scaled.
    /// </summary>
    public void makeP() {
        img = tDd.load_image("img/dangeon/c1.gif");
        img_width = img.getWidth();
        img_height = img.getHeight();
        if (LanguageData.IsJapanese()) {
            name = "シロ";
        }
        else {
            name = Localize.GetLocalize("シロ");
        }
    }

    /// <summary>
    /// Turns this instance into an enemy of type id, using the Library enemy table columns for
    /// stats, and the current floor (gd.dangeonF) for base strength.
    /// </summary>
    public void makeE(int id, Image ee, Image elv, Image ehp, Image num) {
        type = T_ENEMY;
        img = ee;
        float scale = 1f;
        // The boss is enlarged: 3× on floor 300, 2× on other floors that are multiples of 100, and
        // 1.5× elsewhere.
        if (id == d.boss) {
            if (gd.dangeonF == 300) {
                scale = 3f;
            }
            else if (gd.dangeonF % 100 == 0) {
                scale = 2f;
            }
            else {
                scale = 1.5f;
            }
        }
        
        img_width = (int)(img.getWidth() * scale);
        img_height = (int)(img.getHeight() * scale);
        img_eLv[0] = elv;
        img_eLv[1] = ehp;
        img_eLv[2] = num;
        e_id = id;
        e_ai = l.getEnemy(e_id, 18);
        lv = gd.getEnemyLv(e_id);
        name = l.getEnemyS(e_id, 1);
        // Power is the floor base plus base divided by column 9, plus the floor's equipment power;
        // gard and gardm are percentages of base looked up through columns 10 and 11.
        int basePara = gd.getBParaF(gd.dangeonF);
        power = basePara + basePara / l.getEnemy(e_id, 9) + gd.getBParaFEquipPower(gd.dangeonF);
        // Defence percentage table indexed by enemy columns 10 and 11; for example, index 3 gives
        // 30% and index 8 gives 150%.
        int[] gardmLv = new int[] {
            0, 10,20, 30, 40, 60, 80, 100, 150, 200, 1000
        };
        gard = basePara * gardmLv[l.getEnemy(e_id, 10)] / 100;
        gardm = basePara * gardmLv[l.getEnemy(e_id, 11)] / 100;
        // HP depends on the defence index. Below 7 it is (base - gard) × column 7, so base 100 at
        // index 3 gives 70 × column 7. From 7 to 9 it is (gard - base + base/2) × column 7, so
        // index 8 gives 100 × column 7. At 10, column 7 is used directly.
        if (l.getEnemy(e_id, 10) < 7) {
            hpMax = (basePara - gard) * l.getEnemy(e_id, 7);
        }
        else if (l.getEnemy(e_id, 10) < 10) {
            hpMax = ((gard - basePara) + basePara * 50 / 100) * l.getEnemy(e_id, 7);
        }
        else {
            hpMax = l.getEnemy(e_id, 7);
        }
        hp = hpMax;
        // SP pool is the combined cost of the enemy's two skills (columns 12 and 13) multiplied by
        // column 8, so it allows that many casts of both.
        int useSp = 0;
        if (l.getEnemy(e_id, 12) > 0) {
            useSp += l.getSkill(l.getEnemy(e_id, 12), 4);
        }
        if (l.getEnemy(e_id, 13) > 0) {
            useSp += l.getSkill(l.getEnemy(e_id, 13), 4);
        }
        spMax = useSp * l.getEnemy(e_id, 8);
        sp = spMax;
        acLv = l.getEnemy(e_id, 26);
        acSpeed = l.getEnemy(e_id, 25);
        e_speed = l.getEnemy(e_id, 27);
        // walkSpeed is 32 divided by the table entry, with integer division: e_speed 0 gives 4, 1
        // gives 2, 2 gives 2, 3 gives 5 and 4 gives 8 pixels per step.
        int[] speeds = new int[] {
            8, 16, 12, 6, 4
        };
        walkSpeed = 32 / speeds[e_speed];
        // e_ai values other than 0 to 3 keep e_move and e_attack at their defaults of 0.
        if (e_ai == 0) {
            e_move = 0;
            e_attack = 0;
        }
        else if (e_ai == 1) {
            e_move = 1;
            e_attack = 1;
        }
        else if (e_ai == 2) {
            e_move = 1;
            e_attack = 2;
        }
        else if (e_ai == 3) {
            e_move = 2;
            e_attack = 1;
        }
    }

    public void setIndex(int x) {
        index = x;
    }

    public void setG(Graphics g) {
        this.g = g;
    }

    public void setD(Dangeon d) {
        this.d = d;
    }

    /// <summary>
    /// The tile's top-left corner on screen: the camera's first tile sits at -56, so a character 5
    /// tiles right of d.cameraX is drawn at -56 + 160 = 104.
    /// </summary>
    public int getScreenX() {
        return -56
            + (mapX - d.cameraX) * 32;
    }

    public int getScreenY() {
        return -56
            + (mapY - d.cameraY) * 32;
    }

    public int[] getScreen() {
        int[] xy = new int[] { getScreenX(), getScreenY()};
        return xy;
    }

    public int[] getScreenC() {
        int[] xy = new int[] { getScreenX() + 16,
                                getScreenY() + 16 };
        return xy;
    }

    /// <summary>
    /// The XC and YB variants add 16 for the tile's horizontal centre and 32 for its bottom edge.
    /// </summary>
    public int getScreenXC() {
        return (-56
                + (mapX - d.cameraX) * 32) + 16;
    }

    public int getScreenYB() {
        return (-56
                + (mapY - d.cameraY) * 32) + 32;
    }

    /// <summary>
    /// Starts the nudge animation that draw advances; completion is reported once through
    /// actionEnd().
    /// </summary>
    public void actionAttack() {
        on_action_attack = true;
        action_c = 0;
    }

    public void actionMagic() {
        on_action_magic = true;
        action_c = 0;
    }

    /// <summary>
    /// Returns true once per finished nudge and clears the flag, so callers can poll it each frame.
    /// </summary>
    public bool actionEnd() {
        if (action_end) {
            action_end = false;
            return true;
        }
        return false;
    }

    public void blink() {
        on_blink = 1;
    }

    /// <summary>
    /// Spending a charge also empties the visible gauge so it refills from 0.
    /// </summary>
    public bool useAG() {
        if (acNum > 0) {
            ac = 0;
            acNum--;
            return true;
        }
        return false;
    }

    public bool isUseAG() {
        if (acNum > 0) {
            return true;
        }
        return false;
    }

    // 移動完了
    private void moveComp() {
    }

    /// <summary>
    /// Runs after each completed player step: it marks the tile as walked, picks up an item, ticks
    /// down the lamp and poison counters, applies floor poison and checks for stairs.
    /// </summary>
    private void moveCompPlayer() {
        if (type == T_PLAYER) {
            d.noMove = false;
            if (!d.mapWalk[mapX][mapY]) {
                d.mapWalk[mapX][mapY] = true;
            }
            checkItem();
            if (gd.lamp > 0) {
                gd.lamp--;
            }
            if (gd.poison > 0) {
                gd.poison--;
            }
            // gd.poison is decremented before poison() reads it, so the step that brings it to 0
            // gets no gd.poisonP reduction.
            poison();
            checkObject();
        }
    }

    private void moveCompEnemy() {
    }

    /// <summary>
    /// Enemies only choose a new step when the dungeon is not stopped and no step is in progress.
    /// </summary>
    private void moveE() {
        if (type != T_PLAYER && !d.stop && !on_scroll) {
            // Wandering: on frames where tCw.random(10) returns 0, the enemy steps in a direction
            // taken from tCw.random(4).
            if (e_move == 0) {
                if (tCw.random(10) == 0) {
                    move(tCw.random(4));
                }
            }
            else if (e_move == 1) {
                // Approach: when tCw.kakuritu(35) passes, the enemy closes the gap on one axis,
                // preferring x or y by another roll, and uses the other axis once the first is
                // aligned. Without notice it wanders.
                if (e_notice) {
                    if (tCw.kakuritu(35)) {
                        int xx = gd.p.mapX - mapX;
                        int yy = gd.p.mapY - mapY;
                        if (tCw.kakuritu(50)) {
                            if (xx != 0) {
                                if (xx > 0) {
                                    move(3);
                                }
                                else if (xx < 0) {
                                    move(1);
                                }
                            }
                            else {
                                if (yy > 0) {
                                    move(0);
                                }
                                else if (yy < 0) {
                                    move(2);
                                }
                            }
                        }
                        else {
                            if (yy != 0) {
                                if (yy > 0) {
                                    move(0);
                                }
                                else if (yy < 0) {
                                    move(2);
                                }
                            }
                            else {
                                if (xx > 0) {
                                    move(3);
                                }
                                else if (xx < 0) {
                                    move(1);
                                }
                            }
                        }
                    }
                }
                else {
                    if (tCw.random(10) == 0) {
                        move(tCw.random(4));
                    }
                }
            }
            else if (e_move == 2) {
                // Keep-away: the enemy steps opposite the player on x or on y by a roll, and picks
                // either direction at random when already aligned on that axis.
                if (e_notice) {
                    int xx = gd.p.mapX - mapX;
                    int yy = gd.p.mapY - mapY;
                    if (tCw.kakuritu(50)) {
                        if (xx > 0) {
                            move(1);
                        }
                        else if (xx < 0) {
                            move(3);
                        }
                        else {
                            if (tCw.kakuritu(50)) {
                                move(1);
                            }
                            else {
                                move(3);
                            }
                        }
                    }
                    else {
                        if (yy > 0) {
                            move(2);
                        }
                        else if (yy < 0) {
                            move(0);
                        }
                        else {
                            if (tCw.kakuritu(50)) {
                                move(2);
                            }
                            else {
                                move(0);
                            }
                        }
                    }
                }
                else {
                    if (tCw.random(10) == 0) {
                        move(tCw.random(4));
                    }
                }
            }
        }
    }

    /// <summary>
    /// An enemy acts only after it has noticed the player, holds at least one gauge charge, is not
    /// mid-step, and the dungeon is not stopped.
    /// </summary>
    private void attackE() {
        if (type != T_PLAYER && !d.stop && !on_scroll && e_notice && isUseAG()) {
            int attkM;
            int attkP = 0;
            // Pattern 0 tries melee with 20 (15 on floors 10 and below), or 100 after a counter
            // trigger. Otherwise a rare roll attempts a spell.
            if (e_attack == 0) {
                attkM = attackPlayer();
                attkP = 20;
                if (gd.dangeonF <= 10) {
                    attkP = 15;
                }
                if (e_counter) {
                    e_counter = false;
                    attkP = 100;
                }
                // Melee needs the player in an adjacent tile; the enemy turns toward that side,
                // spends a charge and starts the battle with its index.
                if (attkM >= 0 && tCw.kakuritu(attkP)) {
                    skillID = 1;
                    muki = attkM;
                    useAG();
                    d.makeTarget(this);
                    d.buttleStart(index);
                    d.mes(name + Localize.GetLocalize("の攻撃！"));
                }
                else {
                    if (tCw.kakuritu(1)) {
                        for (int i = 0; i < 2; i++) {
                            skillID = l.getEnemy(e_id, 12 + i);
                            // Each of the two skill slots (columns 12 and 13) is tried in order. A
                            // cast needs a skill ID, enough SP, a passing tCw.kakuritu(50) roll
                            // and d.isTarget(this), and it spends both a charge and SP.
                            if (skillID > 0 && isUseSp()
                                    && tCw.kakuritu(50) && d.isTarget(this)) {
                                useAG();
                                useSp();
                                d.buttleStart(index);
                                d.mes(name + Localize.GetLocalize("は"));
                                d.mes(l.getSkillS(skillID, 1) + Localize.GetLocalize("を唱えた！"));
                                break;
                            }
                        }
                    }
                }
            }
            else if (e_attack == 1) {
                // Pattern 1 uses melee with 25, and a slightly likelier spell fallback than
                // pattern 0.
                attkM = attackPlayer();
                attkP = 25;
                if (e_counter) {
                    e_counter = false;
                    attkP = 100;
                }
                if (attkM >= 0 && tCw.kakuritu(attkP)) {
                    skillID = 1;
                    muki = attkM;
                    useAG();
                    d.makeTarget(this);
                    d.buttleStart(index);
                    d.mes(name + Localize.GetLocalize("の攻撃！"));
                }
                else {
                    if (tCw.kakuritu(2)) {
                        for (int i = 0; i < 2; i++) {
                            skillID = l.getEnemy(e_id, 12 + i);
                            if (skillID > 0 && isUseSp()
                                    && tCw.kakuritu(50) && d.isTarget(this)) {
                                useAG();
                                useSp();
                                d.buttleStart(index);
                                d.mes(name + Localize.GetLocalize("は"));
                                d.mes(l.getSkillS(skillID, 1) + Localize.GetLocalize("を唱えた！"));
                                break;
                            }
                        }
                    }
                }
            }
            else if (e_attack == 2) {
                // Pattern 2 tries a spell first, and only if none is cast does it try melee with a
                // further tCw.kakuritu(50) gate.
                bool bb = false;
                if (tCw.kakuritu(2)) {
                    for (int i = 0; i < 2; i++) {
                        skillID = l.getEnemy(e_id, 12 + i);
                        if (skillID > 0 && isUseSp()
                                && tCw.kakuritu(50) && d.isTarget(this)) {
                            useAG();
                            useSp();
                            d.buttleStart(index);
                            d.mes(name + Localize.GetLocalize("は"));
                            d.mes(l.getSkillS(skillID, 1) + Localize.GetLocalize("を唱えた！"));
                            bb = true;
                            break;
                        }
                    }
                }
                if (!bb) {
                    if (tCw.kakuritu(50)) {
                        attkM = attackPlayer();
                        attkP = 25;
                        if (e_counter) {
                            e_counter = false;
                            attkP = 100;
                        }
                        if (attkM >= 0
                                && tCw.kakuritu(attkP)) {
                            skillID = 1;
                            muki = attkM;
                            useAG();
                            d.makeTarget(this);
                            d.buttleStart(index);
                            d.mes(name + Localize.GetLocalize("の攻撃！"));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first direction from 0 to 3 for which d.touchChara reports contact, or -1 when
    /// none does.
    /// </summary>
    private int attackPlayer() {
        for (int i = 0; i < 4; i++) {
            if (d.touchChara(this, i)) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Each frame of a step adds walkSpeed, scaled by the frame increment, along the facing; with
    /// walkSpeed 4 and an increment of 1 the offset reaches 32 after 8 frames.
    /// </summary>
    private void scrollTask() {
        if (on_scroll) {
            animeStopC = 5;
            scrollX += mukiX[muki] * (walkSpeed * Etc.getFrameIncrementF());
            scrollY += mukiY[muki] * (walkSpeed * Etc.getFrameIncrementF());
            // Arriving once either offset reaches ±32 pixels moves the character to the adjacent
            // tile and clears the offset, then the arrival hooks run.
            if (tCw.abs((int)scrollX) >= 32 ||
                    tCw.abs((int)scrollY) >= 32) {
                setPos(mapX + mukiX[muki],
                        mapY + mukiY[muki]);
                on_scroll = false;
                scrollX = scrollY = 0f;
                moveComp();
                moveCompPlayer();
                moveCompEnemy();
            }
        }
        else {
            if (animeStopC > 0) {
                animeStopC -= Etc.getFrameIncrement();
            }
        }
    }

    /// <summary>
    /// Shows balloon column mode for 40 frame steps.
    /// </summary>
    public void hukidashi(int mode) {
        huki_c = 40;
        huki_m = mode;
    }

    /// <summary>
    /// Checked every frame while hp is 0 or less.
    /// </summary>
    private void dead() {
        if (hp <= 0) {
            if (type == T_PLAYER) {
                // The player is revived by the item gd.hukkatu returns: HP by its getP and SP by
                // its column 20, after which the item is removed from the bag. With no such item
                // and the dungeon in S_MAIN, the game ends.
                Item ki = gd.hukkatu();
                if (ki == null) {
                    if (d.scene == Dangeon.S_MAIN) {
                        d.over();
                        on_blink = 0;
                        return;
                    }
                }
                else {
                    d.mes(l.getItemS(ki, 1) + "Lv" + ki.lv + Localize.GetLocalize("を使った！"));
                    int kp = ki.getP();
                    d.mes(Localize.GetLocalize("HPが") + kp + Localize.GetLocalize("回復した！"));
                    d.mes(Localize.GetLocalize("SPが") + l.getItem(ki, 20) + Localize.GetLocalize("回復した！"));
                    recover(kp);
                    recoverSp(l.getItem(ki, 20));
                    gd.removeItemBag(ki);
                    d.pointMake(kp, this, PointSys.RECOVER);
                    d.so.se(8);
                }
            }
            else {
                // Experience comes from l.getExpEnemy for column 6 at the current floor and always
                // goes to gd.p.
                d.mes(name + Localize.GetLocalize("を撃破！"));
                int exp = l.getExpEnemy(l.getEnemy(e_id, 6), gd.dangeonF);
                d.mes(Localize.GetLocalize("経験値を") + exp + Localize.GetLocalize("入手！"));
                gd.p.addExp(exp);
                // A drop needs e_steel at 0 and a roll against column 15; the item type is column
                // 14, and its level comes from gd.getItemLvF for the floor. If the bag is full the
                // item is lost.
                if (e_steel == 0 && tCw.kakuritu(l.getEnemy(e_id, 15))) {
                    Item it = new Item(gd, l.getEnemy(e_id, 14), gd.getItemLvF(gd.dangeonF, 10));
                    d.mes(l.getItemS(it, 1) + "Lv" + it.lv + Localize.GetLocalize("を入手！"));
                    if (gd.addItem(it)) {
                        d.faceHappy();
                    }
                    else {
                        d.mes("しかし鞄がいっぱいだ！");
                    }
                }
                // The first defeat of this enemy type records it and adds column 17 to the score.
                if (gd.upBookEnemy(e_id)) {
                    exp = l.getEnemy(e_id, 17);
                    d.mes(name + Localize.GetLocalize("を初めて撃破！"));
                    d.mes("図鑑に記述した！");
                    d.mes(Localize.GetLocalize("スコア+") + exp);
                    gd.addScore(exp);
                }
                // The enemy leaves the encounter count, its map cell and its d.mapChara slot.
                d.addBom(this);
                offEncount();
                d.mapC[mapX][mapY] = 0;
                d.mapChara[index] = null;
                // Defeating the boss creates the stairs.
                if (e_id == d.boss) {
                    d.makeSteps(0);
                    d.mes("ボスを撃破！！");
                    d.mes("どこかに階段が出現したようだ。");
                    Dangeon.killedBoss();
                }
                RankingSendData.getRankingSendData().op_kill++;
            }
        }
    }

    /// <summary>
    /// Loops until expN no longer covers the next requirement or the level cap is reached, so one
    /// large gain can raise several levels while the sound and effect play once.
    /// </summary>
    private void lvUp() {
        bool up = false;
        while (true) {
            int next = l.getExpNext(lv);
            if ((gd.limit == 0 && lv < 99) || (gd.limit == 1 && lv < 999)) {
                if (expN >= next) {
                    up = true;
                    expN -= next;
                    d.faceHappy();
                    d.mes("レベルが上がった！");
                    string[] ss = new string[] { "HP", "SP", "力", "守", "魔", "探" };
                    string sss = "";
                    lv++;
                    for (int i = 0; i < ss.Length; i++) {
                        // Each of the six stats gains 3 to 6 (tCw.random(4) + 3, assuming it
                        // returns 0 to 3). Every stat except index 3 (gard) may also gain a bonus
                        // of tCw.random(5) + 10. The ss labels follow upPara's stat order.
                        int up2 = tCw.random(4) + 3;
                        if (i != 3 && tCw.kakuritu(5)) {
                            up2 += tCw.random(5) + 10;
                        }
                        upPara(up2, i);
                        sss += Localize.GetLocalize(ss[i]) + "+" + up2 + " ";
                    }
                    // Checked after lv++, so reaching levels 50, 100 and so on adds a gauge charge
                    // slot.
                    if (lv % 50 == 0) {
                        acLv++;
                    }
                    d.mes(sss);
                    // Each level gained fully restores HP and SP.
                    recover(9999);
                    recoverSp(9999);
                }
                else {
                    break;
                }
            }
            else {
                break;
            }
        }
        if (up) {
            d.so.se(7);
            d.effectLvup();
        }
    }

    /// <summary>
    /// Raises up to x levels without touching exp or expN. Here the multiple-of-50 check runs
    /// before lv++, so the extra charge slot comes when leaving level 50, 100 and so on.
    /// </summary>
    public void lvUp(int x) {
        for (int i = 0; i < x; i++) {
            if ((gd.limit == 0 && lv < 99) || (gd.limit == 1 && lv < 999)) {
                for (int j = 0; j < 6; j++) {
                    int up2 = tCw.random(4) + 3;
                    if (j != 3 && tCw.kakuritu(5)) {
                        up2 += tCw.random(5) + 10;
                    }
                    upPara(up2, j);
                }
                if (lv % 50 == 0) {
                    acLv++;
                }
                lv++;
            }
            else {
                break;
            }
        }
        recover(9999);
        recoverSp(9999);
    }

    /// <summary>
    /// d.itemMap holds an index into d.mapItem, with 0 for no item. Only T_ITEM entries are picked
    /// up, and the tile is cleared only when the bag accepts the item.
    /// </summary>
    private void checkItem() {
        if (d.itemMap[mapX][mapY] > 0) {
            if (d.mapItem[d.itemMap[mapX][mapY]].type == MapItem.T_ITEM) {
                Item it = new Item(gd, d.mapItem[d.itemMap[mapX][mapY]].item);
                string s = string.Empty;
                s = ("Lv" + it.lv);
                d.mes(l.getItemS(it, 1) + s + Localize.GetLocalize("を入手！"));            
                if (gd.addItem(it)) {
                    d.mapItem[d.itemMap[mapX][mapY]] = null;
                    d.itemMap[mapX][mapY] = 0;
                    d.faceHappy();
                    d.so.se(6);
                }
                else {
                    d.mes("しかし鞄がいっぱいだ！");
                }
            }
        }
    }

    /// <summary>
    /// The gauge fills only while it is below 100 and below the charge limit. A full gauge stores a
    /// charge and resets to 0 while more charges fit; at the limit it stays at 100.
    /// </summary>
    private void actionGauge() {
        if (!d.stop) {
            if (ac < 100 && acNum < acLv) {
                int kakeru = 1;
                if (m_acSpeedTime > 0 && m_acSpeed > 0) {
                    kakeru = m_acSpeed;
                }
                if (kakeru == 0) {
                    kakeru = 1;
                }
                // An active multiplier is a percentage: acSpeed 3 with m_acSpeed 150 adds 3 × 150
                // / 100 = 4 per frame step, after integer division.
                if (kakeru > 1) {
                    ac += acSpeed * kakeru * Etc.getFrameIncrement() / 100;
                }
                else {
                    ac += acSpeed * Etc.getFrameIncrement();
                }
                if (ac >= 100) {
                    ac = 100;
                    acNum++;
                    if (type == T_PLAYER) {
                        d.so.se(19);
                    }
                    if (acNum < acLv) {
                        ac = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each active buff timer counts down by the frame increment, and the bonus is cleared when the
    /// timer lands on 0.
    /// </summary>
    private void magicTime() {
        if (!d.stop) {
            if (m_powerTime > 0) {
                m_powerTime -= Etc.getFrameIncrement();
                if (m_powerTime == 0) {
                    m_power = 0;
                }
            }
            if (m_gardTime > 0) {
                m_gardTime -= Etc.getFrameIncrement();
                if (m_gardTime == 0) {
                    m_gard = 0;
                }
            }
            if (m_gardmTime > 0) {
                m_gardmTime -= Etc.getFrameIncrement();
                if (m_gardmTime == 0) {
                    m_gardm = 0;
                }
            }
            if (m_serchTime > 0) {
                m_serchTime -= Etc.getFrameIncrement();
                if (m_serchTime == 0) {
                    m_serch = 0;
                }
            }
        }
    }

    /// <summary>
    /// Tile value 4 in d.map is poisonous. Damage is 10% of the floor base, at least 1, reduced by
    /// the shield's column 25 percentage plus gd.poisonP while gd.poison is active. For example,
    /// base 30 gives 3, and 50% resistance gives 1.
    /// </summary>
    private void poison() {
        if (d.map[mapX][mapY] == 4) {
            int damage = gd.getBParaF(gd.dangeonF) * 10 / 100;
            int p = 0;
            if (damage == 0) {
                damage = 1;
            }
            int p2 = 0;
            if (type == T_PLAYER && equipShield != null) {
                p2 = l.getItem(equipShield, 25);
            }
            p += p2;
            if (gd.poison > 0 && gd.poisonP > 0) {
                p += gd.poisonP;
            }
            damage = damage * (100 - p) / 100;
            if (damage <= 0) {
                damage = 0;
            }
            if (damage > 0) {
                gd.p.damage(damage);
            }
            // A damage number is shown even when the resistance brings the damage down to 0.
            d.pointMake(damage, gd.p, PointSys.NORMAL);
        }
    }

    /// <summary>
    /// Scans from slot 1, matching d.itemMap's use of 0 as empty, and records the stair position
    /// when the player stands on stairs.
    /// </summary>
    private void checkObject() {
        for (int i = 1; i < d.mapItem.Length; i++) {
            if (d.mapItem[i] != null) {
                if (d.mapItem[i].type == MapItem.T_STEPS) {
                    if (d.mapItem[i].mapX == mapX &&
                            d.mapItem[i].mapY == mapY) {
                        d.stepsPos[0] = mapX;
                        d.stepsPos[1] = mapY;
                        break;
                    }
                }
                else if (d.mapItem[i].type == MapItem.T_ORB) {
                    if (d.mapItem[i].mapX == mapX &&
                            d.mapItem[i].mapY == mapY) {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Player only. Every 400 frame steps, HP regenerates by the sum of sword column 25 and shield
    /// column 23 as a percentage, and SP by sword column 26 plus shield column 24.
    /// </summary>
    private void autoRecover() {
        if (!d.stop && type == T_PLAYER) {
            autoRecover_c += Etc.getFrameIncrement();
            if(autoRecover_c >= 400) 
            {
                autoRecover_c = 0;
                int kp = 0;
                int percent = 0;
                int percent2 = 0;
                if (equipSword != null) {
                    if (l.getItem(equipSword, 25) > 0) {
                        percent += l.getItem(equipSword, 25);
                    }
                    if (l.getItem(equipSword, 26) > 0) {
                        percent2 += l.getItem(equipSword, 26);
                    }
                }
                if (equipShield != null) {
                    if (l.getItem(equipShield, 23) > 0) {
                        percent += l.getItem(equipShield, 23);
                    }
                    if (l.getItem(equipShield, 24) > 0) {
                        percent2 += l.getItem(equipShield, 24);
                    }
                }
                // Healing is a percentage of the maximum, but at least 1: hpMax 250 at 3% gives 7.
                if (hp < hpMax && percent > 0) {
                    kp = (hpMax * percent) / 100;
                    if (kp < 1) {
                        kp = 1;
                    }
                    recover(kp);
                    d.pointMake(kp, this, PointSys.RECOVER);
                    d.mes(Localize.GetLocalize("HPが") + kp + Localize.GetLocalize("回復した！"));
                }
                if (sp < spMax && percent2 > 0) {
                    kp = (spMax * percent2) / 100;
                    if (kp < 1) {
                        kp = 1;
                    }
                    recoverSp(kp);
                    d.mes(Localize.GetLocalize("SPが") + kp + Localize.GetLocalize("回復した！"));
                }
            }
        }
    }

    /// <summary>
    /// The encounter window is the inner 7 × 7 tiles of the 11 × 11 camera view; with d.cameraX at
    /// 10, mapX must be 12 to 18.
    /// </summary>
    private void checkEncount() {
        if (type == T_ENEMY) {
            if (mapX >= d.cameraX + 2
                && mapX < (d.cameraX + 11) - 2
                && mapY >= d.cameraY + 2
                && mapY < (d.cameraY + 11) - 2) {
                // On entering the window the enemy notices the player and is counted once in
                // gd.encount. The encounter message appears only on the first entry in its
                // lifetime.
                if (!encount) {
                    e_notice = true;
                    string s = string.Empty;
                    if (d.boss > 0 && d.boss == e_id) {
                        s = Localize.GetLocalize("ボス");
                    }
                    if (!encountComp) {
                        d.mes(s + name + Localize.GetLocalize("に遭遇！"));
                    }
                    encountComp = true;
                    gd.encount++;
                }
                encount = true;
            }
            else {
                offEncount();
            }
        }
    }

    /// <summary>
    /// Decrements gd.encount only if this enemy had been counted, so the counter stays balanced
    /// whether the enemy leaves the window or is defeated.
    /// </summary>
    private void offEncount() {
        if (encount) {
            e_notice = false;
            gd.encount--;
        }
        encount = false;
    }
}
