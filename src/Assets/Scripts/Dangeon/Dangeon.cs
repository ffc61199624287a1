/*
 * Runs one dungeon floor as a per-frame loop. exe reads keys, calls task for the game logic, then
 * draws tiles, characters and overlays in a fixed back-to-front order. init builds each floor from
 * gd.dangeonF: it picks the map size, enemies, items, search points, darkness and an orb or steps,
 * then fills the parallel grids map, mapTips, mapC and itemMap. Combat, the action bar, messages,
 * yes/no prompts, steps and orb use are separate numbered state machines, each advanced once per
 * frame. Most of them set stop while running, so movement and skill keys pause until they finish.
 */
using System;
using System.Collections;
using UnityEngine;

using EvteDor;
using EfSpecialAttack;
using Effect;

/// <summary>
/// Per-floor state lives in instance fields and is rebuilt by init. The static fields boss_killed,
/// textspeed, hose_loopnum and debug_dark are changed through static methods and keep their values
/// across instances.
/// </summary>
public class Dangeon : commonMain
{
    private MyWork w;

    public AnimeSys anime;

    public PointSys point;

    private Menu menu;

    private Library l;

    /// <summary>
    /// Advanced by Etc.getFrameIncrement() at the end of every exe call and reset to 0 once it
    /// passes 1000. Tile animation, blinking, the search sparkle and the darkness update rate all
    /// read it through modulo arithmetic.
    /// </summary>
    private int fc;

    /// <summary>
    /// Holds one of the S_* values, and task branches on it each frame. It follows S_INIT → S_MAIN
    /// → S_END, or S_MAIN → S_OVER → S_END on defeat, then returns to S_INIT for the next floor.
    /// </summary>
    public int scene;

    /// <summary>
    /// Sub-step used only while scene is S_END. 0 starts the fade-out, 1 waits until fadeEnd
    /// reports it finished, and 2 decides the next floor or scene and resets to 0.
    /// </summary>
    private int scene2;

    /// <summary>
    /// Left at the int default of 0, which is also scene's default. A fresh instance therefore runs
    /// init on its first task call.
    /// </summary>
    public static int S_INIT;

    public static int S_MAIN = 1;

    public static int S_OVER = 2;

    public static int S_CLEAR = 3;

    public static int S_END = 99;

    /// <summary>
    /// While true, exe ignores the menu, skill-change, movement, use and minimap keys. Battles,
    /// steps, orb prompts, the full minimap and game over set it, and each clears it when done.
    /// </summary>
    public bool stop;

    /// <summary>
    /// Upper limit that drawDark lets dark rise to. init derives it from the floor, and it also
    /// seeds dark2 at floor start.
    /// </summary>
    public int darkMax;

    /// <summary>
    /// Tile codes indexed [x][y], with map.Length as the width. After init's conversion, codes
    /// below 2 are walls and 2 is plain floor. 3 is a search point (turned back into 2 once
    /// searched) and 4 is a floor cell drawn with a three-frame animation. Every walkability test
    /// in this class checks for a value of 2 or more.
    /// </summary>
    public int[][] map;

    /// <summary>
    /// Drawing codes, one per map cell. They copy map but may replace plain floor or wall codes
    /// with variant codes 7–13. exe takes codes below 7 from row 0 of img_map and codes of 7 and
    /// above from row 1.
    /// </summary>
    private int[][] mapTips;

    public int mapW;

    public int mapH;

    /// <summary>
    /// Index into mapChara of the character occupying each cell, with 0 for none. Readers also
    /// compare the character's own mapX/mapY with the cell before trusting the entry, so a cell
    /// whose index no longer matches the character's position is ignored.
    /// </summary>
    public int[][] mapC;

    /// <summary>
    /// Read only by the minimap, which draws walkable cells lighter where this flag is true.
    /// </summary>
    public bool[][] mapWalk;

    /// <summary>
    /// Index into mapItem of the item lying on each cell, with 0 for none. makeMapPos only places
    /// new items on cells where this is 0.
    /// </summary>
    public int[][] itemMap;

    private Image img_map;

    private tips_txt_load ttl = new tips_txt_load();

    private tip_AutoMero ta = new tip_AutoMero();

    /// <summary>
    /// Map cell shown at the top-left of the 11×11 drawn grid. setCamera places it five cells up
    /// and left of the player, so the player sits in grid cell (5,5), the screen centre.
    /// </summary>
    public int cameraX;

    public int cameraY;

    public MapChara[] mapChara;

    public bool noMove;

    /// <summary>
    /// True while the view is sliding one cell. task adds to scrollX/scrollY each frame in the
    /// direction opposite scrollMuki, and when either reaches 32 pixels it moves the camera one
    /// cell and zeroes both.
    /// </summary>
    public bool scroll;

    public float scrollX;

    public float scrollY;

    public int scrollMuki;

    /// <summary>
    /// Direction deltas indexed by muki. 0 is y+1 (down on screen), 1 is x−1 (left), 2 is y−1 (up)
    /// and 3 is x+1 (right). This matches the order exe passes to move for the Down, Left, Up and
    /// Right pads.
    /// </summary>
    private int[] mukiX = new int[]{0, -1, 0, 1};

    private int[] mukiY = new int[]{1, 0, -1, 0};

    public MapItem[] mapItem;

    /// <summary>
    /// One entry per search-point tile, each built by init. steel sets an entry to null once it
    /// yields items, so later searches skip it.
    /// </summary>
    public SerchPoint[] serchPoint;

    /// <summary>
    /// Enemy id of the floor's boss. init sets it only on floors divisible by 10, and while it is
    /// nonzero init creates no orb or steps. The magic damage formula also skips its 1.5× bonus
    /// against this id.
    /// </summary>
    public int boss;

    private bool stepsOn;

    /// <summary>
    /// Cell highlighted in the minimap's steps colour. The check needs stepsPos[0] &gt; 0, so a
    /// value of (0,0), which init sets, means none.
    /// </summary>
    public int[] stepsPos = new int[]{0, 0};

    /// <summary>
    /// Cache from an enemy's image number, as a string key, to its loaded image. Several enemy ids
    /// that share column 24 then load the file only once.
    /// </summary>
    private System.Collections.Hashtable eImg = new System.Collections.Hashtable();

    /// <summary>
    /// Track number 1–4 chosen in task from the floor band. checkEncount replays it when an
    /// encounter ends.
    /// </summary>
    private int bgm_dangeon = 1;

    /// <summary>
    /// Cleared by init on every new floor and set through killedBoss. checkEncount reads it so a
    /// boss floor plays normal battle music once the boss is gone.
    /// </summary>
    private static bool boss_killed;

    private Image[] img_bar;

    private Image[] img_gui;

    /// <summary>
    /// Vertical offsets the grave image steps through after defeat. Each value is subtracted from y
    /// 104, so the image drops from 10 pixels above to its resting place. The final 0 is held,
    /// because graveDraw stops advancing at the last index.
    /// </summary>
    private int[] grave_t = new int[]{10, 8, 5, 3, 0, 7, 5, 2, 0, 5, 2, 0, 3, 1, 0, 2, 0, 1, 0};

    /// <summary>
    /// Seconds of Time.deltaTime that must accumulate before graveDraw moves to the next offset.
    /// </summary>
    private float grave_t_time = 0.01f;

    private int fade_frame = 10;

    /// <summary>
    /// Target value for buttle_fade_a. The battle dim ramps up to exactly this value, and both
    /// buttle state 1 and is_buttle_fadeEnd test for equality with it.
    /// </summary>
    private float buttle_fade_a_top = 0.6f;

    /// <summary>
    /// Number of steps over which drawHissatu grows the banner to full height. It is also the
    /// hissatu_c value the effect animation waits for before it starts.
    /// </summary>
    private int hissatu_wait = 5;

    /// <summary>
    /// Indexed by textspeed 0–4. The first table adjusts the 8-frame window open/close time and the
    /// second adjusts the 40-frame wait per text row. At speed 4, for example, the window takes
    /// Etc.getFrameIncrement(6) and each row waits Etc.getFrameIncrement(30).
    /// </summary>
    private int[] textspeed_w_table = new int[]{ 0, 0, 0, -1, -2};

    private int[] textspeed_meswait_table = new int[]{ 20, 10, 0, -5, -10};

    /// <summary>
    /// Shared by all instances and set through setTextSpeed. The default of 2 selects zero
    /// adjustment in both tables.
    /// </summary>
    private static int textspeed = 2;

    /// <summary>
    /// 0 draws a 25×25-cell map in the top-right corner, 1 draws the whole map and sets stop, and 2
    /// hides it. minimap() cycles through them in that order.
    /// </summary>
    private int minimap_mode;

    /// <summary>
    /// Minimap colours. drawMinimap picks the tile colour first, then lets the steps, enemy and
    /// player colours override in that order, so the player always shows on top.
    /// </summary>
    private Color minimap_wall = new Color(0f, 0f, 0f, 0.5882353f);

    private Color minimap_walkok = new Color(0.47058824f, 0.6666667f, 1f);

    private Color minimap_walk = new Color(0.3529412f, 0.54901963f, 0.88235295f);

    private Color minimap_search = new Color(0.39215687f, 0.6666667f, 0.39215687f);

    private Color minimap_steps = new Color(1f, 0.9019608f, 0.47058824f);

    private Color minimap_enemy = new Color(1f, 0.50980395f, 0.11764706f);

    private Color minimap_player = new Color(1f, 0f, 0f);

    private Image[] img_sys;

    private bool owari;

    /// <summary>
    /// Decides what follows the floor's S_END fade. 0 continues to the next floor, 1 goes home and
    /// 2 is game over; only 2 skips story checks and the floor advance.
    /// </summary>
    private int owari_next;

    private int wait;

    private Image img_grave;

    private Image img_ef_search;

    private Image img_in_back;

    private Image img_addback_black;

    /// <summary>
    /// Current darkness level, used by drawDark both for the per-cell shading and for the step
    /// toward dark2.
    /// </summary>
    public int dark;

    /// <summary>
    /// Level that dark moves toward one step at a time. init seeds it with darkMax, and a lit lamp
    /// lowers it.
    /// </summary>
    public int dark2;

    private Image[] img_dark = new Image[5];

    private bool grave_on;

    private int grave_t_index;

    private float grave_t_c;

    private int efSearchDraw_c;

    private float efSerchDraw_time;

    public static bool debug_dark;

    /// <summary>
    /// Enemy the player bumped into through useSkill2, or null. makeActionBarIcon uses it to judge
    /// whether the foe is weak enough for a one-icon bar, and falls back to gd.p.target[0] when it
    /// is null.
    /// </summary>
    private MapChara skill2_base_enemy;

    private bool fade_on;

    private int fade_mode;

    private float fade_a;

    /// <summary>
    /// Battle state. buttle_on marks a running battle, buttle_me is the mapChara index of the
    /// actor, buttle_type is a BAR_T_* value and buttle_s is the state number buttle() switches on.
    /// </summary>
    private bool buttle_on;

    private int buttle_me;

    private int buttle_type;

    private int buttle_s;

    private bool buttle_fade_on;

    private float buttle_fade_a;

    private int buttle_fade_mode;

    /// <summary>
    /// Cells the current action reaches, as {x,y} pairs. null means whole-map: makeTarget then
    /// picks every enemy for the player, and drawTarget highlights every visible floor cell.
    /// </summary>
    private int[][] buttle_targetMap;

    private bool buttle_on_targetMap;

    private bool counterattack;

    /// <summary>
    /// When set, the battle skips the dimming, target preview and action bar, and the damage is
    /// computed with the neutral rate of 100.
    /// </summary>
    private bool battle_skip_on;

    /// <summary>
    /// Frame counter of the special-attack banner. 0 means idle and it is set back to 0 after
    /// passing 30, which is what isHissatuEnd checks.
    /// </summary>
    private int hissatu_c;

    private int hissatu_h;

    private int hissatu_x;

    private int hissatu_xx;

    private EfSpecialAttack.EfSpecialAttack efhissatu;

    private bool debug_special;

    /// <summary>
    /// Average score, 0–100, of the last action bar. It is set once the bar finishes and picks the
    /// damage or guard rate in the calcDamage methods.
    /// </summary>
    private int bar_point;

    private bool bar_on;

    /// <summary>
    /// bar_s is the action bar's phase (0 start, 1 opening, 2 playing, 3 closing, 5 off) and bar_s2
    /// is the step inside that phase.
    /// </summary>
    private int bar_s;

    private int bar_s2;

    private int bar_c;

    private int bar_basebar_h;

    private int bar_subbar_x;

    private int bar_rank_x;

    private int bar_ranka_x;

    private bool bar_sankaku;

    private int bar_type;

    /// <summary>
    /// Kinds of action bar. They select the rank source in makeActionBarIcon, the window image
    /// (guard uses img_bar[11]) and the label image img_bar[8 + type].
    /// </summary>
    private static int BAR_T_ATTACK = 0;

    private static int BAR_T_GARD = 1;

    private static int BAR_T_MAGIC = 2;

    private int bar_rank;

    /// <summary>
    /// One row of 10 ints per icon. [0] is x, [1] is y, [2] is 1 while the icon is active, [3] is
    /// its symbol (0–3 for a direction, 4 for Select) and [4] counts the hit animation, with 0 for
    /// not hit.
    /// </summary>
    private int[][] bar_icon;

    private int bar_icon_speed;

    private int bar_icon_interval;

    private int bar_icon_range;

    private int bar_icon_index;

    private int bar_icon_indexMake;

    private int bar_icon_c;

    private int bar_icon_point;

    private int bar_icon_ef_point;

    private int bar_icon_ef_point_c;

    private int bar_result_x;

    private float bar_startwait;

    /// <summary>
    /// Window open/close frame count and per-row wait. drawMes recalculates both from textspeed
    /// each time a window opens, so these initial values only hold until the first message.
    /// </summary>
    private int mes_win_frame = Etc.getFrameIncrement(8);

    private int mes_mes_wait = Etc.getFrameIncrement(40);

    private bool on_mes;

    private int mes_s;

    /// <summary>
    /// Queue of message lines waiting to be shown. drawMes removes up to two lines at a time.
    /// </summary>
    private Vector mesList = new Vector();

    private int mes_row;

    /// <summary>
    /// mesPP holds the page of up to two lines loaded from mesList. mesP holds what is currently
    /// drawn, with each row copied over when its reveal begins.
    /// </summary>
    private string[] mesPP = new string[]{string.Empty, string.Empty};

    private string[] mesP = new string[]{string.Empty, string.Empty};

    private int mes_wait;

    private int mes_w;

    private int mes_h;

    private int mes_iconY;

    /// <summary>
    /// Stage of the steps interaction, and orb_s below is the stage of the orb interaction. Both
    /// are 0 when idle and 99 to release stop on the next frame.
    /// </summary>
    private int steps_s;

    private MapItem steps_ob;

    private Item steps_key;

    private int orb_s;

    private MapItem orb_ob;

    private Item orb_item;

    private int gui_skillChange_x;

    private float gui_skillChange_wait;

    private int face_damage;

    private int face_happy;

    private int lvup_c;

    /// <summary>
    /// Characters queued by addBom. bom() plays a single animation over all their screen positions
    /// and then empties the queue.
    /// </summary>
    private Vector bom_v = new Vector();

    private int info_c;

    private int info_s;

    private string[] info_mes = new string[]{string.Empty};

    /// <summary>
    /// Highlighted choice of the active prompt. Cancelling sets it to the number of choices, one
    /// past the last valid index.
    /// </summary>
    private int info_select;

    /// <summary>
    /// Answer of the last prompt, or −1 while none is ready. checkInfo returns it once and then
    /// resets it to −1.
    /// </summary>
    private int info_selectEnd = -1;

    /// <summary>
    /// Static counter that addLoopNum and setLoopNum never let drop below 1.
    /// </summary>
    private static int hose_loopnum = 1;

    /// <summary>
    /// Loads the fixed image sets once per instance. Later code reaches the images by array
    /// position, so the order of each name list must not change.
    /// </summary>
    public Dangeon(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd, EvteDor.MySound so, Frame f)
        : base(s, gr, k, cv, gd, so, f)
    {
        this.w = new MyWork();
        this.anime = new AnimeSys(gr, so);
        this.point = new PointSys(gr, "img/dangeon/num7x11x3.gif");
        this.menu = new Menu(this.g, so, gd, this, k);
        this.l = gd.l;
        int num = 0;
        this.setSoftLabel();
        // img_sys order: 0 message window, 1 page icon, 2 item, 3 steps, 4 orb, 5 level-up, 6 and
        // 7 passed to enemies, 8 speech bubble, 9 special banner.
        string[] array = new string[]{ "mes_window", "mes_icon", "item", "steps", "orb", "lv", "e_lv", "e_hpagbar", "hukidashi", "hissatu_base" };
        this.img_sys = new Image[array.Length];
        num = 0;
        while (num < this.img_sys.Length)
        {
            this.img_sys[num] = tDd.load_image("img/dangeon/" + array[num] + ".gif");
            num++;
        }
        // The empty name at index 10 leaves img_gui[10] null. Indices 5–9 are the face images
        // drawGUI chooses between, and 19 is the 9-frame skill icon strip.
        string[] array2 = new string[]{ "in_floor", "num7x11", "in_floor_f", "in_scoreP", "num6x10", "in_face1", "in_face2", "in_face3", "in_face4", "in_face5", string.Empty, "in_hp", "in_bar", "in_sp", "num6x7", "in_acbar", "in_skillbase", "in_skilltag", "in_skillicon", "in_skill_sword", "skilliconsp" };
        this.img_gui = new Image[array2.Length];
        num = 0;
        while (num < this.img_gui.Length)
        {
            if (array2[num].Length != 0)
            {
                this.img_gui[num] = tDd.load_image("img/dangeon/" + array2[num] + ".gif");
            }
            num++;
        }
        string tale = LanguageData.GetTale();
        // Only the three label images at indices 8–10 get the language suffix from
        // LanguageData.GetTale(). drawBar selects them as img_bar[8 + bar_type].
        string[] array3 = new string[]{ "bar_window", "bar_icons", "bar_sankaku", "num14x22", "bar_ten", "num6x10_2", "bar_rank", "bar_rankA", "bar_attack" + tale, "bar_gard" + tale, "bar_magic" + tale, "bar_window2" };
        this.img_bar = new Image[array3.Length];
        num = 0;
        while (num < this.img_bar.Length)
        {
            this.img_bar[num] = tDd.load_image("img/dangeon/" + array3[num] + ".gif");
            num++;
        }
        this.img_grave = tDd.load_image("img/dangeon/grave.gif");
        this.img_ef_search = tDd.load_image("img/dangeon/ef_search.gif");
        this.img_in_back = tDd.load_image("img/dangeon/in_back.gif");
    }

    /// <summary>
    /// Called from outside this class. checkEncount then stops choosing boss music, and the flag
    /// stays set until the next init clears it.
    /// </summary>
    public static void killedBoss()
    {
        Dangeon.boss_killed = true;
    }

    public static bool isKilledBoss()
    {
        return Dangeon.boss_killed;
    }

    public void setSoftLabel()
    {
        tDw.setSoftLabel(this.f, "ﾒﾆｭｰ", "ｽｷﾙ");
    }

    /// <summary>
    /// Clamps the result at 1. Starting from 1, addLoopNum(−3) first yields −2 and then stores 1.
    /// </summary>
    public static void addLoopNum(int x)
    {
        Dangeon.hose_loopnum += x;
        if (Dangeon.hose_loopnum < 1)
        {
            Dangeon.hose_loopnum = 1;
        }
    }

    /// <summary>
    /// Same clamp as addLoopNum, so setLoopNum(0) stores 1.
    /// </summary>
    public static void setLoopNum(int x)
    {
        Dangeon.hose_loopnum = x;
        if (Dangeon.hose_loopnum < 1)
        {
            Dangeon.hose_loopnum = 1;
        }
    }

    /// <summary>
    /// Called once per frame. It handles input for S_MAIN, calls task, then draws the 11×11 tile
    /// grid, the battle dim, the target cells, the characters and every overlay in back-to-front
    /// order, and finally advances fc.
    /// </summary>
    public void exe()
    {
        // While the menu's home sub-screen is open only the menu is drawn. task, the rest of the
        // frame and the fc advance are all skipped.
        if (this.menu.isHomeSubNow())
        {
            this.menu.draw();
            return;
        }
        // Once another scene has been requested nothing more is processed or drawn this frame.
        if (this.sn.nextSene != Sene.DANGEON)
        {
            return;
        }
        if (this.scene == Dangeon.S_MAIN)
        {
            // Menu and skill change are in an if/else, so a frame that opens the menu cannot also
            // change skill.
            if (!this.stop && (this.keys.SOFT1() || this.keys.num1()))
            {
                this.so.se(0);
                tDw.setSoftLabel(this.f, "閉じる", string.Empty);
                this.menu.start();
            }
            else
            {
                if (!this.stop && (this.keys.SOFT2() || this.keys.num3()))
                {
                    this.so.se(9);
                    if (this.gd.p.skill != null)
                    {
                        this.gd.p.changeSkill();
                        // The slide-in animation of the skill icon and name only starts when there
                        // is more than one skill to cycle through.
                        if (this.gd.p.skill.Length > 1)
                        {
                            this.gui_skillChange_x = Etc.getFrameIncrement(5);
                            this.gui_skillChange_wait = 1f;
                        }
                    }
                }
            }
            // Only one direction is handled per frame, checked in the order down, left, up, right.
            // Whenever move returns false, useSkill2 looks at the cell in front of gd.p for an
            // enemy to attack.
            if (!this.noMove && !this.stop)
            {
                if (this.keys.DownPad())
                {
                    if (!this.mapChara[1].move(0))
                    {
                        this.useSkill2();
                    }
                }
                else if (this.keys.LeftPad())
                {
                    if (!this.mapChara[1].move(1))
                    {
                        this.useSkill2();
                    }
                }
                else if (this.keys.UpPad())
                {
                    if (!this.mapChara[1].move(2))
                    {
                        this.useSkill2();
                    }
                }
                else
                {
                    if (this.keys.RightPad() && !this.mapChara[1].move(3))
                    {
                        this.useSkill2();
                    }
                }
            }
            // checkObject runs first and starts the steps or orb interaction when the player
            // stands on one. Only when it returns false does Select use the current skill.
            if (!this.noMove && !this.stop && this.keys.Select() && !this.checkObject())
            {
                this.useSkill();
            }
            // Full-map mode (1) sets stop, which blocks this check. The second check below
            // therefore lets num7 cycle out of mode 1.
            if (!this.stop && this.keys.num7())
            {
                this.so.se(0);
                this.minimap();
            }
            if (this.minimap_mode == 1 && this.keys.num7())
            {
                this.minimap();
            }
        }
        // Logic runs before any drawing, so the frame shows the state after this frame's updates.
        this.task();
        // Grid cell (j,i) is drawn at −56 + 32·j plus the scroll offset. The 352-pixel grid
        // overhangs the 240-pixel screen by 56 on each side, and cell 5 spans 104–136 around the
        // centre. The outer cells are what show while a scroll is in progress.
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                int num = 0;
                int num5 = 0;
                // Cells outside the map keep tip 0 and no item.
                if (j + this.cameraX >= 0 && j + this.cameraX < this.map.Length && i + this.cameraY >= 0 && i + this.cameraY < this.map[0].Length)
                {
                    num = this.mapTips[j + this.cameraX][i + this.cameraY];
                    if (this.itemMap[j + this.cameraX][i + this.cameraY] > 0)
                    {
                        num5 = this.itemMap[j + this.cameraX][i + this.cameraY];
                    }
                }
                // Tile 4 animates through codes 4, 5 and 6. With num2 = 5, fc % 15 of 0–4 shows 4,
                // 5–9 shows 5 and 10–14 shows 6.
                if (num == 4)
                {
                    int num2 = 5;
                    if (this.fc % (3 * num2) >= num2)
                    {
                        if (this.fc % (3 * num2) < num2 * 2)
                        {
                            num++;
                        }
                        else
                        {
                            num += 2;
                        }
                    }
                }
                int num3 = -56 + 32 * j + (int)this.scrollX;
                int num4 = -56 + 32 * i + (int)this.scrollY;
                // Codes below 7 come from row 0 of img_map at x = code·32. Higher codes come from
                // row 1, so code 11 is drawn from (128, 32).
                if (num < 7)
                {
                    tDd.drawImage(this.g, this.img_map, num3, num4, num * 32, 0, 32, 32);
                }
                else
                {
                    tDd.drawImage(this.g, this.img_map, num3, num4, (num - 7) * 32, 32, 32, 32);
                }
                // Search-point tiles also get the sparkle overlay from efSearchDraw.
                if (num == 3)
                {
                    this.efSearchDraw(num3, num4);
                }
                if (num5 > 0 && this.mapItem[num5] != null)
                {
                    this.mapItem[num5].draw(num3, num4);
                }
            }
        }
        if (this.buttle_fade_on)
        {
            if (this.buttle_fade_mode == 0)
            {
                // Mode 0 raises the dim by buttle_fade_a_top / (4 / increment) each frame and then
                // clamps to exactly the top value. With an increment of 1 that is 0.15 per frame
                // over 4 frames. The clamp matters because buttle state 1 waits for equality.
                this.buttle_fade_a += this.buttle_fade_a_top / (4 / Etc.getFrameIncrement());
                if (this.buttle_fade_a >= this.buttle_fade_a_top)
                {
                    this.buttle_fade_a = this.buttle_fade_a_top;
                    this.buttle_fade_mode = 2;
                }
            }
            else
            {
                // Mode 1 lowers the dim to 0 and switches the fade off. Mode 2 holds the current
                // value.
                if (this.buttle_fade_mode == 1)
                {
                    this.buttle_fade_a -= this.buttle_fade_a_top / (4 / Etc.getFrameIncrement());
                    if (this.buttle_fade_a <= 0f)
                    {
                        this.buttle_fade_a = 0f;
                        this.buttle_fade_mode = 2;
                        this.buttle_fade_on = false;
                    }
                }
            }
            PixelDraw.canvasBrightnessAll(this.buttle_fade_a);
        }
        this.drawTarget();
        // The second pass draws characters through mapC. A character is drawn only from the cell
        // that matches its own mapX/mapY, so a stale mapC entry never draws it twice.
        for (int k = 0; k < 11; k++)
        {
            for (int l = 0; l < 11; l++)
            {
                if (l + this.cameraX >= 0 && l + this.cameraX < this.map.Length && k + this.cameraY >= 0 && k + this.cameraY < this.map[0].Length)
                {
                    int num2 = this.mapC[l + this.cameraX][k + this.cameraY];
                    if (num2 > 0 && this.mapChara[num2].mapX == l + this.cameraX && this.mapChara[num2].mapY == k + this.cameraY && this.mapChara[num2] != null)
                    {
                        this.mapChara[num2].draw();
                    }
                }
            }
        }
        // The overlays follow in layer order: grave, darkness, floating numbers, action bar,
        // special banner, animations, level-up, minimap, messages, prompt, GUI, menu and finally
        // the fade, which covers everything.
        this.graveDraw();
        this.drawDark();
        this.point.draw((int)this.scrollX, (int)this.scrollY);
        this.drawBar();
        this.drawHissatu();
        this.anime.draw();
        this.drawLvup();
        this.drawMinimap();
        this.drawMes();
        this.drawInfo();
        this.drawGUI();
        this.menu.draw();
        this.drawFade();
        this.cVD.draw();
        tDd.unlock(this.g);
        tCw.sleepWait(0);
        // The wrap at 1000 keeps the modulo-based animations running without the counter ever
        // growing large.
        this.fc += Etc.getFrameIncrement();
        if (this.fc > 1000)
        {
            this.fc = 0;
        }
    }

    /// <summary>
    /// When dark &gt; 0, each of the 11×11 cells is shaded by Manhattan distance from the centre
    /// divided by 10, plus dark·0.2, capped at 1. With dark 2, a cell two steps away gets 0.2 + 0.4
    /// = 0.6, while the player's cell always stays 0.
    /// </summary>
    private void drawDark()
    {
        if (this.dark > 0)
        {
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 11; j++)
                {
                    int num = Math.Abs(5 - j) + Math.Abs(5 - i);
                    float num2 = num / 10f + this.dark * 0.2f;
                    if (num2 > 1f)
                    {
                        num2 = 1f;
                    }
                    if (j == 5 && i == 5)
                    {
                        num2 = 0f;
                    }
                    int x = -56 + 32 * j;
                    int y = -56 + 32 * i;
                    PixelDraw.canvasBrightness(x, y, 32, 32, num2);
                }
            }
        }
        // dark moves one step toward dark2 on frames where fc is a multiple of 10. When rising it
        // never passes darkMax.
        if (this.fc % 10 == 0)
        {
            if (this.dark < this.darkMax && this.dark < this.dark2)
            {
                this.dark++;
            }
            else
            {
                if (this.dark > this.dark2)
                {
                    this.dark--;
                }
            }
        }
        // A lamp only lowers the target. Above 50 it removes darkness completely; otherwise dark2
        // = 5 − lamp/10, so a lamp of 35 gives 2 and a lamp below 10 gives 5. A lamp of 0 leaves
        // dark2 as it was.
        if (this.gd.lamp > 0)
        {
            if (this.gd.lamp > 50)
            {
                this.dark2 = 0;
            }
            else
            {
                this.dark2 = 5 - this.gd.lamp / 10;
            }
        }
    }

    /// <summary>
    /// Starts the game-over sequence. owari_next 2 makes the later S_END step skip story checks and
    /// the floor advance and then go home, after S_OVER has waited 80 frame increments.
    /// </summary>
    public void over()
    {
        this.stop = true;
        this.owari_next = 2;
        this.scene = Dangeon.S_OVER;
        this.wait = 0;
        this.mes(this.gd.p.name + Localize.GetLocalize("はたおれた..."));
        this.gd.gameover = true;
        RankingSendData.getRankingSendData().op_over++;
        this.graveStart();
    }

    /// <summary>
    /// Restarts the grave drop from its first offset. grave_on is never cleared here, so the grave
    /// stays drawn for the rest of the floor.
    /// </summary>
    public void graveStart()
    {
        this.grave_on = true;
        this.grave_t_index = 0;
        this.grave_t_c = 0f;
    }

    private bool isGraveNow()
    {
        return this.grave_on;
    }

    /// <summary>
    /// Draws the grave at y = 104 − grave_t[index] and moves to the next offset each time
    /// grave_t_time seconds have accumulated. The index stops at the last entry, which is 0.
    /// </summary>
    private void graveDraw()
    {
        if (!this.grave_on)
        {
            return;
        }
        tDd.drawImage(this.g, this.img_grave, 104, 104 - this.grave_t[this.grave_t_index]);
        this.grave_t_c += Time.deltaTime;
        if (this.grave_t_c < this.grave_t_time)
        {
            return;
        }
        this.grave_t_c = 0f;
        this.grave_t_index++;
        if (this.grave_t_index >= this.grave_t.Length)
        {
            this.grave_t_index = this.grave_t.Length - 1;
        }
    }

    /// <summary>
    /// efSerchDraw_time is one shared timer that every visible search tile advances on each call.
    /// Several tiles on screen therefore shorten the cycle; within it the sparkle shows for the
    /// first second of every 1.5 and is hidden for the rest.
    /// </summary>
    private void efSearchDraw(int x, int y)
    {
        this.efSerchDraw_time += Time.deltaTime;
        if (this.efSerchDraw_time > 1.5f)
        {
            this.efSerchDraw_time = 0f;
        }
        if (this.efSerchDraw_time > 1f)
        {
            return;
        }
        // Alternates between the two 32-pixel frames of the sparkle strip every 5 values of fc.
        this.efSearchDraw_c = this.fc % 10 / 5;
        tDd.drawImage(this.g, this.img_ef_search, x, y, 32 * this.efSearchDraw_c, 0, 32, 32);
    }

    /// <summary>
    /// Advances the game logic for the current scene. S_INIT builds a floor, S_MAIN runs the
    /// scroll, character and event checks, S_OVER waits, and S_END fades out and chooses what comes
    /// next.
    /// </summary>
    private void task()
    {
        if (this.scene == Dangeon.S_INIT)
        {
            // scene is set to S_MAIN before init, so a second call cannot run init again. fadeIn
            // then reveals the new floor from full black.
            this.scene = Dangeon.S_MAIN;
            this.init();
            this.fadeIn();
            this.gd.encount = 0;
            this.gd.encountBgm = false;
            // Floor music bands: up to 100 plays track 1, up to 200 track 2, up to 280 track 3 and
            // anything higher track 4.
            if (this.gd.dangeonF <= 100)
            {
                this.bgm_dangeon = 1;
            }
            else
            {
                if (this.gd.dangeonF <= 200)
                {
                    this.bgm_dangeon = 2;
                }
                else
                {
                    if (this.gd.dangeonF <= 280)
                    {
                        this.bgm_dangeon = 3;
                    }
                    else
                    {
                        this.bgm_dangeon = 4;
                    }
                }
            }
            this.so.bgm("dangeon" + this.bgm_dangeon + ".mld");
        }
        else
        {
            if (this.scene == Dangeon.S_MAIN)
            {
                if (this.scroll)
                {
                    this.scrollX += this.getMapScrollAddX();
                    this.scrollY += this.getMapScrollAddY();
                    // For example, with scrollMuki 3 (right) scrollX falls from 0 toward −32 as
                    // the tiles slide left. The camera then moves one cell right and the offset
                    // returns to 0.
                    if (Mathf.Abs(this.scrollX) >= 32f || Mathf.Abs(this.scrollY) >= 32f)
                    {
                        this.cameraX += this.mukiX[this.scrollMuki];
                        this.cameraY += this.mukiY[this.scrollMuki];
                        this.scroll = false;
                        this.scrollX = 0f;
                        this.scrollY = 0f;
                    }
                }
                for (int i = 0; i < this.mapChara.Length; i++)
                {
                    if (this.mapChara[i] != null)
                    {
                        this.mapChara[i].task();
                    }
                }
                // These checks run in a fixed order every frame. Encounter music comes first, then
                // queued explosion animations, first-time and supply messages, a queued item use,
                // the steps and orb prompts and finally the battle step.
                this.checkEncount();
                this.bom();
                this.checkFirstItem();
                this.checkSupplyComp();
                this.useItem();
                this.steps();
                this.orb();
                this.buttle();
                // The boost from item group 5 only counts down while nothing has stopped play.
                if (!this.stop && this.gd.p.m_acSpeedTime > 0)
                {
                    this.gd.p.m_acSpeedTime -= Etc.getFrameIncrement();
                }
            }
            else
            {
                // 80 frame increments after over(), the scene moves to S_END to fade out.
                if (this.scene == Dangeon.S_OVER)
                {
                    this.wait += Etc.getFrameIncrement();
                    if (this.wait >= 80)
                    {
                        this.scene = Dangeon.S_END;
                    }
                }
                else
                {
                    if (this.scene != Dangeon.S_CLEAR)
                    {
                        if (this.scene == Dangeon.S_END)
                        {
                            if (this.scene2 == 0)
                            {
                                this.fadeOut();
                                this.scene2++;
                            }
                            else
                            {
                                if (this.scene2 == 1)
                                {
                                    if (this.fadeEnd())
                                    {
                                        this.scene2++;
                                    }
                                }
                                else
                                {
                                    if (this.scene2 == 2)
                                    {
                                        // Every floor divisible by 100 forces a return home unless
                                        // the game is already over. It also marks clear[F/100 − 1]
                                        // once, so floor 200 marks clear[1] and sets clearInfo[1]
                                        // for display elsewhere.
                                        if (this.owari_next < 2 && this.gd.dangeonF % 100 == 0)
                                        {
                                            this.owari_next = 1;
                                            int num = this.gd.dangeonF / 100;
                                            if (this.gd.clear[num - 1] == 0)
                                            {
                                                this.gd.clear[num - 1] = 1;
                                                this.gd.clearInfo[num - 1] = true;
                                            }
                                        }
                                        this.owari = true;
                                        bool flag = false;
                                        if (this.owari_next < 2)
                                        {
                                            int num;
                                            // On floors divisible by 10 the first visit plays
                                            // story F/10. Floor 30, for example, uses
                                            // storyComp_steps[2] and storyID 3. storyToDangeon is
                                            // set only when the player chose to continue, with
                                            // owari_next 0.
                                            if (this.gd.dangeonF > 1 && this.gd.dangeonF % 10 == 0)
                                            {
                                                num = this.gd.dangeonF / 10;
                                                if (this.gd.storyComp_steps[num - 1] == 0)
                                                {
                                                    this.gd.storyComp_steps[num - 1] = 1;
                                                    this.gd.storyID = num;
                                                    this.sn.nextSene = Sene.STORY;
                                                    if (this.owari_next == 0)
                                                    {
                                                        this.gd.storyToDangeon = true;
                                                    }
                                                    flag = true;
                                                }
                                            }
                                            else
                                            {
                                                // Floors 1–4 each have a one-time story numbered 500
                                                // + F, so floor 3 marks storyComp_tu[2] and plays
                                                // 503.
                                                if (this.gd.dangeonF < 5 && this.gd.storyComp_tu[this.gd.dangeonF - 1] == 0)
                                                {
                                                    this.gd.storyComp_tu[this.gd.dangeonF - 1] = 1;
                                                    this.gd.storyID = 500 + this.gd.dangeonF;
                                                    this.sn.nextSene = Sene.STORY;
                                                    if (this.owari_next == 0)
                                                    {
                                                        this.gd.storyToDangeon = true;
                                                    }
                                                    flag = true;
                                                }
                                            }
                                        }
                                        // The floor only advances when the run continued or went
                                        // home, not after a game over.
                                        if (this.owari_next < 2)
                                        {
                                            this.gd.nextF();
                                        }
                                        // When sn.isChange() returns false, scene returns to
                                        // S_INIT, so the next task call builds the following floor
                                        // inside this same instance.
                                        if (!this.sn.isChange())
                                        {
                                            this.scene = Dangeon.S_INIT;
                                        }
                                        // Without a story, going home or game over sends the
                                        // player to HOME. Continuing (owari_next 0) leaves
                                        // nextSene unchanged so the loop builds the next floor.
                                        if (!flag)
                                        {
                                            if (this.owari_next == 1 || this.owari_next == 2)
                                            {
                                                this.sn.nextSene = Sene.HOME;
                                            }
                                        }
                                        this.scene2 = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The scroll step has the opposite sign to the walking direction. Speed is the player's
    /// walkSpeed times Etc.getFrameIncrementF(), so walking and scrolling stay in step.
    /// </summary>
    private float getMapScrollAddX()
    {
        return -this.mukiX[this.scrollMuki] * (this.mapChara[1].walkSpeed * Etc.getFrameIncrementF());
    }

    private float getMapScrollAddY()
    {
        return -this.mukiY[this.scrollMuki] * (this.mapChara[1].walkSpeed * Etc.getFrameIncrementF());
    }

    /// <summary>
    /// Builds a whole floor for gd.dangeonF. It chooses the parameters, generates the map, marks
    /// search and tile-4 cells, creates the player and enemies in mapChara, items in mapItem and
    /// either an orb or steps, and finally picks the drawing variants in mapTips.
    /// </summary>
    public void init()
    {
        // Floor parameters: num2/num3 map width and height, num4 a make2 argument, num5 the map
        // image number, num6 the item count, num7 the search-point percentage and num8 the base
        // count of search items. num9 is the tile-4 percentage, min the enemy count, and
        // num10/num11 go to makeSteps/makeOrb. vector, vector2 and vector3 hold (id, value) pairs
        // for enemies, items and search items, and num12–num14 are their totals.
        int num = 0;
        int num2 = 15;
        int num3 = 15;
        int num4 = 40;
        int num5 = 1;
        int num6 = 5;
        int num7 = 0;
        int num8 = 4;
        int num9 = 0;
        int min = 2;
        int num10 = 0;
        int num11 = 0;
        Vector vector = new Vector();
        int num12 = 0;
        Vector vector2 = new Vector();
        int num13 = 0;
        Vector vector3 = new Vector();
        int num14 = 0;
        // Floors divisible by 10 are 15×15 and floors divisible by 100 are 20×20. Both get a
        // larger num4 and a search percentage of 1, and from floor 30 upward 70% of their floor
        // cells become tile 4.
        if (this.gd.dangeonF % 10 == 0)
        {
            num2 = 15;
            num3 = 15;
            num4 = 80;
            num7 = 1;
            if (this.gd.dangeonF % 100 == 0)
            {
                num2 = 20;
                num3 = 20;
            }
            if (this.gd.dangeonF >= 30)
            {
                num9 = 70;
            }
        }
        else
        {
            // Other floors grow with depth. Floor 37 is 15 + int(7.4) = 22 cells square; 101–200
            // start at 35, 201–220 restart at 15 and grow one per floor, 221–230 start at 35, and
            // above 230 the size is 45 plus one cell per 14 floors.
            if (this.gd.dangeonF <= 100)
            {
                num = tCw.random2(5);
                num2 = 15 + (int)((float)0.2 * (float)this.gd.dangeonF);
                num3 = 15 + (int)((float)0.2 * (float)this.gd.dangeonF);
            }
            else
            {
                if (this.gd.dangeonF <= 200)
                {
                    num = tCw.random2(5);
                    num2 = 35 + (int)((float)0.1 * (float)(this.gd.dangeonF - 100)) + num;
                    num3 = 35 + (int)((float)0.1 * (float)(this.gd.dangeonF - 100)) + num;
                }
                else
                {
                    if (this.gd.dangeonF <= 220)
                    {
                        num = tCw.random2(5);
                        num2 = 15 + (int)((float)1 * (float)(this.gd.dangeonF - 200)) + num;
                        num3 = 15 + (int)((float)1 * (float)(this.gd.dangeonF - 200)) + num;
                    }
                    else
                    {
                        if (this.gd.dangeonF <= 230)
                        {
                            num = tCw.random2(5);
                            num2 = 35 + (int)((float)0.1 * (float)(this.gd.dangeonF - 220)) + num;
                            num3 = 35 + (int)((float)0.1 * (float)(this.gd.dangeonF - 220)) + num;
                        }
                        else
                        {
                            num = tCw.random2(10);
                            num2 = 45 + (int)((float)1 / (float)14 * (float)(this.gd.dangeonF - 230)) + num;
                            num3 = 45 + (int)((float)1 / (float)14 * (float)(this.gd.dangeonF - 230)) + num;
                        }
                    }
                }
            }
        }
        // Floors 1–5 are set by hand. Floor 1 has no enemies (min 0) and two fixed items, and
        // floors 4 and 5 fill the search list with fixed ids.
        if (this.gd.dangeonF == 1)
        {
            min = 0;
            num6 = 2;
            num13 += addV(vector2, 1, 1);
            num13 += addV(vector2, 121, 1);
        }
        else
        {
            if (this.gd.dangeonF == 2)
            {
                min = 2;
                num12 += addV(vector, 1, 2);
            }
            else
            {
                if (this.gd.dangeonF == 3)
                {
                    min = 4;
                    num12 += addV(vector, 1, 3);
                    num12 += addV(vector, 2, 1);
                    num6 = 1;
                    num13 += addV(vector2, 31, 1);
                }
                else
                {
                    if (this.gd.dangeonF == 4)
                    {
                        min = 2;
                        num12 += addV(vector, 1, 2);
                        num6 = 1;
                        num13 += addV(vector2, 61, 1);
                        num7 = 2;
                        // Each of the two search items is 250 or 250 + random(2), replaced by 254
                        // when kakuritu(40) passes.
                        num = 250 + tCw.random(2);
                        if (tCw.kakuritu(40))
                        {
                            num = 254;
                        }
                        num14 += addV(vector3, num, 1);
                        num = 250 + tCw.random(2);
                        if (tCw.kakuritu(40))
                        {
                            num = 254;
                        }
                        num14 += addV(vector3, num, 1);
                    }
                    else
                    {
                        if (this.gd.dangeonF == 5)
                        {
                            min = 3;
                            num12 += addV(vector, 1, 1);
                            num12 += addV(vector, 2, 2);
                            num6 = 1;
                            num13 += addV(vector2, 121, 1);
                            num7 = 2;
                            num = 250 + tCw.random(2);
                            if (tCw.kakuritu(40))
                            {
                                num = 254;
                            }
                            num14 += addV(vector3, num, 1);
                            num = 250 + tCw.random(2);
                            if (tCw.kakuritu(40))
                            {
                                num = 254;
                            }
                            num14 += addV(vector3, num, 1);
                            num14 += addV(vector3, 260, 1);
                            num10 = 1;
                        }
                        else
                        {
                            // Floors 6–100 read data/dangeonData.csv. Lines are grouped into
                            // blocks of ten floors separated by lines starting with "//end", and
                            // each block holds a parameter row followed by enemy, item and
                            // search-item sections that each end at a line starting with "//".
                            if (this.gd.dangeonF <= 100)
                            {
                                string str = this.ttl.load_txt("data/dangeonData.csv");
                                string[] array = tCw.split(str, "\n");
                                num = 0;
                                // Finds the block for the floor. Floor 25 stops at the second
                                // "//end" (num15 reaches 3) and floor 30 stops there too through
                                // the %10 rule, so floors 21–30 share one block. Adding 4 then
                                // skips the "//end" line and the three lines that follow it.
                                if (this.gd.dangeonF > 10)
                                {
                                    int num15 = 1;
                                    num = 0;
                                    while (num < array.Length)
                                    {
                                        if (array[num].IndexOf("//end") == 0)
                                        {
                                            num15++;
                                            if (this.gd.dangeonF % 10 == 0 && num15 == this.gd.dangeonF / 10)
                                            {
                                                break;
                                            }
                                            if (num15 == this.gd.dangeonF / 10 + 1)
                                            {
                                                break;
                                            }
                                        }
                                        num++;
                                    }
                                    num += 4;
                                }
                                else
                                {
                                    num += 3;
                                }
                                int[] array2 = null;
                                // Position of the floor inside its block, 1–10. Floor 30 gives 10,
                                // not 0.
                                int num16 = this.gd.dangeonF % 10;
                                if (num16 == 0)
                                {
                                    num16 = 10;
                                }
                                // Floor 37 gives min = 1 + 4 + 6 + random2(4) and num6 = 2 + 4 +
                                // random2(4). Both are only starting points that makeEnemyA later
                                // replaces.
                                min = 1 + (this.gd.dangeonF / 10 + 1) + this.gd.dangeonF / 10 * 2 + tCw.random2(this.gd.dangeonF / 10 + 1);
                                num6 = 2 + (this.gd.dangeonF / 10 + 1) + tCw.random2(this.gd.dangeonF / 10 + 1);
                                array2 = this.split(array[num]);
                                num5 = array2[0];
                                num7 = array2[1];
                                // The parameter row holds the map image, the search percentage and
                                // three (low, high) ranges interpolated by block position. For
                                // example, tile-4 values 10 and 30 at position 5 give 10 + 2·5 =
                                // 20.
                                num9 = array2[2] + (int)((array2[3] - array2[2]) / 10f * num16);
                                if (array2[4] == 0 && array2[5] == 0)
                                {
                                    this.darkMax = 0;
                                }
                                else
                                {
                                    // The darkness, steps and orb ranges add 1 to the span before
                                    // scaling. With darkness 0 and 2 at position 5 this gives
                                    // int(0.3·5) = 1. A range written as 0,0 means none.
                                    this.darkMax = array2[4] + (int)((1 + array2[5] - array2[4]) / 10f * num16);
                                }
                                if (array2[6] == 0 && array2[7] == 0)
                                {
                                    num10 = 0;
                                }
                                else
                                {
                                    num10 = array2[6] + (int)((1 + array2[7] - array2[6]) / 10f * num16);
                                }
                                if (array2[8] == 0 && array2[9] == 0)
                                {
                                    num11 = 0;
                                }
                                else
                                {
                                    num11 = array2[8] + (int)((1 + array2[9] - array2[8]) / 10f * num16);
                                }
                                // Floors ending in 2, 5, 8 or 0 never get a locked steps level or
                                // an orb.
                                int num17 = this.gd.dangeonF % 10;
                                if (num17 == 2 || num17 == 5 || num17 == 8 || num17 == 0)
                                {
                                    num10 = 0;
                                    num11 = 0;
                                }
                                num += 2;
                                // On boss floors the row lists the boss id, the tile-4 percentage
                                // and up to five (id, count) pairs of escorts. min becomes the sum
                                // of the counts plus 1, so mapChara fits exactly, and the normal
                                // enemy section is then skipped up to its "//" line.
                                if (this.gd.dangeonF % 10 == 0)
                                {
                                    array2 = this.split(array[num]);
                                    this.boss = array2[0];
                                    num9 = array2[1];
                                    num7 = 2;
                                    num6 = 3;
                                    min = array2[3] + array2[5] + array2[7] + array2[9] + array2[11] + 1;
                                    num12 += this.addV(vector, array2[0], 1);
                                    if (array2[2] > 0)
                                    {
                                        num12 += this.addV(vector, array2[2], array2[3]);
                                    }
                                    if (array2[4] > 0)
                                    {
                                        num12 += this.addV(vector, array2[4], array2[5]);
                                    }
                                    if (array2[6] > 0)
                                    {
                                        num12 += this.addV(vector, array2[6], array2[7]);
                                    }
                                    if (array2[8] > 0)
                                    {
                                        num12 += this.addV(vector, array2[8], array2[9]);
                                    }
                                    if (array2[10] > 0)
                                    {
                                        num12 += this.addV(vector, array2[10], array2[11]);
                                    }
                                    num += 2;
                                    while (array[num].IndexOf("//") != 0)
                                    {
                                        num++;
                                    }
                                    num++;
                                }
                                else
                                {
                                    // Enemy rows are (id, weight at start, start position, weight
                                    // at end). A row with 20, 1, 40 at position 6 gives 20 +
                                    // 20/10·6 = 32. This value is the chance that makeEnemyA later
                                    // tests, not a count.
                                    num += 2;
                                    while (array[num].IndexOf("//") != 0)
                                    {
                                        array2 = this.split(array[num]);
                                        if (array2[2] <= this.gd.dangeonF)
                                        {
                                            this.addV(vector, array2[0], array2[1] + (array2[3] - array2[1]) / (10 - array2[2] + 1) * (num16 - array2[2] + 1));
                                        }
                                        num++;
                                    }
                                    // makeEnemyA turns the weighted list into (id, count) pairs
                                    // totalling between min − random(2) and min + random(3) + 1.
                                    // min is then set to that total so mapChara has room for every
                                    // enemy.
                                    num12 = this.makeEnemyA(vector, min - tCw.random(2), min + tCw.random(3) + 1);
                                    min = num12;
                                    num++;
                                }
                                while (array[num].IndexOf("//") != 0)
                                {
                                    array2 = this.split(array[num]);
                                    if (array2[2] <= this.gd.dangeonF)
                                    {
                                        this.addV(vector2, array2[0], array2[1] + (array2[3] - array2[1]) / (10 - array2[2] + 1) * (num16 - array2[2] + 1));
                                    }
                                    num++;
                                }
                                // Items use the same row format and draw. num6 becomes the real
                                // item total, which sizes mapItem.
                                num13 = this.makeEnemyA(vector2, num6 - tCw.random(2), num6 + tCw.random(3) + 1);
                                num6 = num13;
                                num++;
                                while (array[num].IndexOf("//") != 0)
                                {
                                    array2 = this.split(array[num]);
                                    if (array2[2] <= this.gd.dangeonF)
                                    {
                                        this.addV(vector3, array2[0], array2[1] + (array2[3] - array2[1]) / (10 - array2[2] + 1) * (num16 - array2[2] + 1));
                                    }
                                    num++;
                                }
                                // The search-item total becomes num14, the size of the Item array
                                // shared by all search points.
                                num14 = this.makeEnemyA(vector3, num8 - tCw.random(2), num8 + tCw.random(2) + 1);
                                num++;
                            }
                            else
                            {
                                if (this.gd.dangeonF <= 200)
                                {
                                    // Floors 101–200 pick the map image from the depth, so floor
                                    // 145 uses 4 + 2 + 1 = 7.
                                    num5 = 4 + (this.gd.dangeonF - 100) / 20 + 1;
                                    if (this.gd.dangeonF % 10 == 0)
                                    {
                                        num7 = 2;
                                        min = 5;
                                        // Boss floors find the enemy whose column 5 equals the
                                        // floor number, add it once as the boss and add 4 random
                                        // enemies, which matches min = 5.
                                        num = 0;
                                        while (num < this.l.enemy.Length)
                                        {
                                            if (tCw.parse(this.l.enemy[num][5]) == this.gd.dangeonF)
                                            {
                                                this.boss = tCw.parse(this.l.enemy[num][0]);
                                                this.addV(vector, tCw.parse(this.l.enemy[num][0]), 1);
                                                break;
                                            }
                                            else
                                            {
                                                num++;
                                            }
                                        }
                                        this.setEnemyRandom(vector, 4f);
                                    }
                                    else
                                    {
                                        // The search percentage is usually 3. It has a
                                        // kakuritu(10) chance of becoming 3 + random(7); if that
                                        // fails there is another kakuritu(10) chance of dropping
                                        // to 1.
                                        num7 = 3;
                                        if (tCw.kakuritu(10))
                                        {
                                            num7 += tCw.random(7);
                                        }
                                        else
                                        {
                                            if (tCw.kakuritu(10))
                                            {
                                                num7 = 1;
                                            }
                                        }
                                        // Darkness grows with depth, so floor 160 allows up to
                                        // int(0.05·60) = 3.
                                        this.darkMax = (int)((float)0.05 * (float)(this.gd.dangeonF - 100));
                                        num = this.gd.dangeonF - 100;
                                        // n is the floor within the hundred. Locked steps appear
                                        // for n 21–39 ending in 3, 7 or 9 (n 23 gives level 1) and
                                        // orbs for n 41–69 ending in 2, 5 or 8 (n 65 gives
                                        // int(6/58·25) + 1 = 3). Both appear from n 71 on for n
                                        // ending in 3, 5 or 9.
                                        if (num >= 21 && num <= 39)
                                        {
                                            if (num % 10 == 3 || num % 10 == 7 || num % 10 == 9)
                                            {
                                                num10 = (int)((float)0.2 / 1.9f * (float)(num - 20)) + 1;
                                            }
                                        }
                                        if (num >= 41 && num <= 69)
                                        {
                                            if (num % 10 == 2 || num % 10 == 5 || num % 10 == 8)
                                            {
                                                num11 = (int)((float)6 / (float)58 * (float)(num - 40)) + 1;
                                            }
                                        }
                                        if (num >= 71)
                                        {
                                            if (num % 10 == 3 || num % 10 == 5 || num % 10 == 9)
                                            {
                                                num10 = (int)((float)2 / (float)30 * (float)(num - 70)) + 1;
                                                num11 = (int)(0.1f * (num - 70)) + 1;
                                            }
                                        }
                                        // Caps of 2 for the steps level and 3 for the orb value on
                                        // floors 101–200.
                                        if (num10 > 2)
                                        {
                                            num10 = 2;
                                        }
                                        if (num11 > 3)
                                        {
                                            num11 = 3;
                                        }
                                        // For n 45, min is 15 + 5·2 = 25 plus random2(10).
                                        min = 15 + (num / 10 + 1) * 2 + tCw.random2(10);
                                        // Below n 60, 70% of the enemies share one element chosen
                                        // from the tens digit and the rest are random. From n 60
                                        // to 89 two random elements get 35% each, and from n 90
                                        // all are random. Casting each share to int keeps the
                                        // total at or below min, so mapChara never overflows and
                                        // any spare slots stay null.
                                        if (num < 60)
                                        {
                                            int id = num / 10 + 1;
                                            this.setEnemyElement(vector, min * 0.7f, id);
                                            this.setEnemyRandom(vector, min * 0.3f);
                                        }
                                        else
                                        {
                                            if (num < 90)
                                            {
                                                this.setEnemyElement(vector, min * 0.7f * 0.5f, tCw.random(6));
                                                this.setEnemyElement(vector, min * 0.7f * 0.5f, tCw.random(6));
                                                this.setEnemyRandom(vector, min * 0.3f);
                                            }
                                            else
                                            {
                                                this.setEnemyRandom(vector, min);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.gd.dangeonF <= 300)
                                    {
                                        // Floors 201–300 use a random map image until floor 270.
                                        // From there the image follows the depth: 270 and 280 use
                                        // 9 + the tens step, and non-boss floors add 1, so floor
                                        // 275 uses 10.
                                        num5 = tCw.random(9) + 1;
                                        if (this.gd.dangeonF >= 270)
                                        {
                                            if (this.gd.dangeonF % 10 == 0)
                                            {
                                                num5 = 9 + (this.gd.dangeonF - 270) / 10;
                                            }
                                            else
                                            {
                                                num5 = 9 + (this.gd.dangeonF - 270) / 10 + 1;
                                            }
                                        }
                                        if (this.gd.dangeonF % 10 == 0)
                                        {
                                            num7 = 2;
                                            min = 5;
                                            num = 0;
                                            while (num < this.l.enemy.Length)
                                            {
                                                if (tCw.parse(this.l.enemy[num][5]) == this.gd.dangeonF)
                                                {
                                                    this.boss = tCw.parse(this.l.enemy[num][0]);
                                                    this.addV(vector, tCw.parse(this.l.enemy[num][0]), 1);
                                                    break;
                                                }
                                                else
                                                {
                                                    num++;
                                                }
                                            }
                                            this.setEnemyRandom(vector, 4f);
                                        }
                                        else
                                        {
                                            num7 = 3;
                                            if (tCw.kakuritu(10))
                                            {
                                                num7 += tCw.random(7);
                                            }
                                            else
                                            {
                                                if (tCw.kakuritu(10))
                                                {
                                                    num7 = 1;
                                                }
                                            }
                                            // Darkness uses the same 0.05-per-floor slope measured
                                            // from floor 100, so floor 250 allows 7. Floors below
                                            // 221 get none.
                                            this.darkMax = (int)((float)0.05 * (float)(this.gd.dangeonF - 100));
                                            if (this.gd.dangeonF < 221)
                                            {
                                                this.darkMax = 0;
                                            }
                                            num = this.gd.dangeonF - 200;
                                            if (num >= 21 && num <= 39)
                                            {
                                                if (num % 10 == 3 || num % 10 == 7 || num % 10 == 9)
                                                {
                                                    num10 = (int)((float)0.2 / 1.9f * (float)(num - 20)) + 1;
                                                }
                                            }
                                            if (num >= 41 && num <= 69)
                                            {
                                                if (num % 10 == 2 || num % 10 == 5 || num % 10 == 8)
                                                {
                                                    num11 = (int)((float)4 / (float)29 * (float)(num - 40)) + 1;
                                                }
                                            }
                                            if (num >= 71)
                                            {
                                                if (num % 10 == 3 || num % 10 == 5 || num % 10 == 9)
                                                {
                                                    num10 = (int)(0.1f * (num - 70)) + 1;
                                                    num11 = (int)((float)4 / (float)30 * (float)(num - 70)) + 1;
                                                }
                                            }
                                            if (num10 > 3)
                                            {
                                                num10 = 3;
                                            }
                                            if (num11 > 4)
                                            {
                                                num11 = 4;
                                            }
                                            // Steps levels above 2 are only allowed from n 40
                                            // upward. Overall the caps are 3 for steps and 4 for
                                            // orbs here.
                                            if (num <= 39 && num10 > 2)
                                            {
                                                num10 = 2;
                                            }
                                            min = 15 + (num / 10 + 1) * 2 + tCw.random2(10);
                                            // The first twenty floors after 200 get far fewer
                                            // enemies, so n 15 gives 1 + 4 + random(5).
                                            if (num < 21)
                                            {
                                                min = 1 + (num / 10 + 1) * 2 + tCw.random(5);
                                            }
                                            this.setEnemyRandom(vector, min);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every floor above 100, boss floors included, replaces the item count with 7 + the
            // tens digit of the floor + random(5), and rebuilds the item and search lists with
            // setItemRandom. Floor 145 gives 11 + random(5).
            if (this.gd.dangeonF > 100)
            {
                num6 = 7 + this.gd.dangeonF % 100 / 10 + tCw.random(5);
                num13 = this.setItemRandom(vector2, num6);
                num14 = this.setSerchRandom(vector3);
            }
        }
        // Darkness starts at 0 and drawDark raises it toward darkMax, so every floor begins fully
        // lit.
        this.dark = 0;
        this.dark2 = this.darkMax;
        // The debug switch forces a fixed darkness of 2 and sets gd.lamp to 100.
        if (Dangeon.debug_dark)
        {
            this.dark2 = 2;
            this.darkMax = 2;
            this.gd.lamp = 100;
        }
        // The map image is loaded fresh for each floor from the number chosen above.
        this.img_map = tDd.load_image("img/dangeon/map" + num5 + ".gif");

        //マップ作成
        map = ta.make2(num2, num3, 40, num4, 90);


        // All per-cell grids are reallocated to the new size, so nothing from the previous floor's
        // character or item positions carries over.
        mapTips = Etc.newInt(num2, num3);
        this.mapW = num2;
        this.mapH = num3;
        this.mapC = Etc.newInt(num2, num3);
        this.mapWalk = Etc.newBool(num2, num3);
        this.itemMap = Etc.newInt(num2, num3);
        int num18 = 0;
        // Every cell with value 1 from make2 becomes floor 2 and is counted in num18. A wall cell
        // directly above one of those (at y−1) becomes 1. Rows are visited in increasing y, so the
        // check still sees the original 1 in the row below.
        for (num = 0; num < this.map[0].Length; num++)
        {
            for (int i = 0; i < this.map.Length; i++)
            {
                if (this.map[i][num] == 1)
                {
                    this.map[i][num] = 2;
                    num18++;
                }
                if (num + 1 < this.map[0].Length && this.map[i][num] == 0 && this.map[i][num + 1] == 1)
                {
                    this.map[i][num] = 1;
                }
            }
        }

        
        Vector vector4 = new Vector();
        num = 0;
        while (num < this.l.item.Length)
        {
            if (Integer.parseInt(this.l.item[num][5]) == this.gd.dangeonF)
            {
                vector4.addElement(new Item(this.gd, tCw.parse(this.l.item[num][0]), 1));
            }
            num++;
        }
        int num19 = 10;
        int num20 = 15;
        if (this.gd.dangeonF >= 101)
        {
            num19 = 20;
            num20 = 20;
        }
        num = 0;
        int num21 = 0;
        while (num < num19)
        {
            int num22 = tCw.random(this.l.item.Length);
            int num23 = tCw.parse(this.l.item[num22][5]);
            if (num23 > 0 && tCw.abs(this.gd.dangeonF - num23) <= num20)
            {
                vector4.addElement(new Item(this.gd, tCw.parse(this.l.item[num22][0]), 1));
                num++;
            }
            num21++;
            if (num21 > 100)
            {
                break;
            }
        }
        num = 0;
        num21 = 0;
        while (num < 3)
        {
            int num22 = tCw.random(this.l.item.Length);
            int num24 = tCw.parse(this.l.item[num22][5]);
            if (num24 > 0 && num24 - this.gd.dangeonF >= 21)
            {
                vector4.addElement(new Item(this.gd, tCw.parse(this.l.item[num22][0]), 1));
                num++;
            }
            num21++;
            if (num21 > 100)
            {
                break;
            }
        }
        if (vector4.size() < 10)
        {
            num = 0;
            num21 = 0;
            while (num < 10)
            {
                int num22 = tCw.random(this.l.item.Length);
                int num25 = tCw.parse(this.l.item[num22][5]);
                if (num25 > 0)
                {
                    vector4.addElement(new Item(this.gd, tCw.parse(this.l.item[num22][0]), 1));
                    num++;
                }
                num21++;
                if (num21 > 100)
                {
                    break;
                }
            }
        }
        Item[] array3 = new Item[vector4.size()];
        num = 0;
        while (num < array3.Length)
        {
            array3[num] = (Item)vector4.elementAt(num);
            num++;
        }
        // Expands the (id, count) search list into num14 Items. Every SerchPoint receives this
        // same array.
        Item[] array4 = new Item[num14];
        int num30 = 0;
        num = 0;
        while (num < vector3.size())
        {
            int[] array5 = (int[])vector3.elementAt(num);
            for (int i = 0; i < array5[1]; i++)
            {
                array4[num30] = new Item(this.gd, array5[0], 1);
                num30++;
            }
            num++;
        }
        // The count comes from the floor cells found before any are converted. For example, 150
        // floor cells at 3% give 4 points. Positions are drawn away from the outer border, and
        // only plain floor cells are accepted, so each point lands on its own cell.
        this.serchPoint = new SerchPoint[num18 * num7 / 100];
        int num26 = 0;
        while (num26 < num18 * num7 / 100)
        {
            int num22 = tCw.random(num2 - 2) + 1;
            int num27 = tCw.random(num3 - 2) + 1;
            if (this.map[num22][num27] == 2)
            {
                this.map[num22][num27] = 3;
                this.serchPoint[num26] = new SerchPoint(this.gd, array4, num22, num27);
                num26++;
            }
        }
        num26 = 0;
        // Tile 4 is placed the same way on remaining plain floor, so num9 = 70 turns about 70% of
        // the original floor count into tile 4.
        while (num26 < num18 * num9 / 100)
        {
            int num22 = tCw.random(num2 - 2) + 1;
            int num28 = tCw.random(num3 - 2) + 1;
            if (this.map[num22][num28] == 2)
            {
                this.map[num22][num28] = 4;
                num26++;
            }
        }
        // Slot 0 stays null so a mapC value of 0 can mean empty. Slot 1 is the player and enemies
        // fill from slot 2, hence min + 2.
        this.mapChara = new MapChara[min + 2];
        this.mapChara[0] = null;
        // The player object is kept in gd.p across floors. The first floor creates it, while later
        // floors rebind its graphics and owner and place it at a new random free cell.
        if (this.gd.p == null)
        {
            MapChara mapChara = new MapChara(this.g, this.gd, this);
            mapChara.makeP();
            mapChara.setIndex(1);
            mapChara.setPos(this.makeMapPosC());
            mapChara.setImgHukidashi(this.img_sys[8]);
            this.mapChara[1] = mapChara;
            this.gd.p = mapChara;
            this.setCamera();
        }
        else
        {
            this.gd.p.setG(this.g);
            this.gd.p.setD(this);
            MapChara mapChara = this.gd.p;
            mapChara.mapX = 0;
            mapChara.mapY = 0;
            mapChara.setPos(this.makeMapPosC());
            mapChara.setImgHukidashi(this.img_sys[8]);
            this.mapChara[1] = mapChara;
            this.setCamera();
            
        }
        // Each (id, count) pair becomes count enemies. They share the cached image for that id and
        // get consecutive slot indices from 2.
        num = 2;
        num26 = 0;
        while (num26 < vector.size())
        {
            int[] array5 = (int[])vector.elementAt(num26);
            for (int i = 0; i < array5[1]; i++)
            {
                MapChara mapChara = new MapChara(this.g, this.gd, this);
                mapChara.makeE(array5[0], this.getEImg(array5[0]), this.img_sys[6], this.img_sys[7], this.img_gui[14]);
                mapChara.setImgHukidashi(this.img_sys[8]);
                mapChara.setIndex(num);
                mapChara.setPos(this.makeMapPosC());
                this.mapChara[num] = mapChara;
                num++;
            }
            num26++;
        }
        // Items take slots 1..num6. The two extra slots leave room for an orb and for steps;
        // makeSteps uses the first free slot.
        this.mapItem = new MapItem[num6 + 3];
        num = 1;
        num26 = 0;
        while (num26 < vector2.size())
        {
            int[] array5 = (int[])vector2.elementAt(num26);
            for (int i = 0; i < array5[1]; i++)
            {
                MapItem mapItem = new MapItem(this.g, this.gd, this);
                mapItem.makeItem(array5[0], this.img_sys[2]);
                mapItem.setIndex(num);
                mapItem.setPos(this.makeMapPos(1));
                this.mapItem[num] = mapItem;
                num++;
            }
            num26++;
        }
        // Boss floors get neither orb nor steps here. Otherwise a positive orb value creates an
        // orb in slot Length−2, and the steps only appear once it is used; without an orb, steps
        // are placed at once with level num10.
        if (this.boss == 0)
        {
            if (num11 > 0)
            {
                MapItem mapItem = new MapItem(this.g, this.gd, this);
                mapItem.makeOrb(this.img_sys[4], num11, num10);
                mapItem.setIndex(this.mapItem.Length - 2);
                mapItem.setPos(this.makeMapPos(1));
                this.mapItem[this.mapItem.Length - 2] = mapItem;
            }
            else
            {
                this.makeSteps(num10);
            }
        }
        // Clears the steps marker and the boss flag left over from the previous floor.
        this.stepsPos[0] = 0;
        this.stepsPos[1] = 0;
        Dangeon.boss_killed = false;
        // mapTips copies map, then swaps in random drawing variants. Plain floor may become 11, 12
        // or 13 (each tried only after the previous one fails), a wall above floor may become 9 or
        // 10, and other walls 7 or 8. Search and tile-4 cells keep their codes.
        int num29 = 0;
        for (num = 0; num < this.map[0].Length; num++)
        {
            for (int i = 0; i < this.map.Length; i++)
            {
                this.mapTips[i][num] = this.map[i][num];
                num29 = this.mapTips[i][num];
                if (this.mapTips[i][num] == 2)
                {
                    if (tCw.kakuritu(20))
                    {
                        num29 = 11;
                    }
                    else
                    {
                        if (tCw.kakuritu(15))
                        {
                            num29 = 12;
                        }
                        else
                        {
                            if (tCw.kakuritu(10))
                            {
                                num29 = 13;
                            }
                        }
                    }
                }
                else
                {
                    if (this.mapTips[i][num] == 1)
                    {
                        if (tCw.kakuritu(20))
                        {
                            num29 = 9;
                        }
                        else
                        {
                            if (tCw.kakuritu(20))
                            {
                                num29 = 10;
                            }
                        }
                    }
                    else
                    {
                        if (this.mapTips[i][num] == 0)
                        {
                            if (tCw.kakuritu(20))
                            {
                                num29 = 7;
                            }
                            else
                            {
                                if (tCw.kakuritu(20))
                                {
                                    num29 = 8;
                                }
                            }
                        }
                    }
                }
                this.mapTips[i][num] = num29;
            }
        }
    }

    /// <summary>
    /// Splits a CSV row on commas and converts every field with tCw.parse.
    /// </summary>
    private int[] split(string st)
    {
        string[] array = tCw.split(st, ",");
        return tCw.parse(array);
    }

    /// <summary>
    /// Returns the count passed in so callers can add it to their running totals.
    /// </summary>
    private int addV(Vector v, int id, int num)
    {
        int[] obj = new int[]{id, num};
        v.addElement(obj);
        return num;
    }

    /// <summary>
    /// Draws a target total of min + random(max − min). Each pick chooses a random entry of v and
    /// keeps it when kakuritu passes with that entry's weight, and repeated ids are merged into one
    /// (id, count) pair. v is then replaced by those pairs and the total is returned, which is 0
    /// for an empty v.
    /// </summary>
    private int makeEnemyA(Vector v, int min, int max)
    {
        Vector vector = new Vector();
        int num = min + tCw.random(max - min);
        int num2 = 0;
        while (v.size() > 0 && num2 < num)
        {
            int index = tCw.random(v.size());
            int[] array = (int[])v.elementAt(index);
            if (tCw.kakuritu(array[1]))
            {
                bool flag = false;
                for (int i = 0; i < vector.size(); i++)
                {
                    int[] array2 = (int[])vector.elementAt(i);
                    if (array2[0] == array[0])
                    {
                        array2[1]++;
                        num2++;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    int[] obj = new int[]{array[0], 1};
                    vector.addElement(obj);
                    num2++;
                }
            }
        }
        // v is emptied and refilled in place, so the caller's vector now holds counts instead of
        // weights.
        v.removeAllElements();
        for (int i = 0; i < vector.size(); i++)
        {
            v.addElement(vector.elementAt(i));
        }
        return num2;
    }

    /// <summary>
    /// Appends (id, count) pairs totalling int(n) for enemies of one element. Candidates are
    /// enemies whose column 5 is not a multiple of 10, is at most the current floor and whose
    /// column 21 equals id.
    /// </summary>
    private void setEnemyElement(Vector v, float n, int id)
    {
        int num = (int)n;
        // The weight is taken from this table by the enemy's column 6 rank, so rank 0 weighs 40
        // and rank 5 weighs 10.
        int[] array = new int[]{40, 35, 30, 25, 15, 10};
        Vector vector = new Vector();
        for (int i = 0; i < this.l.enemy.Length; i++)
        {
            if (tCw.parse(this.l.enemy[i][5]) % 10 != 0 && tCw.parse(this.l.enemy[i][5]) <= this.gd.dangeonF && tCw.parse(this.l.enemy[i][21]) == id)
            {
                int[] obj = new int[]{tCw.parse(this.l.enemy[i][0]), array[tCw.parse(this.l.enemy[i][6])], 0};
                vector.addElement(obj);
            }
        }
        int num2 = 0;
        // Each pass walks the candidates in order and gives one enemy to the first that passes
        // kakuritu, so earlier candidates are favoured.
        while (num2 < num)
        {
            for (int i = 0; i < vector.size(); i++)
            {
                int[] array2 = (int[])vector.elementAt(i);
                if (tCw.kakuritu(array2[1]))
                {
                    array2[2]++;
                    num2++;
                    break;
                }
            }
        }
        for (int i = 0; i < vector.size(); i++)
        {
            int[] array2 = (int[])vector.elementAt(i);
            if (array2[2] > 0)
            {
                int[] obj = new int[]{array2[0], array2[2]};
                v.addElement(obj);
            }
        }
    }

    /// <summary>
    /// Same allocation as setEnemyElement, but over 10 candidates drawn at random from every
    /// non-boss-floor enemy up to the current floor. The same enemy may be drawn more than once.
    /// </summary>
    private void setEnemyRandom(Vector v, float n)
    {
        int num = (int)n;
        int[] array = new int[]{40, 35, 30, 25, 15, 10};
        Vector vector = new Vector();
        int num2 = 10;
        while (num2 > 0)
        {
            int index = tCw.random(this.l.enemy.Length);
            if (tCw.parse(this.l.enemy[index][5]) % 10 != 0 && tCw.parse(this.l.enemy[index][5]) <= this.gd.dangeonF)
            {
                int[] obj = new int[]{tCw.parse(this.l.enemy[index][0]), array[tCw.parse(this.l.enemy[index][6])], 0};
                vector.addElement(obj);
                num2--;
            }
        }
        // num2 reaches 0 after the candidate loop, so the same variable then counts the allocated
        // enemies up to num.
        while (num2 < num)
        {
            for (int i = 0; i < vector.size(); i++)
            {
                int[] array2 = (int[])vector.elementAt(i);
                if (tCw.kakuritu(array2[1]))
                {
                    array2[2]++;
                    num2++;
                    break;
                }
            }
        }
        for (int i = 0; i < vector.size(); i++)
        {
            int[] array2 = (int[])vector.elementAt(i);
            if (array2[2] > 0)
            {
                int[] obj = new int[]{array2[0], array2[2]};
                v.addElement(obj);
            }
        }
    }

    /// <summary>
    /// Builds num items as (id, count) pairs. Mode 0 takes items whose column 10 is not 4 and mode
    /// 1 takes only those with 4. The candidate pool holds 15 entries, each with a chance weight,
    /// and the return value is the requested num.
    /// </summary>
    private int setItemRandom(Vector v, int num, int mode)
    {
        Vector vector = new Vector();
        int num2 = 15;
        // Search lists have a 35% chance of first adding, each with kakuritu(50), every column-10
        // type-4 item whose column 11 is 200. Such an item must lie within 10 floors, clamped to
        // 101–300; it gets weight 100 and uses up one of the 15 pool places.
        if (mode == 1)
        {
            if (tCw.kakuritu(35))
            {
                for (int i = 0; i < this.l.item.Length; i++)
                {
                    if (tCw.parse(this.l.item[i][10]) == 4 && tCw.parse(this.l.item[i][11]) == 200 && tCw.kakuritu(50))
                    {
                        int num3 = this.gd.dangeonF + 10;
                        int num4 = this.gd.dangeonF - 10;
                        if (num3 > 300)
                        {
                            num3 = 300;
                        }
                        if (num4 < 101)
                        {
                            num4 = 101;
                        }
                        int num5 = tCw.parse(this.l.item[i][5]);
                        if (num5 >= num4 && num5 <= num3)
                        {
                            int[] obj = new int[]{tCw.parse(this.l.item[i][0]), 100, 0};
                            vector.addElement(obj);
                            num2--;
                        }
                    }
                }
            }
        }
        while (num2 > 0)
        {
            int index = tCw.random(this.l.item.Length);
            int num6 = this.gd.dangeonF;
            // The depth used for eligibility is remapped on two bands. Floor 210 checks items up
            // to 5·10 = 50, and floor 225 checks up to 10·5 + 100 = 150.
            if (num6 >= 201 && num6 <= 220)
            {
                num6 = 5 * (num6 - 200);
            }
            else
            {
                if (num6 >= 221 && num6 <= 230)
                {
                    num6 = 10 * (num6 - 220) + 100;
                }
            }
            if (tCw.parse(this.l.item[index][5]) > 0 && tCw.parse(this.l.item[index][5]) <= num6)
            {
                if (mode == 0 && tCw.parse(this.l.item[index][10]) != 4 || mode == 1 && tCw.parse(this.l.item[index][10]) == 4)
                {
                    bool flag = false;
                    int num7 = 35;
                    // The weight defaults to 35. Items with both column 6 and column 11 set use
                    // column 11. Items with column 6 of 0 use column 11 + 5 per floor past their
                    // own, and are dropped above 45: a base of 20 three floors past gives 35,
                    // while six floors past gives 50 and is rejected.
                    if (tCw.parse(this.l.item[index][6]) > 0 && tCw.parse(this.l.item[index][11]) > 0)
                    {
                        num7 = tCw.parse(this.l.item[index][11]);
                    }
                    else
                    {
                        if (tCw.parse(this.l.item[index][6]) == 0 && tCw.parse(this.l.item[index][11]) > 0)
                        {
                            num7 = tCw.parse(this.l.item[index][11]) + 5 * (this.gd.dangeonF - tCw.parse(this.l.item[index][5]));
                            if (num7 > 45)
                            {
                                flag = true;
                            }
                        }
                    }
                    if (!flag)
                    {
                        int[] obj = new int[]{tCw.parse(this.l.item[index][0]), num7, 0};
                        vector.addElement(obj);
                        num2--;
                    }
                }
            }
        }
        // Each allocation picks a random pool entry and increments its count when its weight
        // passes.
        while (num2 < num)
        {
            int index2 = tCw.random(vector.size());
            int[] array = (int[])vector.elementAt(index2);
            if (tCw.kakuritu(array[1]))
            {
                array[2]++;
                num2++;
            }
        }
        for (int i = 0; i < vector.size(); i++)
        {
            int[] array = (int[])vector.elementAt(i);
            if (array[2] > 0)
            {
                int[] obj = new int[]{array[0], array[2]};
                v.addElement(obj);
            }
        }
        return num;
    }

    private int setItemRandom(Vector v, int num)
    {
        return this.setItemRandom(v, num, 0);
    }

    /// <summary>
    /// Search points always draw 10 items from the type-4 pool.
    /// </summary>
    private int setSerchRandom(Vector v)
    {
        return this.setItemRandom(v, 10, 1);
    }

    /// <summary>
    /// Puts the player in grid cell (5,5), the centre of the 11×11 view.
    /// </summary>
    private void setCamera()
    {
        this.cameraX = this.gd.p.mapX - 5;
        this.cameraY = this.gd.p.mapY - 5;
    }

    /// <summary>
    /// Fills the first empty mapItem slot from index 1 with steps of level lv on a random plain
    /// floor cell. If no slot is empty, nothing is created.
    /// </summary>
    public void makeSteps(int lv)
    {
        for (int i = 1; i < this.mapItem.Length; i++)
        {
            if (this.mapItem[i] == null)
            {
                MapItem mapItem = new MapItem(this.g, this.gd, this);
                mapItem.makeSteps(this.img_sys[3], lv);
                mapItem.setIndex(i);
                mapItem.setPos(this.makeMapPos(1));
                this.mapItem[i] = mapItem;
                break;
            }
        }
    }

    /// <summary>
    /// Switches music only when the encounter state changes. encountBgm remembers which track is
    /// playing, so bgm is called once per change rather than every frame.
    /// </summary>
    private void checkEncount()
    {
        if (this.gd.encount > 0 && !this.gd.encountBgm)
        {
            this.gd.encountBgm = true;
            // Boss music plays on floors divisible by 10 until the boss is reported killed: floor
            // 300 has its own track, every hundredth floor another and the rest share one.
            if (this.gd.dangeonF % 10 == 0 && !Dangeon.isKilledBoss())
            {
                if (this.gd.dangeonF == 300)
                {
                    this.so.bgm("lastboss.mp3");
                }
                else
                {
                    if (this.gd.dangeonF % 100 == 0)
                    {
                        this.so.bgm("boss100.mp3");
                    }
                    else
                    {
                        this.so.bgm("buttle_boss1.mld");
                    }
                }
            }
            else
            {
                this.so.bgm("buttle1.mld");
            }
        }
        else
        {
            if (this.gd.encount <= 0 && this.gd.encountBgm)
            {
                this.gd.encountBgm = false;
                this.so.bgm("dangeon" + this.bgm_dangeon + ".mld");
            }
        }
    }

    /// <summary>
    /// Enemy column 24 chooses the image file, and the image is loaded on first use and cached in
    /// eImg.
    /// </summary>
    private Image getEImg(int id)
    {
        int enemy = this.l.getEnemy(id, 24);
        Image image = (Image)this.eImg[string.Empty + enemy];
        if (image == null)
        {
            this.eImg[string.Empty + enemy] = tDd.load_image("img/dangeon/c" + enemy + ".gif");
            return (Image)this.eImg[string.Empty + enemy];
        }
        return image;
    }

    /// <summary>
    /// Retries random cells until one has no item and a fitting tile. Mode 1 needs plain floor (2)
    /// and mode 0 accepts any walkable code, 2 or more. It only returns once such a cell is found.
    /// </summary>
    public int[] makeMapPos(int mode)
    {
        while (true)
        {
            int num = tCw.random(this.map.Length);
            int num2 = tCw.random(this.map[0].Length);
            if ((mode == 1 && this.map[num][num2] == 2 || mode == 0 && this.map[num][num2] >= 2) && this.itemMap[num][num2] == 0)
            {
                int[] array = new int[]{num, num2};
                return array;
            }
        }
    }

    public int[] makeMapPos()
    {
        return this.makeMapPos(0);
    }

    /// <summary>
    /// Like makeMapPos(0), but the cell must also have no character in mapC, so characters never
    /// start on top of each other.
    /// </summary>
    public int[] makeMapPosC()
    {
        while (true)
        {
            int num = tCw.random(this.map.Length);
            int num2 = tCw.random(this.map[0].Length);
            if (this.map[num][num2] >= 2 && this.mapC[num][num2] == 0)
            {
                int[] array = new int[]{num, num2};
                return array;
            }
        }
    }

    public bool isMapSize(int[] x)
    {
        return x[0] >= 0 && x[0] < this.mapW && x[1] >= 0 && x[1] < this.mapH;
    }

    public bool isMapSize(int x, int y)
    {
        int[] x2 = new int[]{x, y};
        return this.isMapSize(x2);
    }

    /// <summary>
    /// True only inside the map and on a walkable code of 2 or more.
    /// </summary>
    public bool isTuro(int[] x)
    {
        return this.isMapSize(x) && this.map[x[0]][x[1]] >= 2;
    }

    /// <summary>
    /// Cycles 0 → 1 → 2 → 0. Each call clears stop, and only full-map mode 1 sets it again.
    /// </summary>
    public void minimap()
    {
        this.stop = false;
        this.minimap_mode++;
        if (this.minimap_mode > 2)
        {
            this.minimap_mode = 0;
        }
        if (this.minimap_mode == 1)
        {
            this.stop = true;
        }
    }

    /// <summary>
    /// Draws the minimap as filled squares, one per cell. Nothing is drawn in mode 2.
    /// </summary>
    private void drawMinimap()
    {
        if (this.minimap_mode >= 2)
        {
            return;
        }
        int num;
        int num2;
        int num3;
        int num4;
        int num5;
        // The full map uses 4-pixel cells centred horizontally, so a 40-wide map starts at x (240
        // − 160)/2 = 40. The corner map uses 2-pixel cells at x 240 − 50 − 3 = 187.
        if (this.minimap_mode == 1)
        {
            num = this.mapW;
            num2 = this.mapH;
            num3 = 4;
            num4 = (240 - num3 * num) / 2;
            num5 = 22;
        }
        else
        {
            num = 25;
            num2 = 25;
            num3 = 2;
            num4 = 240 - num3 * 25 - 3;
            num5 = 3;
        }
        for (int i = 0; i < num2; i++)
        {
            for (int j = 0; j < num; j++)
            {
                int num7 = 0;
                bool flag = false;
                bool flag2 = false;
                if (this.minimap_mode == 0)
                {
                    // Corner cell (j,i) shows map cell cameraX + 5 − 12 + j, so its centre cell is
                    // the player's cell. Cells outside the map keep code 0 and draw as wall.
                    if (this.cameraX + 5 - num / 2 + j >= 0 && this.cameraX + 5 - num / 2 + j < this.map.Length && this.cameraY + 5 - num2 / 2 + i >= 0 && this.cameraY + 5 - num2 / 2 + i < this.map[0].Length)
                    {
                        num7 = this.map[this.cameraX + 5 - num / 2 + j][this.cameraY + 5 - num2 / 2 + i];
                        flag = this.mapWalk[this.cameraX + 5 - num / 2 + j][this.cameraY + 5 - num2 / 2 + i];
                        int num8 = this.mapC[this.cameraX + 5 - num / 2 + j][this.cameraY + 5 - num2 / 2 + i];
                        // An enemy is marked only where the character at the cell's mapC index
                        // really stands on that cell.
                        if (num8 > 1 && this.mapChara[num8].mapX == this.cameraX + 5 - num / 2 + j && this.mapChara[num8].mapY == this.cameraY + 5 - num2 / 2 + i)
                        {
                            flag2 = true;
                        }
                    }
                }
                else
                {
                    if (this.minimap_mode == 1)
                    {
                        num7 = this.map[j][i];
                        flag = this.mapWalk[j][i];
                        int num9 = this.mapC[j][i];
                        if (num9 > 1 && this.mapChara[num9].mapX == j && this.mapChara[num9].mapY == i)
                        {
                            flag2 = true;
                        }
                    }
                }
                // Codes below 2 draw as wall. Codes 2 and 4 or more draw in the walk colour,
                // lighter where mapWalk is set, and code 3 draws in the search colour.
                if (num7 < 2)
                {
                    g.setColor(this.minimap_wall);
                }
                else
                {
                    if (num7 == 2 || num7 >= 4)
                    {
                        if (flag)
                        {
                            g.setColor(this.minimap_walkok);
                        }
                        else
                        {
                            g.setColor(this.minimap_walk);
                        }
                    }
                    else
                    {
                        if (num7 == 3)
                        {
                            g.setColor(this.minimap_search);
                        }
                    }
                }
                // Each later test overwrites the colour, so the priority is steps, then enemy,
                // then player.
                if (this.minimap_mode == 0)
                {
                    if (this.stepsPos[0] > 0 && this.stepsPos[0] == this.cameraX + 5 - num / 2 + j && this.stepsPos[1] == this.cameraY + 5 - num2 / 2 + i)
                    {
                        g.setColor(this.minimap_steps);
                    }
                }
                else
                {
                    if (this.minimap_mode == 1 && this.stepsPos[0] > 0 && this.stepsPos[0] == j && this.stepsPos[1] == i)
                    {
                        g.setColor(this.minimap_steps);
                    }
                }
                if (flag2)
                {
                    g.setColor(this.minimap_enemy);
                }
                if (this.minimap_mode == 0)
                {
                    if (this.mapChara[1].mapX == this.cameraX + 5 - num / 2 + j && this.mapChara[1].mapY == this.cameraY + 5 - num2 / 2 + i)
                    {
                        g.setColor(this.minimap_player);
                    }
                }
                else
                {
                    if (this.minimap_mode == 1 && this.mapChara[1].mapX == j && this.mapChara[1].mapY == i)
                    {
                        g.setColor(this.minimap_player);
                    }
                }
                tDd.fillRect(g, num4 + j * num3, num5 + i * num3, num3, num3);
            }
        }
    }

    /// <summary>
    /// Action for the Select key. Attack (id 1) and attack magic open a battle through buttleStart,
    /// id 2 steals or searches, and magic whose column 9 is 1 or more runs helpMagic on the player.
    /// </summary>
    private void useSkill()
    {
        // Clearing the skip mode also clears skill2_base_enemy, so the action bar judges weakness
        // against gd.p.target[0] instead.
        this.buttleSkipModeReset();
        if (this.gd.p.skill == null)
        {
            return;
        }
        if (this.gd.p.skillID == 1)
        {
            this.buttleStart(1, Dangeon.BAR_T_ATTACK);
        }
        else
        {
            if (this.gd.p.skillID == 2)
            {
                this.steel();
            }
            else
            {
                if (this.gd.p.skillID >= 10)
                {
                    int skill = this.l.getSkill(this.gd.p.skillID, 9);
                    if (skill == 0)
                    {
                        this.buttleStart(1, Dangeon.BAR_T_MAGIC);
                    }
                    else
                    {
                        if (skill >= 1)
                        {
                            this.helpMagic();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Action when the player bumps into something. It only proceeds when an enemy is in the facing
    /// cell, and it decides whether that fight may skip the bar. Support magic is never triggered
    /// from here.
    /// </summary>
    private void useSkill2()
    {
        this.buttleSkipModeReset();
        if (this.gd.p.skill == null)
        {
            return;
        }
        // The bumped enemy is stored for makeActionBarIcon even when no skill ends up running.
        MapChara mapChara = this.touchChara(this.gd.p);
        this.skill2_base_enemy = mapChara;
        if (mapChara == null)
        {
            return;
        }
        if (this.gd.p.skillID == 1)
        {
            this.buttleSkipMode(mapChara, false);
            this.buttleStart(1, Dangeon.BAR_T_ATTACK);
        }
        else
        {
            if (this.gd.p.skillID == 2)
            {
                this.steel();
            }
            else
            {
                if (this.gd.p.skillID >= 10)
                {
                    int skill = this.l.getSkill(this.gd.p.skillID, 9);
                    if (skill == 0)
                    {
                        this.buttleSkipMode(mapChara, true);
                        this.buttleStart(1, Dangeon.BAR_T_MAGIC);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Casts a support skill on the player. The skill needs enough SP and a usable AG, and both are
    /// spent before the effect. Skill column 9 of 1 heals by column 8, and 2 applies columns 10–13
    /// as boosts.
    /// </summary>
    private void helpMagic()
    {
        MapChara mapChara = this.mapChara[1];
        if (!this.isUseSkillSp(mapChara))
        {
            return;
        }
        if (!mapChara.isUseAG())
        {
            return;
        }
        this.mes(mapChara.name + Localize.GetLocalize("は") + this.l.getSkillS(mapChara.skillID, 1) + Localize.GetLocalize("を唱えた！"));
        mapChara.useAG();
        mapChara.useSp();
        int skill = this.l.getSkill(mapChara.skillID, 9);
        this.anime.anime(this.l.getSkill(mapChara.skillID, 6), this.getAnimePos(mapChara));
        // The heal amount is also shown as a floating recover number at the player's position.
        if (skill == 1)
        {
            int skill2 = this.l.getSkill(mapChara.skillID, 8);
            mapChara.recover(skill2);
            this.pointMake(skill2, mapChara, PointSys.RECOVER);
            return;
        }
        if (skill == 2)
        {
            for (int i = 0; i < 4; i++)
            {
                int skill2 = this.l.getSkill(mapChara.skillID, 10 + i);
                if (skill2 > 0)
                {
                    if (i == 0)
                    {
                        // The multiplier is printed with integer division, so a value of 200
                        // prints 2 and 150 prints 1. mapChara.helpMagic runs once for each
                        // positive column.
                        this.mes(Localize.GetLocalize("力が") + skill2 / 100 + Localize.GetLocalize("倍になった！"));
                        mapChara.helpMagic(mapChara.skillID);
                    }
                    else
                    {
                        if (i == 1)
                        {
                            this.mes(Localize.GetLocalize("守が") + skill2 / 100 + Localize.GetLocalize("倍になった！"));
                            mapChara.helpMagic(mapChara.skillID);
                        }
                        else
                        {
                            if (i == 2)
                            {
                                this.mes(Localize.GetLocalize("魔が") + skill2 / 100 + Localize.GetLocalize("倍になった！"));
                                mapChara.helpMagic(mapChara.skillID);
                            }
                            else
                            {
                                if (i == 3)
                                {
                                    this.mes("アクションゲージの速度が上がった！");
                                    mapChara.helpMagic(mapChara.skillID);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Steals from the enemy in the facing cell. If there is none, it searches when the player
    /// stands on a search point; if neither applies, nothing happens and nothing is spent.
    /// </summary>
    private void steel()
    {
        MapChara mapChara = this.mapChara[1];
        if (!this.isUseSkillSp(mapChara))
        {
            return;
        }
        if (!mapChara.isUseAG())
        {
            return;
        }
        // The facing cell is found from mukiX/mukiY and the player's muki, the same way touchChara
        // does.
        int num = this.mapC[mapChara.mapX + this.mukiX[mapChara.muki]][mapChara.mapY + this.mukiY[mapChara.muki]];
        if (num > 0)
        {
            int e_id = this.mapChara[num].e_id;
            int enemy = this.l.getEnemy(e_id, 14);
            this.mes(mapChara.name + Localize.GetLocalize("は盗む！"));
            // Enemy column 14 is the item to steal. An enemy with 0 there, or one already robbed
            // (e_steel 1), has nothing.
            if (this.mapChara[num].e_steel == 1 || enemy == 0)
            {
                this.mes(Localize.GetLocalize("しかし" + this.mapChara[num].name + "は"));
                this.mes("何も持ってない！");
            }
            else
            {
                // The chance is enemy column 16 plus the equipped glove's column 23. The stolen
                // item's level comes from gd.getItemLvF for the current floor.
                if (tCw.kakuritu(this.l.getEnemy(e_id, 16) + this.l.getItem(mapChara.equipGrove, 23)))
                {
                    Item item = new Item(this.gd, enemy, this.gd.getItemLvF(this.gd.dangeonF, 5));
                    this.mes(this.l.getItemS(item, 1) + "Lv" + item.lv + Localize.GetLocalize("を盗んだ！"));
                    // e_steel is set only when the item fits in the bag, so a full bag leaves the
                    // enemy able to be robbed again.
                    if (this.gd.addItem(item))
                    {
                        this.mapChara[num].e_steel = 1;
                        this.faceHappy();
                    }
                    else
                    {
                        this.mes("しかし鞄がいっぱいだ！");
                    }
                }
                else
                {
                    this.mes("しかし失敗した！");
                }
            }
            // The animation, AG and SP are spent whether the steal worked or not.
            this.anime.anime(22, this.getAnimePos(this.mapChara[num]));
            mapChara.useAG();
            mapChara.useSp();
        }
        else
        {
            if (this.map[mapChara.mapX][mapChara.mapY] == 3)
            {
                this.mes(mapChara.name + Localize.GetLocalize("は探索した！"));
                mapChara.actionMagic();
                Item[] array = null;
                // The first remaining search point whose serch returns items is consumed. Its
                // entry becomes null so it never pays out twice.
                for (int i = 0; i < this.serchPoint.Length; i++)
                {
                    if (this.serchPoint[i] != null)
                    {
                        array = this.serchPoint[i].serch(mapChara);
                        if (array != null)
                        {
                            this.serchPoint[i] = null;
                            break;
                        }
                    }
                }
                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        this.mes(this.l.getItemS(array[i], 1) + "Lv" + array[i].lv + Localize.GetLocalize("を入手！"));
                        if (this.gd.addItem(array[i]))
                        {
                            this.faceHappy();
                            this.so.se(6);
                        }
                        else
                        {
                            this.mes("しかし鞄がいっぱいだ！");
                        }
                    }
                }
                else
                {
                    this.mes("何も見つけられなかった！");
                }
                // The tile reverts to plain floor in both grids whether or not anything was found,
                // and the search costs AG and SP.
                this.map[mapChara.mapX][mapChara.mapY] = 2;
                this.mapTips[mapChara.mapX][mapChara.mapY] = 2;
                mapChara.useAG();
                mapChara.useSp();
            }
        }
    }

    /// <summary>
    /// Returns the character in the facing cell only when it is of the opposite side (player
    /// against enemy). A character that is mid-scroll counts as absent.
    /// </summary>
    public MapChara touchChara(MapChara mc)
    {
        int num = mc.mapX + this.mukiX[mc.muki];
        int num2 = mc.mapY + this.mukiY[mc.muki];
        int num3 = this.mapC[num][num2];
        if (num3 <= 0 || this.mapChara[num3].on_scroll)
        {
            num3 = 0;
        }
        if (num3 > 0)
        {
            if (mc.type == MapChara.T_PLAYER && this.mapChara[num3].type == MapChara.T_ENEMY)
            {
                return this.mapChara[num3];
            }
            if (mc.type == MapChara.T_ENEMY && this.mapChara[num3].type == MapChara.T_PLAYER)
            {
                return this.mapChara[num3];
            }
        }
        return null;
    }

    /// <summary>
    /// Same test as the overload above, for an explicit direction, returning only a bool.
    /// </summary>
    public bool touchChara(MapChara mc, int muki)
    {
        int num = mc.mapX + this.mukiX[muki];
        int num2 = mc.mapY + this.mukiY[muki];
        int num3 = this.mapC[num][num2];
        if (num3 <= 0 || this.mapChara[num3].on_scroll)
        {
            num3 = 0;
        }
        if (num3 > 0)
        {
            if (mc.type == MapChara.T_PLAYER && this.mapChara[num3].type == MapChara.T_ENEMY)
            {
                return true;
            }
            if (mc.type == MapChara.T_ENEMY && this.mapChara[num3].type == MapChara.T_PLAYER)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each item that gd.checkFirstItem reports as new gives three messages and adds the item's
    /// column 7 to the score.
    /// </summary>
    public void checkFirstItem()
    {
        Item[] array = this.gd.checkFirstItem();
        if (array == null)
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            int item = this.l.getItem(array[i], 7);
            this.mes(Localize.GetLocalize("初めて") + this.l.getItemS(array[i], 1) + Localize.GetLocalize("を入手！"));
            this.mes("図鑑に記述した！");
            this.mes(Localize.GetLocalize("スコア+") + item);
            this.gd.addScore(item);
        }
    }

    /// <summary>
    /// Announces each item that gd.checkSupplyComp reports.
    /// </summary>
    public void checkSupplyComp()
    {
        Item[] array = this.gd.checkSupplyComp();
        if (array == null)
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            int item = this.l.getItem(array[i], 7);
            this.mes(this.l.getItemS(array[i], 1) + Localize.GetLocalize("が調達完了！"));
        }
    }

    /// <summary>
    /// Scans mapItem from index 1 for steps or an orb under the player and starts the first one
    /// found. Returning true stops exe from also using the skill.
    /// </summary>
    private bool checkObject()
    {
        for (int i = 1; i < this.mapItem.Length; i++)
        {
            if (this.mapItem[i] != null)
            {
                if (this.mapItem[i].type == MapItem.T_STEPS)
                {
                    if (this.mapItem[i].mapX == this.gd.p.mapX && this.mapItem[i].mapY == this.gd.p.mapY)
                    {
                        this.stepsStart(this.mapItem[i]);
                        return true;
                    }
                }
                else
                {
                    if (this.mapItem[i].type == MapItem.T_ORB && this.mapItem[i].mapX == this.gd.p.mapX && this.mapItem[i].mapY == this.gd.p.mapY)
                    {
                        this.orbStart(this.mapItem[i]);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts from full black and lightens. fadeOut starts from clear and darkens.
    /// </summary>
    private void fadeIn()
    {
        this.fade_on = true;
        this.fade_mode = 0;
        this.fade_a = 1f;
    }

    private void fadeOut()
    {
        this.fade_on = true;
        this.fade_mode = 1;
        this.fade_a = 0f;
    }

    /// <summary>
    /// task only calls this after a fade-out, where it becomes true once the screen is fully black.
    /// </summary>
    private bool fadeEnd()
    {
        if (this.fade_mode == 0)
        {
            return this.fade_on;
        }
        if (this.fade_mode == 1 && this.fade_a >= 1f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// After a fade-out the screen stays fully black and fade_on stays true. The next init's fadeIn
    /// is what lifts it.
    /// </summary>
    private void drawFade()
    {
        if (!this.fade_on)
        {
            return;
        }
        if (this.fade_mode == 0)
        {
            // Each frame changes the alpha by 1 / Etc.getFrameIncrement(fade_frame), so a fade
            // takes about fade_frame frames.
            this.fade_a -= 1f / Etc.getFrameIncrement(this.fade_frame);
            if (this.fade_a <= 0f)
            {
                this.fade_on = false;
            }
        }
        else
        {
            if (this.fade_mode == 1 && this.fade_a < 1f)
            {
                this.fade_a += 1f / Etc.getFrameIncrement(this.fade_frame);
            }
        }
        if (this.fade_a < 1f)
        {
            tDd.setColor(this.g, 0, 0, 0, this.fade_a);
        }
        else
        {
            tDd.setColor(this.g, 0, 0, 0);
        }
        tDd.fillRect(this.g, 0, 0, 240, 240);
    }

    /// <summary>
    /// Battle state machine, advanced once per frame from task. 0–1 dim the screen and 5 builds the
    /// target cells. 10 lets the player confirm or cancel, 15–16 run the action bar, 17–18 show the
    /// special banner, 20–26 play the action and hit animations, 30 applies damage and 35–40 undim
    /// and release stop.
    /// </summary>
    public void buttle()
    {
        if (this.buttle_on)
        {
            if (this.buttle_s == 0)
            {
                // A skipped battle jumps straight to target building with no dimming.
                if (this.battle_skip_on)
                {
                    this.buttle_s = 5;
                    return;
                }
                this.buttle_fade_on = true;
                this.buttle_fade_mode = 0;
                this.counterattack = false;
                this.buttle_s++;
            }
            else
            {
                if (this.buttle_s == 1)
                {
                    // Relies on exact equality, which holds because exe clamps buttle_fade_a to
                    // the top value.
                    if (this.buttle_fade_a == this.buttle_fade_a_top)
                    {
                        this.buttle_s = 5;
                    }
                }
                else
                {
                    if (this.buttle_s == 5)
                    {
                        // Enemies go straight to targeting: state 15 if the player is in range,
                        // otherwise 35 to end. The player goes to 10 with the target cells shown.
                        this.buttle_targetMap = this.makeActionMap(this.mapChara[this.buttle_me]);
                        if (this.buttle_me == 1)
                        {
                            this.buttle_on_targetMap = true;
                            this.buttle_s = 10;
                        }
                        else
                        {
                            if (this.makeTarget(this.mapChara[this.buttle_me]))
                            {
                                this.buttle_s = 15;
                            }
                            else
                            {
                                this.buttle_s = 35;
                            }
                        }
                        if (this.battle_skip_on)
                        {
                            this.buttle_on_targetMap = false;
                            return;
                        }
                    }
                    else
                    {
                        if (this.buttle_s == 10)
                        {
                            // Select confirms. AG and the skill's SP are spent only when
                            // makeTarget finds someone and useAG succeeds, otherwise the battle
                            // ends free. A skipped battle confirms automatically.
                            if (this.keys.Select() || this.battle_skip_on)
                            {
                                this.buttle_s = 35;
                                this.buttle_on_targetMap = false;
                                if (this.makeTarget(this.mapChara[this.buttle_me]) && this.mapChara[this.buttle_me].useAG())
                                {
                                    this.mapChara[this.buttle_me].useSp(this.getSkillSp(this.mapChara[this.buttle_me]));
                                    this.buttle_s = 15;
                                }
                            }
                            else
                            {
                                if (this.keys.num1())
                                {
                                    this.buttle_s = 35;
                                    this.buttle_on_targetMap = false;
                                }
                                else
                                {
                                    // Pressing the direction the player already faces keeps the
                                    // preview. Any other direction cancels, as does num1.
                                    bool flag = false;
                                    if (this.keys.Up())
                                    {
                                        flag = true;
                                        if (this.gd.p.muki == 2)
                                        {
                                            flag = false;
                                        }
                                    }
                                    else
                                    {
                                        if (this.keys.Down())
                                        {
                                            flag = true;
                                            if (this.gd.p.muki == 0)
                                            {
                                                flag = false;
                                            }
                                        }
                                        else
                                        {
                                            if (this.keys.Left())
                                            {
                                                flag = true;
                                                if (this.gd.p.muki == 1)
                                                {
                                                    flag = false;
                                                }
                                            }
                                            else
                                            {
                                                if (this.keys.Right())
                                                {
                                                    flag = true;
                                                    if (this.gd.p.muki == 3)
                                                    {
                                                        flag = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (flag)
                                    {
                                        this.buttle_on_targetMap = false;
                                        this.buttle_s = 35;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (this.buttle_s == 15)
                            {
                                if (this.battle_skip_on)
                                {
                                    this.buttle_s = 20;
                                    return;
                                }
                                // The bar runs in drawBar. This state then waits until drawBar
                                // clears bar_on.
                                this.bar_on = true;
                                this.buttle_s++;
                            }
                            else
                            {
                                if (this.buttle_s == 16)
                                {
                                    if (!this.bar_on)
                                    {
                                        this.buttle_s = 20;
                                        // A perfect attack or magic bar (100) leads to the
                                        // special-attack banner.
                                        if (this.bar_point == 100 && this.buttle_type != Dangeon.BAR_T_GARD)
                                        {
                                            this.buttle_s = 17;
                                        }
                                        else
                                        {
                                            // A perfect guard turns into a counter. The attacking
                                            // enemy becomes the player's only target and
                                            // buttleStart makes the player the actor. bar_point is
                                            // still 100, so the counter's damage uses the 500
                                            // rate.
                                            if (this.bar_point >= 100 && this.buttle_type == Dangeon.BAR_T_GARD)
                                            {
                                                this.setTargets(this.mapChara[1], this.mapChara[this.buttle_me]);
                                                this.counterattack = true;
                                                this.buttleStart(1, Dangeon.BAR_T_ATTACK);
                                                this.buttle_s = 17;
                                            }
                                        }
                                        if (this.debug_special && this.buttle_type != Dangeon.BAR_T_GARD)
                                        {
                                            this.buttle_s = 17;
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.buttle_s == 17)
                                    {
                                        this.hissatu();
                                        this.buttle_s++;
                                        this.so.se(17);
                                    }
                                    else
                                    {
                                        if (this.buttle_s == 18)
                                        {
                                            if (this.isHissatuEnd())
                                            {
                                                this.buttle_s = 20;
                                            }
                                        }
                                        else
                                        {
                                            if (this.buttle_s == 20)
                                            {
                                                // Attacks play actionAttack, except a counter, which
                                                // uses actionMagic. Messages are shown only when the
                                                // player acts.
                                                if (this.mapChara[this.buttle_me].skillID == 1)
                                                {
                                                    if (this.counterattack)
                                                    {
                                                        this.mapChara[this.buttle_me].actionMagic();
                                                    }
                                                    else
                                                    {
                                                        this.mapChara[this.buttle_me].actionAttack();
                                                    }
                                                    if (this.buttle_me == 1)
                                                    {
                                                        if (this.counterattack)
                                                        {
                                                            this.mes(this.mapChara[this.buttle_me].name + Localize.GetLocalize("のカウンター！！"));
                                                        }
                                                        else
                                                        {
                                                            this.mes(this.mapChara[this.buttle_me].name + Localize.GetLocalize("の攻撃！"));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (this.mapChara[this.buttle_me].skillID >= 10)
                                                    {
                                                        this.mapChara[this.buttle_me].actionMagic();
                                                        if (this.buttle_me == 1)
                                                        {
                                                            this.mes(this.mapChara[this.buttle_me].name + Localize.GetLocalize("は") + this.l.getSkillS(this.mapChara[this.buttle_me].skillID, 1) + Localize.GetLocalize("を唱えた！"));
                                                        }
                                                    }
                                                }
                                                this.buttle_s++;
                                            }
                                            else
                                            {
                                                if (this.buttle_s == 21)
                                                {
                                                    if (this.mapChara[this.buttle_me].actionEnd())
                                                    {
                                                        this.buttle_s = 25;
                                                    }
                                                }
                                                else
                                                {
                                                    if (this.buttle_s == 25)
                                                    {
                                                        // The hit animation is 1 on the player's own
                                                        // position for player attacks, 2 on the targets for
                                                        // enemy attacks, and otherwise the skill's column 6
                                                        // animation on the targets.
                                                        if (this.mapChara[this.buttle_me].type == MapChara.T_PLAYER && this.mapChara[this.buttle_me].skillID == 1)
                                                        {
                                                            this.anime.anime(1, this.getAnimePos(this.gd.p));
                                                        }
                                                        else
                                                        {
                                                            if (this.mapChara[this.buttle_me].type == MapChara.T_ENEMY && this.mapChara[this.buttle_me].skillID == 1)
                                                            {
                                                                this.anime.anime(2, this.getAnimePos());
                                                            }
                                                            else
                                                            {
                                                                this.anime.anime(this.l.getSkill(this.mapChara[this.buttle_me].skillID, 6), this.getAnimePos());
                                                            }
                                                        }
                                                        this.buttle_s = 26;
                                                    }
                                                    else
                                                    {
                                                        if (this.buttle_s == 26)
                                                        {
                                                            if (this.anime.isEnd())
                                                            {
                                                                this.buttle_s = 30;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (this.buttle_s == 30)
                                                            {
                                                                // Damage is applied only after the hit animation
                                                                // finishes.
                                                                this.buttleReflect();
                                                                this.buttle_s = 35;
                                                            }
                                                            else
                                                            {
                                                                if (this.buttle_s == 35)
                                                                {
                                                                    // Skipped battles never dimmed, so there is nothing
                                                                    // to undim.
                                                                    if (!this.battle_skip_on)
                                                                    {
                                                                        this.buttle_fade_mode = 1;
                                                                    }
                                                                    this.buttle_s = 40;
                                                                }
                                                                else
                                                                {
                                                                    if (this.buttle_s == 40)
                                                                    {
                                                                        // Ending clears stop and the skip mode so the next
                                                                        // action starts clean.
                                                                        this.buttle_s = 0;
                                                                        this.buttle_on = false;
                                                                        this.stop = false;
                                                                        this.buttleSkipModeReset();
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lets a bump attack skip the bar when its plain damage is at least three times the enemy's
    /// max HP. The check uses integer division, so 95 against 30 HP gives 3 and skips.
    /// </summary>
    public void buttleSkipMode(MapChara baseEnemy, bool magic)
    {
        int num = 0;
        if (!magic)
        {
            num = this.calcDamagePlayerToEnemy(this.gd.p, baseEnemy, false);
        }
        else
        {
            num = this.calcDamagePlayerToEnemyByMagic(this.gd.p, baseEnemy, false);
        }
        num = num / baseEnemy.hpMax;
        if (num >= 3)
        {
            this.battle_skip_on = true;
        }
        else
        {
            this.battle_skip_on = false;
        }
    }

    /// <summary>
    /// Lets an enemy's attack skip the guard bar when its plain damage is 2 or less, or at most 3%
    /// of the player's max HP. For example, with 400 max HP anything up to 12 is skipped.
    /// </summary>
    public void buttleSkipModeGuard(MapChara attackEnemy)
    {
        int num = 0;
        if (attackEnemy.skillID == 1)
        {
            num = this.calcDamageEnemyToPlayer(attackEnemy, this.gd.p, false);
        }
        else
        {
            num = this.calcDamageEnemyToPlayerByMagic(attackEnemy, this.gd.p, false);
        }
        // The rate argument is false, so the player's defence is applied at the neutral 100 rate
        // for this check.
        if (num <= 2 || num <= this.gd.p.hpMax * 0.03f)
        {
            this.battle_skip_on = true;
        }
        else
        {
            this.battle_skip_on = false;
        }
    }

    public void buttleSkipModeReset()
    {
        this.battle_skip_on = false;
        this.skill2_base_enemy = null;
    }

    /// <summary>
    /// Starts a battle for mapChara[me] with the given bar type. It does nothing unless the actor's
    /// skill is attack (1) or a skill id of 10 or more, and its SP covers the cost. SP is only
    /// checked here; state 10 spends it for the player.
    /// </summary>
    public void buttleStart(int me, int type)
    {
        if (this.mapChara[me].skillID != 1)
        {
            if (this.mapChara[me].skillID < 10)
            {
                return;
            }
        }
        if (this.mapChara[me].sp >= this.getSkillSp(this.mapChara[me]))
        {
            this.buttle_me = me;
            this.buttle_type = type;
            this.buttle_on = true;
            this.stop = true;
        }
    }

    /// <summary>
    /// Entry point for an enemy attacking. It decides the skip mode first and always uses the guard
    /// bar.
    /// </summary>
    public void buttleStart(int me)
    {
        this.buttleSkipModeGuard(this.mapChara[me]);
        this.buttleStart(me, Dangeon.BAR_T_GARD);
    }

    /// <summary>
    /// Screen centre of each target of the current actor, in the form anime.anime expects.
    /// </summary>
    public int[][] getAnimePos()
    {
        int[][] array = Etc.newInt(this.mapChara[this.buttle_me].target.Length, 2);
        for (int i = 0; i < array.Length; i++)
        {
            int[] screenC = this.mapChara[this.buttle_me].target[i].getScreenC();
            array[i][0] = screenC[0];
            array[i][1] = screenC[1];
        }
        return array;
    }

    public int[][] getAnimePos(MapChara mc)
    {
        return new int[1][]{
            mc.getScreenC()
        };
    }

    /// <summary>
    /// Applies the results of the current action to every target. Player actions can heal a target
    /// when the damage comes out negative, and a bar of 90 or more shows the number in critical
    /// style.
    /// </summary>
    private void buttleReflect()
    {
        MapChara mapChara = this.mapChara[this.buttle_me];
        int num2;
        if (mapChara.type == MapChara.T_PLAYER)
        {
            if (mapChara.skillID == 1)
            {
                for (int i = 0; i < mapChara.target.Length; i++)
                {
                    int num;
                    if (!this.battle_skip_on)
                    {
                        num = this.calcDamagePlayerToEnemy(mapChara, mapChara.target[i], true);
                    }
                    else
                    {
                        num = this.calcDamagePlayerToEnemy(mapChara, mapChara.target[i], false);
                    }
                    // A negative result only occurs when the weapon element gives −100. It is
                    // turned into healing of the same size.
                    if (num < 0)
                    {
                        num *= -1;
                        mapChara.target[i].recover(num);
                        this.pointMake(num, mapChara.target[i], PointSys.RECOVER);
                    }
                    else
                    {
                        // Zero damage becomes random(2).
                        if (num <= 0)
                        {
                            num = tCw.random(2);
                        }
                        mapChara.target[i].damage(num);
                        num2 = 0;
                        if (this.bar_point >= 90)
                        {
                            num2 = PointSys.CRITICAL;
                        }
                        this.point.make(num, mapChara.target[i].getScreenXC(), mapChara.target[i].getScreenYB(), num2);
                        if (num > 0)
                        {
                            this.so.se(4);
                        }
                    }
                }
            }
            else
            {
                if (mapChara.skillID >= 10)
                {
                    for (int i = 0; i < mapChara.target.Length; i++)
                    {
                        int num;
                        if (!this.battle_skip_on)
                        {
                            num = this.calcDamagePlayerToEnemyByMagic(mapChara, mapChara.target[i], true);
                        }
                        else
                        {
                            num = this.calcDamagePlayerToEnemyByMagic(mapChara, mapChara.target[i], false);
                        }
                        if (num < 0)
                        {
                            num *= -1;
                            mapChara.target[i].recover(num);
                            this.pointMake(num, mapChara.target[i], PointSys.RECOVER);
                        }
                        else
                        {
                            if (num <= 0)
                            {
                                num = tCw.random(2);
                            }
                            mapChara.target[i].damage(num);
                            num2 = 0;
                            if (this.bar_point >= 90)
                            {
                                num2 = PointSys.CRITICAL;
                            }
                            this.point.make(num, mapChara.target[i].getScreenXC(), mapChara.target[i].getScreenYB(), num2);
                            if (num > 0)
                            {
                                this.so.se(4);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (mapChara.skillID == 1)
            {
                for (int i = 0; i < mapChara.target.Length; i++)
                {
                    int num;
                    if (!this.battle_skip_on)
                    {
                        num = this.calcDamageEnemyToPlayer(mapChara, mapChara.target[i], true);
                    }
                    else
                    {
                        num = this.calcDamageEnemyToPlayer(mapChara, mapChara.target[i], false);
                    }
                    mapChara.target[i].damage(num);
                    num2 = 0;
                    this.point.make(num, mapChara.target[i].getScreenXC(), mapChara.target[i].getScreenYB(), num2);
                }
            }
            else
            {
                if (mapChara.skillID >= 10)
                {
                    for (int i = 0; i < mapChara.target.Length; i++)
                    {
                        int num;
                        if (!this.battle_skip_on)
                        {
                            num = this.calcDamageEnemyToPlayerByMagic(mapChara, mapChara.target[0], true);
                        }
                        else
                        {
                            num = this.calcDamageEnemyToPlayerByMagic(mapChara, mapChara.target[0], false);
                        }
                        mapChara.target[i].damage(num);
                        num2 = 0;
                        this.point.make(num, mapChara.target[i].getScreenXC(), mapChara.target[i].getScreenYB(), num2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Physical damage from player to enemy: power × bar rate / 100 × element rate / 100 − the
    /// target's defence, floored at 0. Power 60 with bar 95 (rate 225) gives 135; an element rate
    /// of 200 makes it 270, and defence 40 leaves 230.
    /// </summary>
    private int calcDamagePlayerToEnemy(MapChara mc, MapChara target, bool barOn)
    {
        int num = 100;
        // Bar rate: 100 gives 500, 90–99 gives 200 + 5 per point, 80–89 gives 100 + 5 per point
        // and 0 gives 0. Scores of 1–79 give 100 − (80 − score)/2, so 50 gives 85. Without a bar
        // the rate is 100.
        if (barOn)
        {
            if (this.bar_point == 100)
            {
                num = 500;
            }
            else
            {
                if (this.bar_point >= 90)
                {
                    num = 200 + (this.bar_point - 90) * 5;
                }
                else
                {
                    if (this.bar_point >= 80)
                    {
                        num = 100 + (this.bar_point - 80) * 5;
                    }
                    else
                    {
                        if (this.bar_point == 0)
                        {
                            num = 0;
                        }
                        else
                        {
                            num = 100 - (100 - (this.bar_point + 20)) / 2;
                        }
                    }
                }
            }
        }
        // The sword's column 24 element is matched against enemy columns 19, 20 and 22, giving
        // rates of 200, 50 and −100 in that order of priority.
        int num2 = 100;
        if (mc.equipSword != null && this.l.getItem(mc.equipSword, 24) > 0)
        {
            if (this.l.getEnemy(target.e_id, 19) == this.l.getItem(mc.equipSword, 24))
            {
                num2 = 200;
            }
            else
            {
                if (this.l.getEnemy(target.e_id, 20) == this.l.getItem(mc.equipSword, 24))
                {
                    num2 = 50;
                }
                else
                {
                    if (this.l.getEnemy(target.e_id, 22) == this.l.getItem(mc.equipSword, 24))
                    {
                        num2 = -100;
                    }
                }
            }
        }
        int num3 = 0;
        if (num2 >= 0)
        {
            num3 = mc.getPower() * num / 100 * num2 / 100 - target.getGard();
            if (num3 < 0)
            {
                num3 = 0;
            }
        }
        else
        {
            // With a negative element rate defence is ignored, and the negative value is returned
            // unchanged for buttleReflect to turn into healing.
            num3 = mc.getPower() * num / 100 * num2 / 100;
        }
        // Only an exact 0 is replaced, by random(2). Negative values pass through.
        if (num3 < 0)
        {
        }
        else if (num3 <= 0)
        {
            num3 = tCw.random(2);
        }
        return num3;
    }

    /// <summary>
    /// Same structure as the physical formula, but the base is skill column 8 and the defence is
    /// getGardm.
    /// </summary>
    private int calcDamagePlayerToEnemyByMagic(MapChara mc, MapChara target, bool barOn)
    {
        int num = 100;
        if (barOn)
        {
            if (this.bar_point == 100)
            {
                num = 500;
            }
            else
            {
                if (this.bar_point >= 90)
                {
                    num = 200 + (this.bar_point - 90) * 5;
                }
                else
                {
                    if (this.bar_point >= 80)
                    {
                        num = 100 + (this.bar_point - 80) * 5;
                    }
                    else
                    {
                        if (this.bar_point == 0)
                        {
                            num = 0;
                        }
                        else
                        {
                            num = 100 - (100 - (this.bar_point + 20)) / 2;
                        }
                    }
                }
            }
        }
        // Every enemy except the floor boss takes 1.5× magic, so a bar rate of 100 becomes 150.
        if (target.e_id != this.boss)
        {
            num = (int)(num * 1.5f);
        }
        int num2 = 100;
        if (mc.equipSword != null && this.l.getItem(mc.equipSword, 24) > 0)
        {
            if (this.l.getEnemy(target.e_id, 19) == this.l.getItem(mc.equipSword, 24))
            {
                num2 = 200;
            }
            else
            {
                if (this.l.getEnemy(target.e_id, 20) == this.l.getItem(mc.equipSword, 24))
                {
                    num2 = 50;
                }
                else
                {
                    if (this.l.getEnemy(target.e_id, 22) == this.l.getItem(mc.equipSword, 24))
                    {
                        num2 = -100;
                    }
                }
            }
        }
        int num3 = 0;
        if (num2 >= 0)
        {
            num3 = this.l.getSkill(mc.skillID, 8) * num / 100 * num2 / 100 - target.getGardm();
            if (num3 < 0)
            {
                num3 = 0;
            }
        }
        else
        {
            num3 = this.l.getSkill(mc.skillID, 8) * num / 100 * num2 / 100;
        }
        if (num3 < 0)
        {
        }
        else if (num3 <= 0)
        {
            num3 = tCw.random(2);
        }
        return num3;
    }

    /// <summary>
    /// Enemy attack on the player. The bar result scales the player's defence instead of the
    /// enemy's power, so a perfect guard multiplies defence by 5.
    /// </summary>
    private int calcDamageEnemyToPlayer(MapChara mc, MapChara target, bool barOn)
    {
        int num = 100;
        if (barOn)
        {
            if (this.bar_point == 100)
            {
                num = 500;
            }
            else
            {
                if (this.bar_point >= 90)
                {
                    num = 200 + (this.bar_point - 90) * 5;
                }
                else
                {
                    if (this.bar_point >= 80)
                    {
                        num = 100 + (this.bar_point - 80) * 5;
                    }
                    else
                    {
                        if (this.bar_point == 0)
                        {
                            num = 0;
                        }
                        else
                        {
                            num = 100 - (100 - (this.bar_point + 20)) / 2;
                        }
                    }
                }
            }
        }
        // Against anything but the player the defence rate is 0, so defence is ignored.
        if (target.type != MapChara.T_PLAYER)
        {
            num = 0;
        }
        int num2 = 100;
        // A shield whose column 22 matches the enemy's column 21 halves the enemy's power.
        if (target.equipShield != null && this.l.getItem(target.equipShield, 22) > 0 && this.l.getEnemy(mc.e_id, 21) == this.l.getItem(target.equipShield, 22))
        {
            num2 = 50;
        }
        // Power 50 against defence 20 with guard bar 90 (rate 200) gives 50 − 40 = 10. Any result
        // of 0 or below becomes random(2), so an attack always does at most a token amount when
        // fully guarded.
        int num3 = mc.getPower() * num2 / 100 - target.getGard() * num / 100;
        if (num3 <= 0)
        {
            num3 = tCw.random(2);
        }
        return num3;
    }

    private int calcDamageEnemyToPlayerByMagic(MapChara mc, MapChara target, bool barOn)
    {
        int num = 100;
        if (barOn)
        {
            if (this.bar_point == 100)
            {
                num = 500;
            }
            else
            {
                if (this.bar_point >= 90)
                {
                    num = 200 + (this.bar_point - 90) * 5;
                }
                else
                {
                    if (this.bar_point >= 80)
                    {
                        num = 100 + (this.bar_point - 80) * 5;
                    }
                    else
                    {
                        if (this.bar_point == 0)
                        {
                            num = 0;
                        }
                        else
                        {
                            num = 100 - (100 - (this.bar_point + 20)) / 2;
                        }
                    }
                }
            }
        }
        if (target.type != MapChara.T_PLAYER)
        {
            num = 0;
        }
        int num2 = 100;
        if (target.equipShield != null && this.l.getItem(target.equipShield, 22) > 0 && this.l.getEnemy(mc.e_id, 21) == this.l.getItem(target.equipShield, 22))
        {
            num2 = 50;
        }
        // Enemy magic uses skill column 8 or the enemy's power, whichever is larger, then the same
        // shield and guard rules against getGardm.
        int num3 = this.l.getSkill(mc.skillID, 8);
        if (num3 < mc.power)
        {
            num3 = mc.power;
        }
        int num4 = num3 * num2 / 100 - target.getGardm() * num / 100;
        if (num4 <= 0)
        {
            num4 = tCw.random(2);
        }
        return num4;
    }

    /// <summary>
    /// Public controls for the battle dim: mode 0 ramps up, mode 1 ramps down.
    /// </summary>
    public void buttle_fadein()
    {
        this.buttle_fade_on = true;
        this.buttle_fade_mode = 0;
    }

    public bool is_buttle_fadeEnd()
    {
        return this.buttle_fade_a == this.buttle_fade_a_top;
    }

    public void buttle_fadeout()
    {
        this.buttle_fade_mode = 1;
    }

    public void pointMake(int p, MapChara c, int mode)
    {
        this.pointMake(p, c.getScreenXC(), c.getScreenYB(), mode);
    }

    public void pointMake(int p, int x, int y, int mode)
    {
        this.point.make(p, x, y, mode);
    }

    /// <summary>
    /// Chooses the reach of an action. Player attacks use the sword's column 20 pattern, enemy
    /// attacks always the single facing cell, and magic uses skill column 5. Any other skill
    /// returns null.
    /// </summary>
    public int[][] makeActionMap(MapChara mc)
    {
        int id = 0;
        int id2;
        if (mc.skillID == 1)
        {
            if (mc.type == MapChara.T_PLAYER)
            {
                id2 = this.l.getItem(mc.equipSword, 20);
            }
            else
            {
                id2 = 0;
            }
            return this.makeAttackMap(mc, id2);
        }
        if (mc.skillID >= 10)
        {
            id = this.l.getSkill(mc.skillID, 5);
            return this.makeMagicMap(mc, id);
        }
        return null;
    }

    /// <summary>
    /// Builds the attack pattern. 0 is the facing cell, 1 the facing cell and its two side
    /// neighbours, 2 the four adjacent cells, 3 the eight surrounding walkable cells and 4 the
    /// walkable cells of the 5×5 square. The actor's own cell is never included.
    /// </summary>
    private int[][] makeAttackMap(MapChara mc, int id)
    {
        int[][] result = null;
        Vector vector = new Vector();
        if (id == 0)
        {
            int[] array = new int[]{mc.mapX + this.mukiX[mc.muki], mc.mapY + this.mukiY[mc.muki]};
            if (this.isMapSize(array))
            {
                vector.addElement(array);
            }
        }
        else
        {
            // The side cells are taken across the facing direction: left and right of the front
            // cell when facing up or down, above and below it otherwise.
            if (id == 1)
            {
                int[] array = new int[]{mc.mapX + this.mukiX[mc.muki], mc.mapY + this.mukiY[mc.muki]};
                if (this.isMapSize(array))
                {
                    vector.addElement(array);
                }
                if (mc.muki == 0 || mc.muki == 2)
                {
                    int[] array2 = new int[]{array[0] - 1, array[1]};
                    if (this.isMapSize(array2))
                    {
                        vector.addElement(array2);
                    }
                    int[] array3 = new int[]{array[0] + 1, array[1]};
                    if (this.isMapSize(array3))
                    {
                        vector.addElement(array3);
                    }
                }
                else
                {
                    int[] array2 = new int[]{array[0], array[1] - 1};
                    if (this.isMapSize(array2))
                    {
                        vector.addElement(array2);
                    }
                    int[] array3 = new int[]{array[0], array[1] + 1};
                    if (this.isMapSize(array3))
                    {
                        vector.addElement(array3);
                    }
                }
            }
            else
            {
                if (id == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        int[] array = new int[]{mc.mapX + this.mukiX[i], mc.mapY + this.mukiY[i]};
                        if (this.isMapSize(array))
                        {
                            vector.addElement(array);
                        }
                    }
                }
                else
                {
                    if (id == 3)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                int[] array = new int[]{mc.mapX - 1 + k, mc.mapY - 1 + j};
                                if (array[0] != mc.mapX || array[1] != mc.mapY)
                                {
                                    if (this.isMapSize(array) && this.map[array[0]][array[1]] >= 2)
                                    {
                                        vector.addElement(array);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (id == 4)
                        {
                            for (int l = 0; l < 5; l++)
                            {
                                for (int m = 0; m < 5; m++)
                                {
                                    int[] array = new int[]{mc.mapX - 2 + m, mc.mapY - 2 + l};
                                    if (array[0] != mc.mapX || array[1] != mc.mapY)
                                    {
                                        if (this.isMapSize(array) && this.map[array[0]][array[1]] >= 2)
                                        {
                                            vector.addElement(array);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // An empty pattern returns null rather than an empty array.
        if (vector.size() > 0)
        {
            result = Etc.newInt(vector.size(), 2);
            for (int i = 0; i < vector.size(); i++)
            {
                result[i] = (int[])vector.elementAt(i);
            }
        }
        return result;
    }

    /// <summary>
    /// Builds the magic pattern. 3 returns null, which means whole-map; 4 is the caster's own cell;
    /// 1 and 2 are diamonds of radius 3 and 5; and 0 is a straight line.
    /// </summary>
    private int[][] makeMagicMap(MapChara mc, int id)
    {
        int[][] result = null;
        if (id == 3)
        {
            return null;
        }
        if (id == 4)
        {
            result = Etc.newInt(1, 2);
            result[0][0] = mc.mapX;
            result[0][1] = mc.mapY;
        }
        if (id == 1 || id == 2)
        {
            Vector vector = new Vector();
            int num = 3;
            if (id == 2)
            {
                num = 5;
            }
            for (int i = 0; i < num * 2 + 1; i++)
            {
                for (int j = 0; j < num * 2 + 1; j++)
                {
                    // Cells within Manhattan distance num, inside the map, walkable and not the
                    // caster's own cell. Radius 3 gives at most 24 cells.
                    int num2 = Mathf.Abs(num - i) + Mathf.Abs(num - j);
                    if (num2 <= num)
                    {
                        int[] array = new int[]{i + mc.mapX - num, j + mc.mapY - num};
                        if (array[0] >= 0 && array[0] < this.mapW && array[1] >= 0 && array[1] < this.mapH)
                        {
                            if (array[0] != mc.mapX || array[1] != mc.mapY)
                            {
                                if (this.map[array[0]][array[1]] >= 2)
                                {
                                    vector.addElement(array);
                                }
                            }
                        }
                    }
                }
            }
            result = Etc.newInt(vector.size(), 2);
            for (int i = 0; i < vector.size(); i++)
            {
                result[i] = (int[])vector.elementAt(i);
            }
        }
        // The line runs up to 5 cells ahead and stops at the map edge or the first cell below code
        // 2, so walls block it.
        if (id == 0)
        {
            Vector vector2 = new Vector();
            for (int k = 1; k < 6; k++)
            {
                int[] array = new int[]{mc.mapX + this.mukiX[mc.muki] * k, mc.mapY + this.mukiY[mc.muki] * k};
                if (array[0] < 0 || array[0] >= this.mapW || array[1] < 0 || array[1] >= this.mapH)
                {
                    break;
                }
                if (this.map[array[0]][array[1]] < 2)
                {
                    break;
                }
                vector2.addElement(array);
            }
            result = Etc.newInt(vector2.size(), 2);
            for (int i = 0; i < vector2.size(); i++)
            {
                result[i] = (int[])vector2.elementAt(i);
            }
        }
        return result;
    }

    /// <summary>
    /// Fills mc.target from buttle_targetMap and reports whether anyone was found. For each cell,
    /// the first character standing there is taken; the player can hit anyone, while enemies only
    /// ever target the player.
    /// </summary>
    public bool makeTarget(MapChara mc)
    {
        int[][] array = this.buttle_targetMap;
        Vector vector = new Vector();
        if (array != null)
        {
            for (int i = 0; i < array.Length; i++)
            {
                for (int j = 1; j < this.mapChara.Length; j++)
                {
                    MapChara mapChara = this.mapChara[j];
                    if (mapChara != null)
                    {
                        if (mc.type == MapChara.T_PLAYER)
                        {
                            if (mapChara.mapX == array[i][0] && mapChara.mapY == array[i][1])
                            {
                                vector.addElement(mapChara);
                                break;
                            }
                        }
                        else
                        {
                            if (mapChara.type == MapChara.T_PLAYER && mapChara.mapX == array[i][0] && mapChara.mapY == array[i][1])
                            {
                                vector.addElement(mapChara);
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // With a null map the player targets every enemy from slot 2, while an enemy gets no
            // targets and false.
            if (mc.type == MapChara.T_PLAYER)
            {
                for (int j = 2; j < this.mapChara.Length; j++)
                {
                    if (this.mapChara[j] != null)
                    {
                        vector.addElement(this.mapChara[j]);
                    }
                }
            }
            else
            {
                return false;
            }
        }
        // The target array is replaced even when empty, so a failed lookup leaves mc.target with
        // length 0.
        this.setTargets(mc, vector);
        return vector.size() > 0;
    }

    private void setTargets(MapChara attaker, Vector targets)
    {
        attaker.target = new MapChara[targets.size()];
        for (int i = 0; i < targets.size(); i++)
        {
            attaker.target[i] = (MapChara)targets.elementAt(i);
        }
    }

    private void setTargets(MapChara attaker, MapChara target)
    {
        attaker.target = new MapChara[1]
        {
            target
        };
    }

    private void setTargets(MapChara attaker, MapChara[] targets)
    {
        attaker.target = new MapChara[targets.Length];
        for (int i = 0; i < targets.Length; i++)
        {
            attaker.target[i] = targets[i];
        }
    }

    /// <summary>
    /// Public check that builds the action map and targets for mc in one call, leaving both in the
    /// battle fields.
    /// </summary>
    public bool isTarget(MapChara mc)
    {
        this.buttle_targetMap = this.makeActionMap(mc);
        return this.makeTarget(mc);
    }

    /// <summary>
    /// Shades target cells in the current view with translucent red. A null map shades every
    /// visible walkable cell.
    /// </summary>
    private void drawTarget()
    {
        if (!this.buttle_on_targetMap)
        {
            return;
        }
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                if (this.buttle_targetMap == null)
                {
                    if (this.cameraX + j >= 0 && this.cameraX + j < this.mapW && this.cameraY + i >= 0 && this.cameraY + i < this.mapH && this.map[this.cameraX + j][this.cameraY + i] >= 2)
                    {
                        int x = -56 + 32 * j;
                        int y = -56 + 32 * i;
                        tDd.setColor(this.g, 255, 0, 0, 0.6f);
                        tDd.fillRect(this.g, x, y, 32, 32);
                    }
                }
                else
                {
                    for (int k = 0; k < this.buttle_targetMap.Length; k++)
                    {
                        if (this.cameraX + j == this.buttle_targetMap[k][0] && this.cameraY + i == this.buttle_targetMap[k][1])
                        {
                            int x = -56 + 32 * j;
                            int y = -56 + 32 * i;
                            tDd.setColor(this.g, 255, 0, 0, 0.6f);
                            tDd.fillRect(this.g, x, y, 32, 32);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// SP cost of the current skill: column 4 for skills of 10 or more, the glove's column 22 for
    /// stealing (id 2) and 0 for plain attack.
    /// </summary>
    private int getSkillSp(MapChara mc)
    {
        int result = 0;
        int num = mc.skillID;
        if (num >= 10)
        {
            result = this.l.getSkill(num, 4);
        }
        else
        {
            if (num == 2)
            {
                result = this.l.getItem(this.gd.p.equipGrove, 22);
            }
        }
        return result;
    }

    private bool isUseSkillSp(MapChara mc)
    {
        return mc.sp >= this.getSkillSp(mc);
    }

    /// <summary>
    /// Starts the special-attack banner. Its effect level is 1 + the number of gd.fMax thresholds
    /// passed, so 65 reaches 60 and gives 4, while anything below 20 gives 1.
    /// </summary>
    private void hissatu()
    {
        this.hissatu_c = 1;
        this.hissatu_h = 0;
        this.hissatu_x = Etc.getFrameIncrement(5);
        this.hissatu_xx = 0;
        int num = 1;
        int[] array = new int[]{20, 40, 60, 80, 100};
        for (int i = array.Length - 1; i >= 0; i--)
        {
            if (this.gd.fMax >= array[i])
            {
                num = i + 2;
                break;
            }
        }
        this.efhissatu = new EfSpecialAttack.EfSpecialAttack(num, this.w, tDd, this.g);
    }

    private bool isHissatuEnd()
    {
        return this.hissatu_c == 0;
    }

    /// <summary>
    /// Draws the banner while hissatu_c &gt; 0. It opens vertically around y 120, then scrolls
    /// horizontally at y 83 with a wrap, the effect slides in after hissatu_wait, and it closes
    /// itself once the counter passes 30.
    /// </summary>
    private void drawHissatu()
    {
        if (this.hissatu_c <= 0)
        {
            return;
        }
        // The height grows by one hissatu_wait-th of the image per frame and is clamped to the
        // full height.
        if (this.hissatu_h < this.img_sys[9].getHeight())
        {
            this.hissatu_h += this.img_sys[9].getHeight() / this.hissatu_wait;
        }
        else
        {
            this.hissatu_h = this.img_sys[9].getHeight();
        }
        if (this.hissatu_h < this.img_sys[9].getHeight())
        {
            tDd.drawScaledImage(this.g, this.img_sys[9], 0, 120 - this.hissatu_h / 2, 240, this.hissatu_h, 0, 0, 240, this.img_sys[9].getHeight());
        }
        else
        {
            // Two copies joined at hissatu_xx make the strip appear to loop endlessly across 240
            // pixels.
            tDd.drawImage(this.g, this.img_sys[9], 0, 83, this.hissatu_xx, 0, 240 - this.hissatu_xx, this.img_sys[9].getHeight());
            tDd.drawImage(this.g, this.img_sys[9], 240 - this.hissatu_xx, 83, 0, 0, this.hissatu_xx, this.img_sys[9].getHeight());
        }
        // hissatu_x counts down by 1 per frame, sliding the effect into place.
        if (this.hissatu_c > this.hissatu_wait)
        {
            this.efhissatu.draw(this.hissatu_x, 85);
            if (this.hissatu_x > 0)
            {
                this.hissatu_x--;
            }
        }
        this.hissatu_xx = (this.hissatu_xx + 15) % 240;
        this.hissatu_c += Etc.getFrameIncrement();
        if (this.hissatu_c > 30)
        {
            this.hissatu_c = 0;
        }
    }

    /// <summary>
    /// Runs and draws the action bar. Phase 1 opens the window and slides the labels in, phase 2
    /// plays the icons and shows the averaged score, phase 3 reverses the opening and phase 5
    /// clears bar_on, which buttle state 16 waits for.
    /// </summary>
    public void drawBar()
    {
        if (!this.bar_on)
        {
            return;
        }
        if (this.bar_s == 0)
        {
            this.bar_basebar_h = 0;
            this.bar_s2 = 0;
            this.bar_type = this.buttle_type;
            this.bar_s++;
            this.so.se(18);
        }
        else
        {
            if (this.bar_s == 1)
            {
                // The window grows to full height over Etc.getFrameIncrement(3) steps. The label
                // then slides in from x 240, followed by the rank and rank-letter images moving a
                // few pixels right.
                if (this.bar_s2 == 0)
                {
                    this.bar_basebar_h += this.img_bar[0].getHeight() / Etc.getFrameIncrement(3);
                    if (this.bar_basebar_h >= this.img_bar[0].getHeight())
                    {
                        this.bar_basebar_h = this.img_bar[0].getHeight();
                        this.bar_s2++;
                        this.bar_sankaku = true;
                        this.bar_subbar_x = 240;
                        this.bar_startwait = 0.15f;
                    }
                }
                else
                {
                    if (this.bar_s2 == 1)
                    {
                        this.bar_subbar_x -= this.img_bar[8].getWidth() / Etc.getFrameIncrement(2);
                        if (this.bar_subbar_x <= 240 - this.img_bar[8].getWidth())
                        {
                            this.bar_subbar_x = 240 - this.img_bar[8].getWidth();
                            this.bar_s2++;
                            this.bar_rank_x = 96;
                        }
                    }
                    else
                    {
                        if (this.bar_s2 == 2)
                        {
                            this.bar_rank_x += 2 * Etc.getFrameIncrement();
                            if (this.bar_rank_x >= 100)
                            {
                                this.bar_s2++;
                                this.bar_ranka_x = 133;
                            }
                        }
                        else
                        {
                            if (this.bar_s2 == 3)
                            {
                                this.bar_ranka_x += 2 * Etc.getFrameIncrement();
                                if (this.bar_ranka_x >= 137)
                                {
                                    this.bar_s2++;
                                }
                            }
                            else
                            {
                                if (this.bar_s2 == 4)
                                {
                                    this.bar_s2 = 0;
                                    this.bar_s++;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (this.bar_s == 2)
                {
                    // The icons are built once on entering play. Keys are read only after
                    // bar_startwait (0.15 s) has run out, so a key still held from confirming does
                    // not count.
                    if (this.bar_s2 == 0)
                    {
                        this.bar_s2 = 1;
                        this.makeActionBarIcon();
                    }
                    else
                    {
                        if (this.bar_s2 == 1)
                        {
                            this.bar_startwait -= Time.deltaTime;
                            if (this.bar_startwait <= 0f)
                            {
                                if (this.keys.Select())
                                {
                                    this.actionBarKey(4);
                                }
                                else
                                {
                                    if (this.keys.Down())
                                    {
                                        this.actionBarKey(0);
                                    }
                                    else
                                    {
                                        if (this.keys.Left())
                                        {
                                            this.actionBarKey(1);
                                        }
                                        else
                                        {
                                            if (this.keys.Up())
                                            {
                                                this.actionBarKey(2);
                                            }
                                            else
                                            {
                                                if (this.keys.Right())
                                                {
                                                    this.actionBarKey(3);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Play ends when bar_icon_index has passed every icon, whether each
                            // was scored or left the screen.
                            this.moveActionBarIcon();
                            if (this.bar_icon_index >= this.bar_icon.Length)
                            {
                                this.bar_s2++;
                                this.bar_c = 0;
                                this.bar_sankaku = false;
                                this.bar_result_x = 240;
                            }
                        }
                        else
                        {
                            if (this.bar_s2 == 2)
                            {
                                this.bar_c++;
                                if (this.bar_c > 0)
                                {
                                    this.bar_s2++;
                                    this.bar_c = 0;
                                    // The average score picks the result sound: 100 has its own
                                    // and 90–99 another.
                                    int num = this.bar_icon_point / this.bar_icon.Length;
                                    if (num == 100)
                                    {
                                        this.so.se(16);
                                    }
                                    else
                                    {
                                        if (num >= 90)
                                        {
                                            this.so.se(15);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (this.bar_s2 == 3)
                                {
                                    this.bar_c += Etc.getFrameIncrement();
                                    if (this.bar_c > 15)
                                    {
                                        this.bar_s2++;
                                        this.bar_c = 0;
                                    }
                                }
                                else
                                {
                                    if (this.bar_s2 == 4)
                                    {
                                        this.bar_s2++;
                                        this.bar_c = 0;
                                    }
                                    else
                                    {
                                        // bar_point becomes the integer average. For example,
                                        // scores of 100, 90 and 70 over three icons give 86.
                                        if (this.bar_s2 == 5)
                                        {
                                            this.bar_s2 = 0;
                                            this.bar_s = 3;
                                            this.bar_point = this.bar_icon_point / this.bar_icon.Length;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Closing moves the labels back past their start positions and sets them to 0,
                    // which hides them, before the window shrinks.
                    if (this.bar_s == 3)
                    {
                        if (this.bar_s2 == 0)
                        {
                            this.bar_ranka_x -= 2 * Etc.getFrameIncrement();
                            if (this.bar_ranka_x <= 133)
                            {
                                this.bar_s2++;
                                this.bar_ranka_x = 0;
                            }
                        }
                        else
                        {
                            if (this.bar_s2 == 1)
                            {
                                this.bar_rank_x -= 2 * Etc.getFrameIncrement();
                                if (this.bar_rank_x <= 96)
                                {
                                    this.bar_s2++;
                                    this.bar_rank_x = 0;
                                }
                            }
                            else
                            {
                                if (this.bar_s2 == 2)
                                {
                                    this.bar_subbar_x += this.img_bar[8].getWidth() / Etc.getFrameIncrement(2);
                                    if (this.bar_subbar_x >= 240)
                                    {
                                        this.bar_s2++;
                                    }
                                }
                                else
                                {
                                    if (this.bar_s2 == 3)
                                    {
                                        this.bar_basebar_h -= this.img_bar[0].getHeight() / Etc.getFrameIncrement(3);
                                        if (this.bar_basebar_h <= 0)
                                        {
                                            this.bar_basebar_h = 0;
                                            this.bar_s2 = 0;
                                            this.bar_s = 5;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this.bar_s == 5)
                        {
                            this.bar_s = 0;
                            this.bar_on = false;
                        }
                    }
                }
            }
        }
        int num3 = 0;
        int num2 = 157;
        int num4 = 0;
        // The guard bar uses a different window image (index 11). While the height is changing,
        // the image is drawn scaled around its vertical centre at y 157.
        if (this.bar_type == Dangeon.BAR_T_GARD)
        {
            num4 = 11;
        }
        if (this.bar_basebar_h > 0)
        {
            num2 = num2 + this.img_bar[num4].getHeight() / 2 - this.bar_basebar_h / 2;
        }
        if (this.bar_basebar_h == this.img_bar[num4].getHeight())
        {
            tDd.drawImage(this.g, this.img_bar[num4], num3, num2);
        }
        else
        {
            if (this.bar_basebar_h > 0)
            {
                tDd.drawScaledImage(this.g, this.img_bar[num4], num3, num2, this.img_bar[num4].getWidth(), this.bar_basebar_h);
            }
        }
        // The next symbol to hit is shown at the left, then every active icon is drawn or
        // animated.
        if (this.bar_s == 2 && this.bar_s2 == 1)
        {
            if (this.bar_icon_index < this.bar_icon.Length)
            {
                tDd.drawImage(this.g, this.img_bar[1], 5, 162, 32 * this.bar_icon[this.bar_icon_index][3], 32, 32, 32);
            }
            for (int i = 0; i < this.bar_icon.Length; i++)
            {
                if (this.bar_icon[i][2] == 1)
                {
                    if (this.bar_icon[i][4] == 0)
                    {
                        tDd.drawImage(this.g, this.img_bar[1], this.bar_icon[i][0], this.bar_icon[i][1], 32 * this.bar_icon[i][3], 0, 32, 32);
                    }
                    else
                    {
                        // A hit icon grows by 4 pixels and fades by 20% per step. After 5 steps it
                        // deactivates.
                        tDd.setAlpha(this.img_bar[1], 1f - 0.2f * this.bar_icon[i][4]);
                        tDd.drawScaledImage(this.g, this.img_bar[1], this.bar_icon[i][0] - this.bar_icon[i][4] * 2, this.bar_icon[i][1] - this.bar_icon[i][4] * 2, 32 + this.bar_icon[i][4] * 4, 32 + this.bar_icon[i][4] * 4, 32 * this.bar_icon[i][3], 0, 32, 32);
                        tDd.setAlpha(this.img_bar[1], 1f);
                        this.bar_icon[i][4] += Etc.getFrameIncrement();
                        if (this.bar_icon[i][4] > 5)
                        {
                            this.bar_icon[i][2] = 0;
                        }
                    }
                    // Only icons not yet hit keep moving left by bar_icon_speed per frame.
                    if (this.bar_icon[i][4] == 0)
                    {
                        this.bar_icon[i][0] -= this.bar_icon_speed * Etc.getFrameIncrement();
                    }
                    // An icon that reaches x −11 without being hit is passed over with no points,
                    // which counts as 0 in the average.
                    if (this.bar_icon[i][0] <= -11)
                    {
                        this.bar_icon[i][2] = 0;
                        this.bar_icon_index++;
                    }
                }
            }
        }
        if (this.bar_sankaku)
        {
            tDd.drawImage(this.g, this.img_bar[2], 16, 155);
        }
        // The last icon's score floats above the bar for 7 frames at 1.5× size, shifted left by a
        // width chosen from its digit count.
        if (this.bar_icon_ef_point_c > 0)
        {
            int num5 = 13;
            if (this.bar_icon_ef_point < 10f)
            {
                num5 = 4;
            }
            else
            {
                if (this.bar_icon_ef_point < 100f)
                {
                    num5 = 9;
                }
            }
            tDd.drawImageNumScale(this.g, this.img_bar[5], this.bar_icon_ef_point, 21 - num5, 144 - (7 - this.bar_icon_ef_point_c), 1.5f);
            this.bar_icon_ef_point_c -= Etc.getFrameIncrement();
        }
        if (this.bar_rank_x > 0)
        {
            tDd.drawImage(this.g, this.img_bar[6], this.bar_rank_x, 148);
        }
        if (this.bar_ranka_x > 0)
        {
            tDd.drawImage(this.g, this.img_bar[7], this.bar_ranka_x, 148, this.bar_rank * 9, 0, 9, 8);
        }
        if (this.bar_subbar_x > 0)
        {
            tDd.drawImage(this.g, this.img_bar[8 + this.bar_type], this.bar_subbar_x, 170);
        }
        // Result digits are 14 pixels wide, and the trailing image is placed after 1, 2 or 3
        // digits.
        if (this.bar_s == 2 && this.bar_s2 == 3)
        {
            int num6 = this.bar_icon_point / this.bar_icon.Length;
            tDd.drawImageNum(this.g, this.img_bar[3], num6, this.bar_result_x, 167);
            int num7 = 42;
            if (num6 < 10)
            {
                num7 = 14;
            }
            else
            {
                if (num6 < 100)
                {
                    num7 = 28;
                }
            }
            tDd.drawImage(this.g, this.img_bar[4], this.bar_result_x + num7 + 2, 173);
            // The result slides in from x 240 in steps of 200/num8. With num8 = 4 it goes 240,
            // 190, 140, 90, then snaps to 40 once at or below 50.
            int num8 = 4 / Etc.getFrameIncrement();
            if (num8 < 1)
            {
                num8 = 1;
            }
            if (this.bar_result_x > 40)
            {
                this.bar_result_x -= 200 / num8;
                if (this.bar_result_x <= 50)
                {
                    this.bar_result_x = 40;
                }
            }
        }
    }

    /// <summary>
    /// Prepares the bar for the current battle. It computes a rank 0–7 from equipment and level,
    /// derives icon count, speed, spacing and how many symbols can appear, and creates the icon
    /// rows.
    /// </summary>
    private void makeActionBarIcon()
    {
        // The base rank comes from the sword's column 27 for attack, the shield's column 26 (or 4
        // with no shield) for guard and the skill's column 10 for magic.
        if (this.bar_type == Dangeon.BAR_T_ATTACK)
        {
            this.bar_rank = this.l.getItem(this.gd.p.equipSword, 27);
        }
        else
        {
            if (this.bar_type == Dangeon.BAR_T_GARD)
            {
                if (this.gd.p.equipShield == null)
                {
                    this.bar_rank = 4;
                }
                else
                {
                    this.bar_rank = this.l.getItem(this.gd.p.equipShield, 26);
                }
            }
            else
            {
                if (this.bar_type == Dangeon.BAR_T_MAGIC)
                {
                    this.bar_rank = this.l.getSkill(this.gd.p.skillID, 10);
                }
            }
        }
        int lvF = this.gd.getLvF(this.gd.dangeonF);
        // Every 5 levels the player is below the floor's level cost one rank. A base of 5 with
        // floor level 30 and player level 20 gives 3.
        this.bar_rank -= (lvF - this.gd.p.lv) / 5;
        if (this.bar_rank < 0)
        {
            this.bar_rank = 0;
        }
        else
        {
            if (this.bar_rank > 7)
            {
                this.bar_rank = 7;
            }
        }
        // A chance of +2 is tried first, then +1, from sword columns 23/22 or shield columns
        // 21/20. The result is capped at 7.
        if (this.bar_type == Dangeon.BAR_T_ATTACK)
        {
            if (tCw.kakuritu(this.l.getItem(this.gd.p.equipSword, 23)))
            {
                this.bar_rank += 2;
            }
            else
            {
                if (tCw.kakuritu(this.l.getItem(this.gd.p.equipSword, 22)))
                {
                    this.bar_rank++;
                }
            }
        }
        else
        {
            if (this.bar_type == Dangeon.BAR_T_GARD && this.gd.p.equipShield != null)
            {
                if (tCw.kakuritu(this.l.getItem(this.gd.p.equipShield, 21)))
                {
                    this.bar_rank += 2;
                }
                else
                {
                    if (tCw.kakuritu(this.l.getItem(this.gd.p.equipShield, 20)))
                    {
                        this.bar_rank++;
                    }
                }
            }
        }
        if (this.bar_rank > 7)
        {
            this.bar_rank = 7;
        }
        int num = 10;
        int[] array = new int[]{0, 1, 2, 3, 4};
        int num2 = 1;
        this.bar_icon_speed = 4;
        this.bar_icon_interval = 15;
        this.bar_icon_range = 2;
        int num3 = 3;
        int num4 = 7;
        int num5 = 12;
        int num6 = 10;
        int num7 = 15;
        int num8 = 2;
        int num9 = 6;
        // Higher ranks mean fewer icons: rank 7 gives 3, rank 3 gives 5 and rank 0 gives 6.
        num = num3 + (int)((num4 - num3) / 8f * (7 - this.bar_rank));
        // The steps value rises from 10 to 11 with rank and is capped at 12 − gd.config_speed.
        // Speed is 32 divided by it, so 10 gives 3 pixels per frame and 11 gives 2.
        int num10 = num6 + (int)((num5 - num6) / 8f * this.bar_rank);
        if (num10 > num5 - this.gd.config_speed)
        {
            num10 = num5 - this.gd.config_speed;
        }
        this.bar_icon_speed = 32 / num10;
        // The base gap between icons is 8 + rank before Etc.getFrameIncrement.
        this.bar_icon_interval = Etc.getFrameIncrement(num7 - (7 - this.bar_rank));
        // The hit window starts at a width of 5 whatever the rank.
        this.bar_icon_range = num8 + (int)((num9 - num8) / 8f * 7f);
        // Only the first 8 − rank shuffled symbols are used, capped at 5, so rank 7 uses a single
        // symbol and rank 3 uses all five.
        num2 = 8 - this.bar_rank;
        if (num2 > array.Length)
        {
            num2 = array.Length;
        }
        // When the expected plain damage is at least 150% of the foe's max HP, or a guard faces
        // damage of at most 7% of the player's max HP, the bar shrinks to a single icon.
        if (this.bar_type == Dangeon.BAR_T_ATTACK)
        {
            if (this.skill2_base_enemy != null)
            {
                if (this.calcDamagePlayerToEnemy(this.gd.p, this.skill2_base_enemy, false) * 100 / this.skill2_base_enemy.hpMax >= 150)
                {
                    num = 1;
                }
            }
            else
            {
                if (this.calcDamagePlayerToEnemy(this.gd.p, this.gd.p.target[0], false) * 100 / this.gd.p.target[0].hpMax >= 150)
                {
                    num = 1;
                }
            }
        }
        else
        {
            if (this.bar_type == Dangeon.BAR_T_MAGIC)
            {
                if (this.skill2_base_enemy != null)
                {
                    if (this.calcDamagePlayerToEnemyByMagic(this.gd.p, this.skill2_base_enemy, false) * 100 / this.skill2_base_enemy.hpMax >= 150)
                    {
                        num = 1;
                    }
                }
                else
                {
                    if (this.calcDamagePlayerToEnemyByMagic(this.gd.p, this.gd.p.target[0], false) * 100 / this.gd.p.target[0].hpMax >= 150)
                    {
                        num = 1;
                    }
                }
            }
            else
            {
                if (this.bar_type == Dangeon.BAR_T_GARD)
                {
                    int num11 = 999999;
                    if (this.mapChara[this.buttle_me].skillID == 1)
                    {
                        num11 = this.calcDamageEnemyToPlayer(this.mapChara[this.buttle_me], this.gd.p, false);
                    }
                    else
                    {
                        num11 = this.calcDamageEnemyToPlayerByMagic(this.mapChara[this.buttle_me], this.gd.p, false);
                    }
                    if (num11 <= this.gd.p.hpMax * 0.07f)
                    {
                        num = 1;
                    }
                }
            }
        }
        // Ten random swaps shuffle which five symbols come first, so the allowed subset changes
        // from bar to bar.
        for (int i = 0; i < 10; i++)
        {
            int num12 = tCw.random(array.Length);
            int num13 = tCw.random(array.Length);
            int num14 = array[num12];
            array[num12] = array[num13];
            array[num13] = num14;
        }
        // Every icon starts inactive at x 150, y 162 with a random symbol from the allowed subset.
        this.bar_icon = Etc.newInt(num, 10);
        for (int i = 0; i < this.bar_icon.Length; i++)
        {
            this.bar_icon[i][0] = 150;
            this.bar_icon[i][1] = 162;
            this.bar_icon[i][3] = array[tCw.random(num2)];
        }
        this.bar_icon_index = 0;
        this.bar_icon_indexMake = 0;
        this.bar_icon_c = 0;
        this.bar_icon_point = 0;
    }

    /// <summary>
    /// Activates the next icon whenever the countdown reaches 0. The countdown is then reset to the
    /// icon's crossing time (32/speed) + random(interval) + 4, so at speed 3 that is 14 +
    /// random(interval) frames.
    /// </summary>
    private void moveActionBarIcon()
    {
        if (this.bar_icon_indexMake < this.bar_icon.Length && this.bar_icon_c == 0)
        {
            this.bar_icon[this.bar_icon_indexMake][2] = 1;
            this.bar_icon_indexMake++;
            int num = 32 / this.bar_icon_speed;
            this.bar_icon_c = num + tCw.random(this.bar_icon_interval) + 4;
        }
        this.bar_icon_c--;
    }

    /// <summary>
    /// Scores the frontmost unresolved icon for key x (0–3 in muki order, 4 for Select). A wrong
    /// key scores 0.
    /// </summary>
    private void actionBarKey(int x)
    {
        if (this.bar_icon_index >= this.bar_icon.Length)
        {
            return;
        }
        int num = 100;
        // The correct key scores by distance from the marker at x 21. The window starts at
        // ±range/2 and widens by one pixel per step, each step costing 10. An icon whose centre is
        // 5 pixels off with range 5 fails ±2, ±3 and ±4 and scores 70 at ±5.
        if (this.bar_icon[this.bar_icon_index][3] == x)
        {
            for (int i = this.bar_icon_range; i < 32; i += 2)
            {
                int num2 = this.bar_icon[this.bar_icon_index][0] + 16;
                int num3 = 21;
                if (num2 >= num3 - i / 2 && num2 <= num3 + i / 2)
                {
                    break;
                }
                num -= 10;
                if (num == 0)
                {
                    break;
                }
            }
        }
        else
        {
            num = 0;
        }
        // The icon starts its hit animation and the front moves to the next icon, so each icon can
        // be scored only once.
        this.bar_icon[this.bar_icon_index][4] = 1;
        this.actionBarPoint(num);
        this.bar_icon_index++;
        if (num == 100)
        {
            this.so.se(14);
            return;
        }
        if (num >= 90)
        {
            this.so.se(13);
            return;
        }
        if (num >= 80)
        {
            this.so.se(12);
            return;
        }
        this.so.se(11);
    }

    /// <summary>
    /// Adds x to the running total that drawBar averages, and shows it as a floating number for 7
    /// frames.
    /// </summary>
    private void actionBarPoint(int x)
    {
        this.bar_icon_point += x;
        this.bar_icon_ef_point = x;
        this.bar_icon_ef_point_c = 7;
    }

    /// <summary>
    /// Applies the item that gd.useItem holds, by its group2. The field is cleared first, so each
    /// item is applied once.
    /// </summary>
    private void useItem()
    {
        if (this.gd.useItem == null)
        {
            return;
        }
        Item item = this.gd.useItem;
        this.gd.useItem = null;
        this.mes(this.gd.p.name + Localize.GetLocalize("は") + this.l.getItemS(item, 1) + Localize.GetLocalize("を使った！"));
        if (item.group2 == 0)
        {
            int num = item.getP();
            this.mes(Localize.GetLocalize("HPが") + num + Localize.GetLocalize("回復した！"));
            this.pointMake(num, this.gd.p, PointSys.RECOVER);
            this.gd.p.recover(num);
            this.so.se(8);
        }
        else
        {
            if (item.group2 == 1)
            {
                int num = item.getP();
                this.mes(Localize.GetLocalize("SPが") + num + Localize.GetLocalize("回復した！"));
                this.gd.p.recoverSp(num);
            }
            else
            {
                // Group 2 has no effect here beyond the "used" message.
                if (item.group2 == 2)
                {
                }
                else
                {
                    if (item.group2 == 3)
                    {
                        this.mes(this.l.getItemS(item, 1) + Localize.GetLocalize("が辺りを明るく照らす！"));
                        // The lamp value is what drawDark reads to lower the darkness target.
                        this.gd.lamp = item.getP();
                    }
                    else
                    {
                        if (item.group2 == 4)
                        {
                            this.mes("痛い床が少し怖くなくなった！");
                            this.gd.poison = item.getP();
                            this.gd.poisonP = this.l.getItem(item, 20);
                        }
                        else
                        {
                            if (item.group2 == 5)
                            {
                                this.mes("アクションゲージの速度が上がった！");
                                // The boost lasts item power × 40 frame increments and is counted
                                // down in task while play is not stopped.
                                this.gd.p.m_acSpeedTime = item.getP() * 40;
                                this.gd.p.m_acSpeed = this.l.getItem(item, 20);
                            }
                            else
                            {
                                if (item.group2 == 6)
                                {
                                    // Item columns 19–24 give the raises for HP, SP and four
                                    // further stats. Each is scaled by item.getP, and only
                                    // positive results are announced and applied.
                                    string[] array = new string[]{ "HP", "SP", "力", "守", "魔", "探" };
                                    for (int i = 0; i < 6; i++)
                                    {
                                        int item3 = this.l.getItem(item, 19 + i);
                                        item3 = item.getP(item3);
                                        if (item3 > 0)
                                        {
                                            this.mes(Localize.GetLocalize(array[i]) + Localize.GetLocalize("が") + item3 + Localize.GetLocalize("上がった！"));
                                            this.gd.p.upPara(item3, i);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Static, so the chosen speed applies to every later dungeon instance. drawMes uses it as an
    /// index into both tables, which have 5 entries.
    /// </summary>
    public static void setTextSpeed(int x)
    {
        Dangeon.textspeed = x;
    }

    /// <summary>
    /// Message window state machine. 0 sets the timings, 1 opens the window and 2 loads up to two
    /// lines; 3 reveals them row by row, 4 closes the window and 5 finishes or reopens if more
    /// lines arrived.
    /// </summary>
    private void drawMes()
    {
        if (!this.on_mes)
        {
            return;
        }
        if (this.mes_s == 0)
        {
            this.mes_win_frame = Etc.getFrameIncrement(8 + this.textspeed_w_table[Dangeon.textspeed]);
            this.mes_mes_wait = Etc.getFrameIncrement(40 + this.textspeed_meswait_table[Dangeon.textspeed]);
            this.mes_wait = this.mes_win_frame;
            this.mes_s++;
        }
        else
        {
            // Width and height grow by integer fractions of the image each frame for mes_win_frame
            // frames, so the window reaches roughly full size just as mes_wait hits 0.
            if (this.mes_s == 1)
            {
                this.mes_w += this.img_sys[0].getWidth() / this.mes_win_frame;
                this.mes_h += this.img_sys[0].getHeight() / 2 / this.mes_win_frame;
                this.mes_wait--;
                if (this.mes_wait == 0)
                {
                    this.mes_s++;
                }
            }
            else
            {
                // An empty queue closes the window. Otherwise a one-line page leaves the second
                // row empty.
                if (this.mes_s == 2)
                {
                    if (this.mesList.size() > 0)
                    {
                        this.mesPP[0] = (string)this.mesList.elementAt(0);
                        this.mesList.removeElementAt(0);
                        if (this.mesList.size() > 0)
                        {
                            this.mesPP[1] = (string)this.mesList.elementAt(0);
                            this.mesList.removeElementAt(0);
                        }
                        this.mes_row = 0;
                        this.mes_wait = this.mes_mes_wait;
                        this.mes_s++;
                    }
                    else
                    {
                        this.mes_s = 4;
                        this.mes_wait = this.mes_win_frame;
                    }
                }
                else
                {
                    if (this.mes_s == 3)
                    {
                        if (this.mes_row < 2)
                        {
                            if (this.mes_wait == this.mes_mes_wait)
                            {
                                this.mesP[this.mes_row] = this.mesPP[this.mes_row];
                            }
                            // When more text is waiting, each row's wait is cut to half, so a
                            // 40-frame row lasts 20.
                            if (this.mesList.size() > 0 || (this.mes_row == 0 && this.mesPP[1].Length > 0))
                            {
                                if (this.mes_wait >= this.mes_mes_wait / 2)
                                {
                                    this.mes_wait = this.mes_mes_wait / 2;
                                }
                            }
                            this.mes_wait--;
                            if (this.mes_wait == 0)
                            {
                                this.mes_wait = this.mes_mes_wait;
                                this.mes_row++;
                                // An empty second row is skipped at once.
                                if (this.mes_row == 1 && this.mesPP[this.mes_row].Length == 0)
                                {
                                    this.mes_row++;
                                }
                            }
                        }
                        else
                        {
                            // After both rows the page is cleared and the machine returns to 2 to
                            // load the next page.
                            this.mesP[0] = string.Empty;
                            this.mesP[1] = string.Empty;
                            this.mesPP[0] = string.Empty;
                            this.mesPP[1] = string.Empty;
                            this.mes_s = 2;
                        }
                    }
                    else
                    {
                        if (this.mes_s == 4)
                        {
                            this.mes_w -= this.img_sys[0].getWidth() / this.mes_win_frame;
                            this.mes_h -= this.img_sys[0].getHeight() / 2 / this.mes_win_frame;
                            this.mes_wait--;
                            if (this.mes_wait == 0)
                            {
                                this.mes_s++;
                                this.mes_w = 0;
                                this.mes_h = 0;
                            }
                        }
                        else
                        {
                            // Lines queued while closing reopen the window from state 0.
                            if (this.mes_s == 5)
                            {
                                this.on_mes = false;
                                this.mes_s = 0;
                                if (this.mesList.size() > 0)
                                {
                                    this.on_mes = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The window image holds two halves: the lower half is drawn at 60% alpha as the
        // background and the upper half opaque over it.
        if (this.mes_s == 1 || this.mes_s == 4)
        {
            tDd.setAlpha(this.img_sys[0], 0.6f);
            tDd.drawScaledImage(this.g, this.img_sys[0], 10 + (this.img_sys[0].getWidth() - this.mes_w) / 2, 24 + (this.img_sys[0].getHeight() / 2 - this.mes_h) / 2, this.mes_w, this.mes_h, 0, this.img_sys[0].getHeight() / 2, this.img_sys[0].getWidth(), this.img_sys[0].getHeight() / 2);
            tDd.setAlpha(this.img_sys[0], 1f);
            tDd.drawScaledImage(this.g, this.img_sys[0], 10 + (this.img_sys[0].getWidth() - this.mes_w) / 2, 24 + (this.img_sys[0].getHeight() / 2 - this.mes_h) / 2, this.mes_w, this.mes_h, 0, 0, this.img_sys[0].getWidth(), this.img_sys[0].getHeight() / 2);
        }
        else
        {
            if (this.mes_s == 2 || this.mes_s == 3)
            {
                tDd.setAlpha(this.img_sys[0], 0.6f);
                tDd.drawImage(this.g, this.img_sys[0], 10, 24, 0, this.img_sys[0].getHeight() / 2, this.img_sys[0].getWidth(), this.img_sys[0].getHeight() / 2);
                tDd.setAlpha(this.img_sys[0], 1f);
                tDd.drawImage(this.g, this.img_sys[0], 10, 24, 0, 0, this.img_sys[0].getWidth(), this.img_sys[0].getHeight() / 2);
            }
        }
        // A newly revealed row is offset right by up to 4 pixels for its first frames.
        int x = 0;
        int x2 = 0;
        if (this.mes_row == 0)
        {
            if (this.mes_wait > this.mes_mes_wait - 5)
            {
                x = 5 - (5 - (this.mes_mes_wait - this.mes_wait));
            }
        }
        else
        {
            if (this.mes_row == 1 && this.mes_wait > this.mes_mes_wait - 5)
            {
                x2 = 5 - (5 - (this.mes_mes_wait - this.mes_wait));
            }
        }
        tDd.setColor(this.g, 255, 255, 255);
        tDd.drawString(this.g, this.mesP[0], 15 + x, 41);
        tDd.drawString(this.g, this.mesP[1], 15 + x2, 53);
        // The page icon bobs between two positions while text is showing.
        if (this.mes_s == 2 || this.mes_s == 3)
        {
            if (this.fc % 4 == 0)
            {
                this.mes_iconY++;
            }
            if (this.mes_iconY >= 2)
            {
                this.mes_iconY = 0;
            }
            tDd.drawImage(this.g, this.img_sys[1], (240 - this.img_sys[1].getWidth()) / 2, 59 + this.mes_iconY);
        }
    }

    /// <summary>
    /// Only queues the text. drawMes shows it over the following frames, so several calls in one
    /// frame appear as consecutive pages.
    /// </summary>
    public void mes(string str)
    {
        this.mesList.addElement(str);
        this.on_mes = true;
    }

    /// <summary>
    /// Pauses play and hands the steps object to steps(), which runs on following frames.
    /// </summary>
    private void stepsStart(MapItem mi)
    {
        this.steps_s = 1;
        this.stop = true;
        this.steps_ob = mi;
    }

    /// <summary>
    /// Steps interaction. A locked staircase asks to spend a matching key, then every staircase
    /// asks whether to go on or return home. Each prompt waits across frames by polling checkInfo,
    /// which is −1 until an answer exists.
    /// </summary>
    private void steps()
    {
        if (this.steps_s > 0)
        {
            // A lock level above 0 needs gd.haveKey to find a key for it; without one the player
            // is told it is locked and the interaction ends.
            if (this.steps_s == 1)
            {
                if (this.steps_ob.stepsLv > 0)
                {
                    this.gd.p.hukidashi(1);
                    this.steps_key = this.gd.haveKey(this.steps_ob.stepsLv);
                    if (this.steps_key != null)
                    {
                        this.steps_s = 2;
                    }
                    else
                    {
                        this.mes("カギがかかっている。");
                        this.steps_s = 99;
                    }
                }
                else
                {
                    this.steps_s = 10;
                }
            }
            else
            {
                if (this.steps_s == 2)
                {
                    this.mes("カギ付き階段だ！");
                    this.mes(this.l.getItemS(this.steps_key, 1) + "Lv" + this.steps_key.lv + Localize.GetLocalize("を使う？"));
                    string[] array = new string[]{ "はい", "いいえ" };
                    this.info(array);
                    this.steps_s++;
                }
                else
                {
                    // Answer 0 uses up the key and unlocks the stairs. Any positive answer,
                    // including a cancel, ends.
                    if (this.steps_s == 3)
                    {
                        int num = this.checkInfo();
                        if (num == 0)
                        {
                            this.gd.removeItemBag(this.steps_key);
                            this.steps_ob.unLock();
                            this.steps_s = 10;
                        }
                        else
                        {
                            if (num > 0)
                            {
                                this.steps_s = 99;
                            }
                        }
                    }
                    else
                    {
                        if (this.steps_s == 10)
                        {
                            this.faceHappy();
                            this.mes("次の階層に進む？");
                            string[] array2 = new string[]{ "進む", "ホームに戻る" };
                            this.info(array2);
                            this.steps_s++;
                        }
                        else
                        {
                            // Cancelling with Up, Down or num1 answers 2, one past the last
                            // choice, which ends without leaving. 0 continues to the next floor
                            // and 1 returns home, both through S_END.
                            if (this.steps_s == 11)
                            {
                                int num = this.checkInfo();
                                if (num == 2)
                                {
                                    this.steps_s = 99;
                                }
                                else
                                {
                                    if (num >= 0)
                                    {
                                        this.steps_s = 99;
                                        this.scene = Dangeon.S_END;
                                        if (num == 0)
                                        {
                                            this.owari_next = 0;
                                            this.so.se(10);
                                        }
                                        else
                                        {
                                            if (num == 1)
                                            {
                                                this.owari_next = 1;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (this.steps_s == 99)
                                {
                                    this.steps_s = 0;
                                    this.stop = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pauses play and hands the orb tile to orb(), which runs on following frames.
    /// </summary>
    private void orbStart(MapItem mi)
    {
        this.orb_s = 1;
        this.stop = true;
        this.orb_ob = mi;
    }

    /// <summary>
    /// Orb interaction. A filled socket only shows a message. Otherwise a matching orb from
    /// gd.haveOrb can be placed, which creates steps of the orb tile's level somewhere on the
    /// floor.
    /// </summary>
    private void orb()
    {
        if (this.orb_s <= 0)
        {
            return;
        }
        if (this.orb_s == 1)
        {
            if (this.orb_ob.orbOn)
            {
                this.mes("オーブがはめこまれている。");
                this.orb_s = 99;
            }
            else
            {
                this.orb_s = 10;
            }
        }
        else
        {
            if (this.orb_s == 10)
            {
                this.gd.p.hukidashi(1);
                this.orb_item = this.gd.haveOrb(this.orb_ob.orbLv);
                if (this.orb_item != null)
                {
                    this.orb_s = 20;
                }
                else
                {
                    this.mes("丸いくぼみのあるタイルだ。");
                    this.orb_s = 99;
                }
            }
            else
            {
                if (this.orb_s == 20)
                {
                    this.mes("丸いくぼみにオーブをはめれそうだ。");
                    this.mes(this.l.getItemS(this.orb_item, 1) + "Lv" + this.orb_item.lv + Localize.GetLocalize("を使う？"));
                    string[] array = new string[]{ "はい", "いいえ" };
                    this.info(array);
                    this.orb_s++;
                }
                else
                {
                    // A positive answer, including a cancel, ends without using the orb.
                    if (this.orb_s == 21)
                    {
                        int num = this.checkInfo();
                        if (num == 0)
                        {
                            this.gd.removeItemBag(this.orb_item);
                            this.orb_ob.setOrb();
                            this.makeSteps(this.orb_ob.stepsLv);
                            this.mes("どこかに階段が出現したようだ。");
                            this.orb_s = 99;
                        }
                        else
                        {
                            if (num > 0)
                            {
                                this.orb_s = 99;
                            }
                        }
                    }
                    else
                    {
                        if (this.orb_s == 99)
                        {
                            this.orb_s = 0;
                            this.stop = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the HUD: floor number and label top-left, centred score, face, HP/SP bars, action
    /// gauge and the current skill with its SP cost.
    /// </summary>
    private void drawGUI()
    {
        int num = 0;
        int num2 = 3;
        tDd.drawImage(this.g, this.img_gui[0], num, num2, 0, this.img_gui[0].getHeight() / 2, this.img_gui[0].getWidth(), this.img_gui[0].getHeight() / 2);
        tDd.drawImage(this.g, this.img_gui[0], num, num2, 0, 0, this.img_gui[0].getWidth(), this.img_gui[0].getHeight() / 2);
        // The floor label follows the digits at 7 pixels each, so floor 123 puts it at x 13 + 21.
        tDd.drawImageNum(this.g, this.img_gui[1], this.gd.dangeonF, num + 13, num2 + 4);
        string text = string.Empty + this.gd.dangeonF;
        int length = text.Length;
        tDd.drawImage(this.g, this.img_gui[2], num + 13 + 7 * length, num2 + 4);
        // Centred from the label width plus 6 pixels per score digit.
        text = string.Empty + this.gd.score;
        num = (240 - (this.img_gui[3].getWidth() + 6 * text.Length)) / 2;
        num2 = 7;
        tDd.drawImage(this.g, this.img_gui[3], num, num2);
        tDd.drawImageNum(this.g, this.img_gui[4], this.gd.score, num + this.img_gui[3].getWidth(), num2);
        tDd.drawImage(this.g, this.img_in_back, -5, 210);
        num = 1;
        num2 = 211;
        // Face 5 is normal, 6 shows at 10% HP or less and 7 at 0 HP. Damage (8) and happy (9)
        // timers override these, and happy wins because it is checked last.
        int num3 = 5;
        if (this.gd.p.hp == 0)
        {
            num3 = 7;
        }
        else
        {
            if (this.gd.p.hp * 100 / this.gd.p.hpMax <= 10)
            {
                num3 = 6;
            }
        }
        if (this.face_damage > 0)
        {
            num3 = 8;
            this.face_damage--;
        }
        if (this.face_happy > 0)
        {
            num3 = 9;
            this.face_happy--;
        }
        tDd.drawImage(this.g, this.img_gui[num3], num, num2);
        num = 41;
        num2 = 211;
        tDd.drawImage(this.g, this.img_gui[11], num, num2);
        tDd.drawImageNum(this.g, this.img_gui[4], this.gd.p.hp, num + 15, num2);
        tDd.drawImage(this.g, this.img_gui[12], num, num2 + 9);
        tDd.setColor(this.g, 0, 255, 0, 255);
        // Bars are 37 pixels at 100%, so 50 of 200 HP gives 25% and 9 pixels.
        if (this.gd.p.hp > 0)
        {
            tDd.fillRect(this.g, num + 1, num2 + 10, 37 * (this.gd.p.hp * 100 / this.gd.p.hpMax) / 100, 1);
        }
        tDd.drawImage(this.g, this.img_gui[13], num, num2 + 12);
        tDd.drawImageNum(this.g, this.img_gui[14], this.gd.p.sp, num + 12, num2 + 12);
        tDd.drawImage(this.g, this.img_gui[12], num, num2 + 18);
        tDd.setColor(this.g, 162, 255, 255, 255);
        if (this.gd.p.sp > 0)
        {
            tDd.fillRect(this.g, num + 1, num2 + 19, 37 * (this.gd.p.sp * 100 / this.gd.p.spMax) / 100, 1);
        }
        tDd.drawImage(this.g, this.img_gui[15], num, num2 + 21);
        // A full gauge pulses by varying the green and blue from 50 to 148 with fc. The level
        // number moves 3 pixels right when acLv is below 10.
        num3 = 0;
        if (this.gd.p.ac == 100)
        {
            num3 = this.fc % 50 * 2 + 50;
        }
        tDd.setColor(this.g, 255, num3, num3);
        if (this.gd.p.ac > 0)
        {
            tDd.fillRect(this.g, num + 1, num2 + 23, 35 * this.gd.p.ac / 100, 3);
        }
        if (this.gd.p.acLv >= 10)
        {
            num3 = 0;
        }
        else
        {
            num3 = 3;
        }
        tDd.drawImageNum(this.g, this.img_gui[14], this.gd.p.acNum, num + 39 + num3, num2 + 21);
        if (this.gd.p.skill == null)
        {
            return;
        }
        num = 206;
        num2 = 202;
        tDd.drawImage(this.g, this.img_gui[16], num, num2);
        tDd.drawImage(this.g, this.img_gui[17], num + (this.img_gui[16].getWidth() - this.img_gui[17].getWidth()) / 2, num2);
        int num4 = this.getSkillSp(this.gd.p);
        // The icon frame for the skill at skillPos is skill column 7 + 2 for magic; attack (1) and
        // steal (2) use frames 0 and 1.
        num3 = this.gd.p.skill[this.gd.p.skillPos];
        if (num3 >= 10)
        {
            num3 = this.l.getSkill(num3, 7) + 2;
        }
        else
        {
            num3--;
        }
        // After a skill change the name shows for about one second and the icon slides in as
        // gui_skillChange_x counts down to 0.
        if (this.gui_skillChange_wait > 0f)
        {
            this.gui_skillChange_wait -= Time.deltaTime;
            string text2 = "攻撃";
            if (this.gd.p.skillID == 2)
            {
                text2 = "盗む・探索";
            }
            else
            {
                if (this.gd.p.skillID >= 10)
                {
                    text2 = this.l.getSkillS(this.gd.p.skillID, 1);
                }
            }
            tDd.drawStringHuti(this.g, text2, num + this.gui_skillChange_x - text2.Length * 12 - 5, num2 + 36 - 7 - 1 + 4);
        }
        tDd.drawImage(this.g, this.img_gui[19], num + this.gui_skillChange_x, num2 + 2, this.img_gui[19].getWidth() / 9 * num3, 0, this.img_gui[19].getWidth() / 9, this.img_gui[19].getHeight());
        if (this.gui_skillChange_x > 0)
        {
            this.gui_skillChange_x--;
        }
        tDd.drawImage(this.g, this.img_gui[18], num - 2, num2 + 18);
        // The SP cost is drawn only for skills that cost something.
        if (num4 <= 0)
        {
            return;
        }
        tDd.drawImage(this.g, this.img_gui[20], num + 31 - 30 - 1, num2 + 36 - 7 - 1);
        tDd.drawImageNumSpace(this.g, this.img_gui[14], num4, num + 31 - 18 - 1, num2 + 36 - 7 - 1, 3);
    }

    /// <summary>
    /// The damage face shows for Etc.getFrameIncrement(20) frames.
    /// </summary>
    public void faceDamage()
    {
        this.face_damage = Etc.getFrameIncrement(20);
    }

    /// <summary>
    /// Also shows speech bubble 2 over the player.
    /// </summary>
    public void faceHappy()
    {
        this.face_happy = Etc.getFrameIncrement(20);
        this.gd.p.hukidashi(2);
    }

    public void effectLvup()
    {
        this.lvup_c = Etc.getFrameIncrement(30);
    }

    /// <summary>
    /// The two halves of the level-up image alternate every 4 values of fc. For the first 5 frames
    /// the image rises from y 110 to 105.
    /// </summary>
    private void drawLvup()
    {
        if (this.lvup_c <= 0)
        {
            return;
        }
        int width = this.img_sys[5].getWidth();
        int num = this.img_sys[5].getHeight() / 2;
        int num2 = 0;
        if (this.fc % 8 < 4)
        {
            num2 = 1;
        }
        int num3 = 5;
        if (30 - this.lvup_c < 5)
        {
            num3 = 30 - this.lvup_c;
        }
        tDd.drawImage(this.g, this.img_sys[5], (240 - width) / 2, 110 - num3, 0, num * num2, width, num);
        this.lvup_c--;
    }

    /// <summary>
    /// Only queues the character. bom() turns everything queued in one frame into a single
    /// animation.
    /// </summary>
    public void addBom(MapChara mc)
    {
        this.bom_v.addElement(mc);
    }

    /// <summary>
    /// Plays animation 9 at every queued character's screen centre and then empties the queue.
    /// </summary>
    public void bom()
    {
        if (this.bom_v.size() <= 0)
        {
            return;
        }
        int[][] array = Etc.newInt(this.bom_v.size(), 2);
        for (int i = 0; i < array.Length; i++)
        {
            int[] screenC = ((MapChara)this.bom_v.elementAt(i)).getScreenC();
            array[i][0] = screenC[0];
            array[i][1] = screenC[1];
        }
        this.bom_v.removeAllElements();
        this.anime.anime(9, array);
    }

    /// <summary>
    /// Opens a prompt with the given choices and resets the selection and answer, so checkInfo
    /// returns −1 until drawInfo finishes.
    /// </summary>
    private void info(string[] str)
    {
        this.info_c = 0;
        this.info_mes = str;
        this.info_s = 1;
        this.info_select = 0;
        this.info_selectEnd = -1;
    }

    /// <summary>
    /// A single-entry prompt closes by itself after 25 frame increments, and checkInfo then returns
    /// 0.
    /// </summary>
    private void info(string str)
    {
        string[] str2 = new string[]{ str };
        this.info(str2);
    }

    /// <summary>
    /// Hands out a finished answer only once, so pollers in steps() and orb() act on it a single
    /// time.
    /// </summary>
    private int checkInfo()
    {
        int val = this.info_selectEnd;
        if (this.info_selectEnd >= 0)
        {
            this.info_selectEnd = -1;
        }
        return val;
    }

    /// <summary>
    /// Draws the prompt band centred at y 120. It opens to 14 pixels, reads keys while open and
    /// shrinks before publishing the selection as info_selectEnd.
    /// </summary>
    private void drawInfo()
    {
        if (this.info_s <= 0)
        {
            return;
        }
        int num = 0;
        string[] array = new string[]{ string.Empty };
        // While opening, no text is drawn and the band grows by 3 pixels per step.
        if (this.info_s == 1)
        {
            if (this.info_c < 3)
            {
                num += 3 * this.info_c;
            }
            else
            {
                this.info_s = 2;
                this.info_c = -1;
            }
            this.info_c += Etc.getFrameIncrement();
        }
        else
        {
            if (this.info_s == 2)
            {
                num = 14;
                array = this.info_mes;
                if (array.Length == 1)
                {
                    this.info_c += Etc.getFrameIncrement();
                    if (this.info_c > 25)
                    {
                        this.info_c = 0;
                        this.info_s = 3;
                    }
                }
                else
                {
                    // Select confirms the highlighted choice, and Left/Right move the selection
                    // with wrap-around.
                    if (this.keys.Select())
                    {
                        this.info_s = 3;
                    }
                    else
                    {
                        if (this.keys.Left())
                        {
                            this.info_select--;
                            if (this.info_select < 0)
                            {
                                this.info_select = this.info_mes.Length - 1;
                            }
                        }
                        else
                        {
                            if (this.keys.Right())
                            {
                                this.info_select++;
                                if (this.info_select >= this.info_mes.Length)
                                {
                                    this.info_select = 0;
                                }
                            }
                            else
                            {
                                // Up, Down or num1 cancel by selecting one past the last choice,
                                // so a two-choice prompt answers 2.
                                if (this.keys.Up() || this.keys.Down() || this.keys.num1())
                                {
                                    this.info_select = this.info_mes.Length;
                                    this.info_s = 3;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The selection is published only after the band has shrunk.
                if (this.info_s == 3)
                {
                    if (this.info_c < 3)
                    {
                        num += 12 - 3 * this.info_c;
                    }
                    else
                    {
                        this.info_s = 0;
                        this.info_c = -1;
                        this.info_selectEnd = this.info_select;
                    }
                    this.info_c += Etc.getFrameIncrement();
                }
            }
        }
        tDd.setColor(this.g, 61, 63, 66, 0.85f);
        tDd.fillRect(this.g, 0, 120 - num / 2, 240, num);
        int num2 = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (i == this.info_select)
            {
                tDd.setColor(this.g, 255, 255, 255);
            }
            else
            {
                tDd.setColor(this.g, 150, 150, 150);
            }
            // Choices are laid out left to right, 12 pixels per character plus 10. A two-character
            // first choice puts the second at x 44.
            if (i == 0)
            {
                num2 = 10;
            }
            else
            {
                if (i > 0)
                {
                    num2 += array[i - 1].Length * 12 + 10;
                }
            }
            tDd.drawString(this.g, array[i], num2, 125);
        }
    }
}
