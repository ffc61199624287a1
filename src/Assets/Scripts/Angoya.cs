/*
 * Runs the password-exchange screen. Each exe call advances a small state machine in shop_pass,
 * which reads input and draws the frame in the same call. Cursor moves over a 6x10 kana grid build
 * a password of up to 15 characters. On submit, AngoYaLib checks the password, and GameData then
 * grants an item or gold and records the redemption. A face with a speech bubble reacts to each
 * outcome with a short jump animation and otherwise cycles idle lines on a timer. The exit state
 * releases the loaded images and clears on, after which exe does nothing and isEnd reports true.
 */
using System;

public class Angoya : HomeSubBase
{
    private tips_Doja5_draw tDd = new tips_Doja5_draw();

    private tips_Doja3_work tDw = new tips_Doja3_work();

    private tips_CLDC1_work tCw = new tips_CLDC1_work();

    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

    /// <summary>
    /// Starts true and is cleared only by end(); exe skips all work once it is false, and isEnd
    /// returns its negation.
    /// </summary>
    private bool on = true;

    private MyWork w;

    private Graphics g;

    private EvteDor.MySound s;

    private GameData gd;

    private Keys k;

    private Library l;

    private commonVolumeDraw cv;

    private Image[] img;

    private int fc;

    /// <summary>
    /// Row index into help on the config screen; key() wraps it at both ends, so it stays within
    /// 0..help.Length-1.
    /// </summary>
    private int select;

    private string[] help;

    private Image img_q;

    private Image img_titlewindow;

    private Image img_angoyahukidashi;

    private Image img_zed;

    /// <summary>
    /// State of shop_pass: 0 loads resources, 1 takes input, 2 to 6 each show one message and
    /// return to 1, and 99 tears down and ends.
    /// </summary>
    private int shop_pass_sene;

    private int shop_pass_c;

    /// <summary>
    /// Frame counter for the cursor blink; shop_pass wraps it back to 0 after 999.
    /// </summary>
    private int shop_pass_anime;

    /// <summary>
    /// Cursor column 0..9 and row 0..5 (next field), clamped rather than wrapped; they index the
    /// input and display grids at the same cell.
    /// </summary>
    private int shop_pass_cX;

    private int shop_pass_cY;

    private string[] shop_pass_pass2;

    private int[] shop_pass_item;

    /// <summary>
    /// Input grid whose cells are appended to the password: six rows of ten cells. Empty cells
    /// append nothing, and the "OK" cell at row 5, column 9 submits instead of appending.
    /// </summary>
    private string[][] chara1 = new string[][]
    {
        new string[]
        {
            "ｱ",
            "ｲ",
            "ｳ",
            "ｴ",
            "ｵ",
            "ﾏ",
            "ﾐ",
            "ﾑ",
            "ﾒ",
            "ﾓ"
        },
        new string[]
        {
            "ｶ",
            "ｷ",
            "ｸ",
            "ｹ",
            "ｺ",
            "ﾔ",
            "ﾕ",
            "ﾖ",
            "ﾞ",
            "ﾟ"
        },
        new string[]
        {
            "ｻ",
            "ｼ",
            "ｽ",
            "ｾ",
            "ｿ",
            "ﾗ",
            "ﾘ",
            "ﾙ",
            "ﾚ",
            "ﾛ"
        },
        new string[]
        {
            "ﾀ",
            "ﾁ",
            "ﾂ",
            "ﾃ",
            "ﾄ",
            "ﾜ",
            "ｦ",
            "ﾝ",
            "ｰ",
            ""
        },
        new string[]
        {
            "ﾅ",
            "ﾆ",
            "ﾇ",
            "ﾈ",
            "ﾉ",
            "ｧ",
            "ｨ",
            "ｩ",
            "ｪ",
            "ｫ"
        },
        new string[]
        {
            "ﾊ",
            "ﾋ",
            "ﾌ",
            "ﾍ",
            "ﾎ",
            "ｬ",
            "ｭ",
            "ｮ",
            "",
            "OK"
        }
    };

    /// <summary>
    /// Display grid with the same layout as chara1; only this one is drawn, while the typed text
    /// comes from chara1 at the same coordinates.
    /// </summary>
    private string[][] chara2 = new string[][]
    {
        new string[]
        {
            "ア",
            "イ",
            "ウ",
            "エ",
            "オ",
            "マ",
            "ミ",
            "ム",
            "メ",
            "モ"
        },
        new string[]
        {
            "カ",
            "キ",
            "ク",
            "ケ",
            "コ",
            "ヤ",
            "ユ",
            "ヨ",
            "゛",
            "ﾟ"
        },
        new string[]
        {
            "サ",
            "シ",
            "ス",
            "セ",
            "ソ",
            "ラ",
            "リ",
            "ル",
            "レ",
            "ロ"
        },
        new string[]
        {
            "タ",
            "チ",
            "ツ",
            "テ",
            "ト",
            "ワ",
            "ヲ",
            "ン",
            "ー",
            ""
        },
        new string[]
        {
            "ナ",
            "ニ",
            "ヌ",
            "ネ",
            "ノ",
            "ァ",
            "ィ",
            "ゥ",
            "ェ",
            "ォ"
        },
        new string[]
        {
            "ハ",
            "ヒ",
            "フ",
            "ヘ",
            "ホ",
            "ャ",
            "ュ",
            "ョ",
            "　",
            "OK"
        }
    };

    /// <summary>
    /// Typed password, capped at 15 characters by the append check; cleared after a successful
    /// exchange and on exit.
    /// </summary>
    private string shop_pass_pass = string.Empty;

    private string shop_pass_itemName = string.Empty;

    private AngoYaLib angolib;

    public Image[] img_shop;

    /// <summary>
    /// Idle lines spoken by the face; index 0 is shown until the first timer expiry, and after that
    /// a line is picked at random.
    /// </summary>
    private string[] zed_text = new string[]
    {
        "ガハハ。このゲームはワシが暗号屋だ。",
        "暗号知ってたらいいもんと交換するぜ。",
        "暗号はAORYUのゲームでゲットできるぜ。",
        "暗号はこのゲームの中にも隠されてるぜ。",
        "暗号はゲームのクリアでたいていもらえるぜ。",
        "暗号は思わぬとこにも隠されてるぜ。",
        "このゲームだとタイトル画面に…",
        "残念だが、スマホ版は暗号が使えないぜ。ストア規約だぜ。"
    };

    /// <summary>
    /// Upper clamp for config_speed and divisor for the speed bar width in draw().
    /// </summary>
    private int abSpeedMax = 5;

    private int zed_index;

    private string[] zed_text_now;

    /// <summary>
    /// Seconds left before the next idle line; setZedText raises it to 5 so a reaction message
    /// stays up longer.
    /// </summary>
    private float zed_time = 3f;

    /// <summary>
    /// Upward pixel offsets for the jump, one entry per zed_jump_time step; 18 entries at 0.02 s
    /// play for about 0.36 s, and the falling runs 10..0, 7..0, 4..0 and so on give shrinking
    /// bounces.
    /// </summary>
    private int[] zed_jumpT = new int[]
    {
        10,
        7,
        4,
        2,
        0,
        7,
        5,
        2,
        0,
        4,
        2,
        0,
        3,
        1,
        0,
        2,
        1,
        0
    };

    private bool zed_jump_on;

    private int zed_jump_i;

    private float zed_jump_time_c;

    private float zed_jump_time = 0.02f;
    
    /// <summary>
    /// Loads only the header, face and bubble images here; the shop images are loaded later, by
    /// state 0 of shop_pass on its first call.
    /// </summary>
    public Angoya(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        this.l = gd.l;
        this.cv = cv;
        this.img_q = this.tDd.load_image("img/home/home_q.gif");
        this.img_titlewindow = this.tDd.load_image("img/home/home_titlewin.gif");
        this.img_angoyahukidashi = this.tDd.load_image("img/home/angoya_hukidashi.png");
        this.img_zed = this.tDd.load_image("img/story/face_zed_1.png");
        this.tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
        this.w = new MyWork();
    }
    
    /// <summary>
    /// One frame: shop_pass both handles input and draws, fc counts frames, and sleepWait runs
    /// last.
    /// </summary>
    public void exe()
    {
        if (!this.on)
        {
            return;
        }
        this.shop_pass(this.g);
        this.fc++;
        this.tCw.sleepWait(0);
    }

    private void end()
    {
        this.on = false;
    }

    public bool isEnd()
    {
        return !this.on;
    }
    
    /// <summary>
    /// Config-screen input. Up and Down wrap select through the help rows, and Right and Left
    /// change BGM volume, SE volume or config_speed (clamped to 0..abSpeedMax). SOFT1 or num1 calls
    /// end() but the rest of the same call still runs.
    /// </summary>
    private void key()
    {
        if (this.k.SOFT1() || this.k.num1())
        {
            this.end();
        }
        if (this.k.Up())
        {
            this.s.se(2);
            this.select--;
            if (this.select < 0)
            {
                // Wrapping example: with select at 0, Up moves it to the last help row.
                this.select = this.help.Length - 1;
            }
        }
        else if (this.k.Down())
        {
            this.s.se(2);
            this.select++;
            if (this.select >= this.help.Length)
            {
                this.select = 0;
            }
        }
        else if (this.k.Right())
        {
            this.s.se(0);
            if (this.select == 0)
            {
                this.s.volumeUpBgm();
            }
            else if (this.select == 1)
            {
                this.s.volumeUpSe();
            }
            else if (this.select == 2)
            {
                this.gd.config_speed++;
                if (this.gd.config_speed > this.abSpeedMax)
                {
                    this.gd.config_speed = this.abSpeedMax;
                }
            }
        }
        else if (this.k.Left())
        {
            this.s.se(0);
            if (this.select == 0)
            {
                this.s.volumeDownBgm();
            }
            else if (this.select == 1)
            {
                this.s.volumeDownSe();
            }
            else if (this.select == 2)
            {
                this.gd.config_speed--;
                if (this.gd.config_speed < 0)
                {
                    this.gd.config_speed = 0;
                }
            }
        }
    }
    
    private void task()
    {
    }

    /// <summary>
    /// Config screen: each setting is a dark 145-pixel track with a blue fill proportional to its
    /// value, and the cursor image moves 24 pixels per row.
    /// </summary>
    public void draw()
    {
        this.tDd.setColor(this.g, 72, 72, 72);
        this.tDd.fillRect(this.g, 0, 0, 240, 240);
        this.tDd.drawImage(this.g, this.img[0], 0, 2);
        this.tDd.setColor(this.g, 255, 255, 255);
        this.tDd.drawString(this.g, "コンフィグ", 3, 16);
        this.tDd.drawImage(this.g, this.img[1], 5, 55 + this.select * 24);
        this.tDd.setColor(this.g, 255, 255, 255);
        this.tDd.drawString(this.g, "BGM音量", 22, 67);
        this.tDd.setColor(this.g, 42, 42, 42);
        this.tDd.fillRect(this.g, 70, 57, 145, 10);
        this.tDd.setColor(this.g, 78, 119, 236);
        // Example: volumeBgm 50 gives 145 * 50 / 100 = 72 pixels after integer division.
        this.tDd.fillRect(this.g, 70, 57, 145 * this.s.volumeBgm / 100, 10);
        this.tDd.setColor(this.g, 255, 255, 255);
        this.tDd.drawString(this.g, "SE音量", 22, 91);
        this.tDd.setColor(this.g, 42, 42, 42);
        this.tDd.fillRect(this.g, 70, 81, 145, 10);
        this.tDd.setColor(this.g, 78, 119, 236);
        this.tDd.fillRect(this.g, 70, 81, 145 * this.s.volumeSe / 100, 10);
        this.tDd.setColor(this.g, 255, 255, 255);
        this.tDd.drawString(this.g, "AB速度", 22, 115);
        this.tDd.setColor(this.g, 42, 42, 42);
        this.tDd.fillRect(this.g, 70, 105, 145, 10);
        this.tDd.setColor(this.g, 78, 119, 236);
        // 145 / abSpeedMax is evaluated first: 145 / 5 = 29, so config_speed 3 fills 87 pixels and
        // 5 fills the full 145.
        this.tDd.fillRect(this.g, 70, 105, 145 / this.abSpeedMax * this.gd.config_speed, 10);
        this.tDd.drawImage(this.g, this.img[2], 3, 206);
        this.tDd.setColor(this.g, 255, 255, 255);
        // Help text longer than 18 characters is split once at character 18; everything after that
        // goes on the second line.
        if (this.help[this.select].Length <= 18)
        {
            this.tDd.drawString(this.g, this.help[this.select], 9, 223);
        }
        else
        {
            this.tDd.drawString(this.g, this.help[this.select].Substring(0, 18), 9, 223);
            this.tDd.drawString(this.g, this.help[this.select].Substring(18), 9, 235);
        }
        this.cv.draw();
        this.tDd.unlock(this.g);
    }

    public bool shop_pass(Graphics g)
    {
        // Stays true except in the exit state, which returns false before anything is drawn.
        bool result = true;
        bool drawScreen = true;
        bool showNotice = false;
        string noticeText = string.Empty;
        // Keys are resolved against chara1 even though chara2 is what appears on screen.
        string[][] keyChars = this.chara1;
        // State 0 runs once per entry: it loads both shop images, creates the checker, and falls
        // through to draw the first frame.
        if (this.shop_pass_sene == 0)
        {
            this.img_shop = new Image[2];
            this.img_shop[0] = this.tDd.load_image("img/home/shop_pass.gif");
            this.img_shop[1] = this.tDd.load_image("img/home/shop_notice.gif");
            this.shop_pass_sene++;
            this.angolib = new AngoYaLib();
        }
        else if (this.shop_pass_sene == 1)
        {
            if (this.k.Select())
            {
                this.s.se(0);
                // A submit needs a non-empty password and the cursor on "OK"; "OK" on an empty
                // password matches neither branch, so the press only plays the sound.
                if (this.shop_pass_pass.Length > 0 && keyChars[this.shop_pass_cY][this.shop_pass_cX].Equals("OK"))
                {
                    // On Android and iOS the password is never checked; state 6 shows the
                    // unavailable message.
                    if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                    {
                        this.shop_pass_sene = 6;
                    }
                    else
                    {
                        // A null result means the password is unknown, which leads to state 4.
                        Garage.ItemData itemData = this.angolib.checkAngo(this.shop_pass_pass);
                        if (itemData != null)
                        {
                            // Redemption is keyed by data_index, so a repeated password goes to
                            // state 3; a failing isHaveItem check goes to state 5 without granting
                            // anything.
                            if (!this.gd.angoya.isGot(itemData.data_index))
                            {
                                if (this.gd.isHaveItem())
                                {
                                    // ITEM entries put one of itemID into storage; any other type
                                    // adds item_para gold, and the message name becomes for
                                    // example "500ｺﾞｰﾙﾄﾞ" for 500.
                                    if (itemData.type == Garage.ItemData.ItemType.ITEM)
                                    {
                                        this.gd.addSoko2(new Item(this.gd, itemData.itemID, 1));
                                        this.shop_pass_itemName = this.gd.l.getItemS(itemData.itemID, 1);
                                    }
                                    else
                                    {
                                        this.gd.addGold(itemData.item_para);
                                        this.shop_pass_itemName = string.Empty + itemData.item_para + "ｺﾞｰﾙﾄﾞ";
                                    }
                                    // Marked only after the grant succeeds, which makes the isGot
                                    // check above refuse this password from then on.
                                    this.gd.angoya.got(itemData.data_index);
                                    this.shop_pass_sene = 2;
                                }
                                else
                                {
                                    this.shop_pass_sene = 5;
                                }
                            }
                            else
                            {
                                this.shop_pass_sene = 3;
                            }
                        }
                        else
                        {
                            this.shop_pass_sene = 4;
                        }
                    }
                }
                else if (this.shop_pass_pass.Length < 15 && keyChars[this.shop_pass_cY][this.shop_pass_cX].Length > 0 && !keyChars[this.shop_pass_cY][this.shop_pass_cX].Equals("OK"))
                {
                    // Appends only while under 15 characters and only for non-empty, non-"OK"
                    // cells; at length 14 one more character is accepted and later presses are
                    // ignored.
                    this.shop_pass_pass += keyChars[this.shop_pass_cY][this.shop_pass_cX];
                }
            }
            else if (this.k.num1() || this.k.SOFT1())
            {
                this.s.se(2);
                // Cancel only sets the exit state; the teardown runs on the next shop_pass call.
                this.shop_pass_sene = 99;
            }
            else if (this.k.num3())
            {
                this.s.se(2);
                if (this.shop_pass_pass.Length > 0)
                {
                    // num3 removes the last character and does nothing on an empty password.
                    this.shop_pass_pass = this.shop_pass_pass.Substring(0, this.shop_pass_pass.Length - 1);
                }
            }
            else if (this.k.UP())
            {
                this.s.se(2);
                // Cursor moves clamp at the grid edges (row 0..5, column 0..9) instead of
                // wrapping.
                this.shop_pass_cY--;
                if (this.shop_pass_cY < 0)
                {
                    this.shop_pass_cY = 0;
                }
            }
            else if (this.k.DOWN())
            {
                this.s.se(2);
                this.shop_pass_cY++;
                if (this.shop_pass_cY > 5)
                {
                    this.shop_pass_cY = 5;
                }
            }
            else if (this.k.LEFT())
            {
                this.s.se(2);
                this.shop_pass_cX--;
                if (this.shop_pass_cX < 0)
                {
                    this.shop_pass_cX = 0;
                }
            }
            else if (this.k.RIGHT())
            {
                this.s.se(2);
                this.shop_pass_cX++;
                if (this.shop_pass_cX > 9)
                {
                    this.shop_pass_cX = 9;
                }
            }
        }
        else if (this.shop_pass_sene == 2)
        {
            // States 2 to 6 each run for a single call: they show a reaction, play a sound and
            // return to input. Only success clears the password; the error states keep it so it
            // can be edited.
            this.setZedText("正解だ。" + this.shop_pass_itemName + "と交換だ。ほらよ！");
            this.s.se(0);
            this.shop_pass_pass = string.Empty;
            this.shop_pass_sene = 1;
        }
        else if (this.shop_pass_sene == 3)
        {
            this.setZedText("この暗号は前に交換済みだぜ。");
            this.s.se(0);
            this.shop_pass_sene = 1;
        }
        else if (this.shop_pass_sene == 4)
        {
            this.setZedText("その暗号は違うな。ガハハ。");
            this.s.se(0);
            this.shop_pass_sene = 1;
        }
        else if (this.shop_pass_sene == 5)
        {
            this.setZedText("鞄も倉庫もいっぱいだぜ。");
            this.s.se(0);
            this.shop_pass_sene = 1;
        }
        else if (this.shop_pass_sene == 6)
        {   
            this.setZedText("スマホ版は暗号が使えないぜ。");
            this.s.se(0);
            this.shop_pass_sene = 1;
        }
        else if (this.shop_pass_sene == 99)
        {
            // Releases both shop images and resets the password and cursor, so a later call starts
            // again at state 0 and reloads. It returns before drawing.
            for (int i = 0; i < this.img_shop.Length; i++)
            {
                this.img_shop[i].dispose();
            }
            this.shop_pass_pass = string.Empty;
            this.shop_pass_sene = 0;
            this.shop_pass_c = 0;
            drawScreen = false;
            this.shop_pass_cX = 0;
            this.shop_pass_cY = 0;
            result = false;
            this.end();
            return result;
        }
        if (drawScreen)
        {
            this.tDd.setColor(g, 50, 50, 60);
            this.tDd.fillRect(g, 0, 0, 240, 240);
            this.tDd.drawImage(g, this.img_titlewindow, 0, 2);
            this.tDd.setColor(g, 255, 255, 255);
            this.tDd.drawString(g, "暗号屋", 3, 18);
            this.tDd.setColor(g, 30, 30, 30);
            this.tDd.fillRect(g, 0, 225, 240, 16);
            this.tDd.drawImage(g, this.img_q, 1, 227);
            this.tDd.setColor(g, 255, 255, 255);
            this.tDd.drawString(g, "[3]削除 [キャンセル]終了", 12, 239);
            this.zed(30);
            // Centres the keyboard panel horizontally on the 240-pixel screen; only its top 141x94
            // region is drawn here, because the cursor sprites lie below it at y 94.
            int baseX = (240 - this.img_shop[0].getWidth()) / 2;
            int baseY = 103;
            this.tDd.drawImage(g, this.img_shop[0], baseX, baseY, 0, 0, 141, 94);
            string[][] dispChars = this.chara2;
            // Each row string is built up cell by cell and redrawn after every addition, so the
            // last draw shows the full row of ten cells.
            for (int i = 0; i < 6; i++)
            {
                string line = string.Empty;
                for (int j = 0; j < 10; j++)
                {
                    // An extra full-width space before column 5 visually splits each row into two
                    // blocks of five.
                    if (j == 5)
                    {
                        line += "　";
                    }
                    line += dispChars[i][j];
                    this.tDd.drawStringKage(g, line, baseX + 5, baseY + 18 + 12 + 12 * i);
                }
            }
            int cursorFrame = 0;
            // Blink: the counter modulo 8 gives frame 1 for values 0..3 and frame 0 for 4..7,
            // swapping every four frames.
            if (this.shop_pass_anime % 8 < 4)
            {
                cursorFrame = 1;
            }
            // 12 pixels per column plus 12 more for columns 5..9, matching the inserted gap; for
            // example column 6 gives 6 * 12 + 12 = 84.
            int cursorX = this.shop_pass_cX * 12;
            if (this.shop_pass_cX > 4)
            {
                cursorX += 12;
            }
            // Cursor sprite is cut from the shop image at y 94, x 0 or 12 depending on the blink
            // frame.
            this.tDd.drawImage(g, this.img_shop[0], baseX + 5 + cursorX, baseY + 20 + this.shop_pass_cY * 12, 12 * cursorFrame, 94, 12, 12);
            this.tDd.drawStringKage(g, this.shop_pass_pass, baseX + 26, baseY + 13);
        }
        if (showNotice)
        {
            this.shop_notice(g, this.img_shop[1], noticeText);
        }
        this.shop_pass_anime++;
        if (this.shop_pass_anime > 999)
        {
            this.shop_pass_anime = 0;
        }
        this.cv.draw();
        this.tDd.unlock(g);
        return result;
    }

    /// <summary>
    /// Centres img on the 240x240 screen and draws str with a shadow, inset 5 pixels from the
    /// image's left edge.
    /// </summary>
    public void shop_notice(Graphics g, Image img, string str)
    {
        int x = (240 - img.getWidth()) / 2;
        int y = (240 - img.getHeight()) / 2;
        this.tDd.drawImage(g, img, x, y);
        this.tDd.drawStringKage(g, str, x + 5, y + 12 + 1);
    }
    
    private void zed(int y)
    {
        int baseX = (240 - this.img_zed.getWidth() - this.img_angoyahukidashi.getWidth()) / 2;
        int jumpY = 0;
        // The current offset is applied before the index advances; the jump stops once the index
        // passes the last table entry.
        if (this.zed_jump_on)
        {
            jumpY = -this.zed_jumpT[this.zed_jump_i];
            this.zed_jump_time_c += UnityEngine.Time.deltaTime;
            if (this.zed_jump_time_c >= this.zed_jump_time)
            {
                this.zed_jump_time_c = 0f;
                this.zed_jump_i++;
                if (this.zed_jump_i >= this.zed_jumpT.Length)
                {
                    this.zed_jump_on = false;
                }
            }
        }
        this.tDd.drawImage(this.g, this.img_zed, baseX + this.img_angoyahukidashi.getWidth(), y + jumpY);
        this.tDd.drawImage(this.g, this.img_angoyahukidashi, baseX, y + 7);
        this.tDd.setColor(this.g, 255, 255, 255);
        // On the very first draw no text is set yet, so the first idle line is used; setZedText
        // also restarts the jump.
        if (this.zed_text_now == null)
        {
            this.setZedText(this.zed_text[0]);
        }
        for (int i = 0; i < this.zed_text_now.Length; i++)
        {
            this.tDd.drawString(this.g, this.zed_text_now[i], baseX + 5, y + 7 + 5 + 12 + 12 * i);
        }
        // When the timer runs out it is reset to w.random(3) + 3 seconds and a random idle line is
        // chosen; a reaction set by setZedText is replaced the same way once its 5 seconds pass.
        this.zed_time -= UnityEngine.Time.deltaTime;
        if (this.zed_time <= 0f)
        {
            this.zed_time = this.w.random(3) + 3;
            this.zed_index = this.w.random(this.zed_text.Length);
            this.zed_text_now = MyWork.splitNum(this.zed_text[this.zed_index], 9);
        }
    }

    /// <summary>
    /// Shows str for 5 seconds and restarts the jump from the first table entry.
    /// </summary>
    private void setZedText(string str)
    {
        this.zed_time = 5f;
        this.zed_text_now = MyWork.splitNum(str, 9);
        this.zed_jump_on = true;
        this.zed_jump_i = 0;
        this.zed_jump_time_c = 0f;
    }
}
