/*
 * Plays a scripted story scene line by line from a per-language text file chosen by gd.storyID,
 * then hands control to the dungeon or home scene. Story.exe runs once per frame as a small state
 * machine: scene 0 loads and splits the script, scene 1 interprets commands until one needs to
 * wait, scene 2 waits on a key press, the message window, a blink or character animation, and
 * scene 99 picks the next scene. Each frame then draws the scrolling StoryBack, a shadow overlay,
 * an optional picture and credits, every StoryChara, the message window from drawMes and a white
 * blink flash. StoryChara objects carry their own wait flag, which scene 2 polls to learn when
 * moves and jumps have finished.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class Story : commonMain {

    private tips_txt_load ttl = new tips_txt_load();

    /// <summary>
    /// Frame counter; drawMes uses it to animate the advance arrow.
    /// </summary>
    private int fc;
    /// <summary>
    /// Script phase for exe: 0 load, 1 interpret, 2 wait, 99 leave.
    /// </summary>
    private int scene;
    /// <summary>
    /// Script lines, and pos is the index of the next line to interpret.
    /// </summary>
    private string[] data;
    private int pos;

    /// <summary>
    /// Room for ten characters on stage, filled in order by chara commands; scC is the next free
    /// slot and getChara searches these slots by name.
    /// </summary>
    private StoryChara[] sc = new StoryChara[10];
    private int scC;
    /// <summary>
    /// Blink flash counter: 0 idle, positive while the flash runs, set to -1 once it has faded out.
    /// </summary>
    private int blinkC;
    private float blinkA;

    /// <summary>
    /// Message window, mouth pointer and advance-arrow images, loaded in that order in the
    /// constructor.
    /// </summary>
    private Image[] img_mes;
    /// <summary>
    /// Position index of the speaking character from StoryChara.getPosIndex; drawMes draws the
    /// mouth pointer only for values 1 to 3.
    /// </summary>
    private int mesKuti;
    private bool on_mes;
    /// <summary>
    /// Set by the credits command; once set, the credit lines are drawn on every remaining frame.
    /// </summary>
    private bool on_qualaria;

    private bool on_pic;
    private Image img_pic;

    /// <summary>
    /// Set by the keywait command; scene 2 holds until Select is pressed.
    /// </summary>
    private bool keywait;

    private Image img_backshadow;

    private StoryBack sback;

    /// <summary>
    /// Credit headings and entries; each one is replaced in place by its localized text when the
    /// credits command runs, and exe draws them by index 0 to 5.
    /// </summary>
    private string[] aoryustaff = new string[] { "-サウンド（BGM全部・SE大部分）-",
                                                "Sound Site A　様から拝借",
                                                "Sound Site B　様から拝借",
                                                "Sound Site C　様から拝借",
                                                "Sound Site D　様から拝借",
                                                "-製作-" };

    /**
　　 * コンストラクタ
　　 */
    public Story(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd,
            EvteDor.MySound so, Frame f) : base(s, gr, k, cv, gd, so, f) {
        // Only the right soft key is labelled; SOFT2 skips the whole story in exe.
        tDw.setSoftLabel(f, "", "ｽｷｯﾌﾟ");

        // Order matters: drawMes uses index 0 for the window, 1 for the mouth pointer and 2 for
        // the advance-arrow sprite sheet.
        string[] a = { "window", "kuti", "okuri" };
        img_mes = new Image[a.Length];
        for (int i = 0; i < img_mes.Length; i++) {
            img_mes[i] = tDd.load_image("img/story/" + a[i] + ".gif");
        }

        // 影
        img_backshadow = tDd.load_image("img/story/back/story_shadow.png");

        // 背景
        sback = new StoryBack(g, tDd);

        // サウンド
        so.bgm("story.mld");
    }

    /**
　　 * 実行
　　 */
    public void exe() {
        int i;
        string j = "";

        // Skipping jumps straight to scene 99, so the rest of the script is ignored and the next
        // scene is chosen on this frame.
        if (keys.SOFT2()) {
            //ソフトキー２で強制終了
            so.se(1);
            scene = 99;
        }

        if (scene == 0) {
            // テキスト読み込み
            Localize.Enable(false);
            string tale = LanguageData.GetTale();
            // The folder suffix comes from LanguageData.GetTale and the file name from gd.storyID,
            // so each language and each story has its own script file.
            j = ttl.load_txt("data/story"+tale+"/s" + gd.storyID + ".dat");
            // Each CRLF-separated line is one command.
            data = tCw.split(j, "\r\n");

            scene++;
        }
        if (scene == 1) {
            // Commands that change state at once (chara, face, pic, picoff, credits, bgm) run back
            // to back within one frame; mes, move, jump, blink and keywait set scene 2 and break,
            // so the lines after them wait.
            while (true) {
                // 最後まで読み込んだら終了
                if (pos >= data.Length) {
                    scene = 99;
                    break;
                }
                // A line has the form command:arg1,arg2; option stays null when there is no part
                // after the colon.
                string[] line_temp = tCw.split(data[pos], ":");

                // オプションがあったら取得
                string[] option = null;
                if (line_temp.Length > 1) {
                    option = tCw.split(line_temp[1], ",");
                }
                // pos advances before the command runs, so a waiting command is not run again when
                // scene returns to 1.
                pos++;

                // Only the command name is trimmed; the arguments are used exactly as split.
                line_temp[0] = line_temp[0].Trim();

                // キャラクタ登場
                if (line_temp[0].Equals("chara")) {
                    // option[0] is the character name and option[1] a position word resolved by
                    // StoryChara.getPos.
                    StoryChara sobj = new StoryChara(g, option[0], option[1]);
                    sc[scC] = sobj;
                    scC++;
                } else
                // メッセージを表示
                if (line_temp[0].Equals("mes")) {
                    StoryChara sobj = getChara(option[0]);
                    // An unknown speaker gives mouth index 0, so no mouth pointer is drawn.
                    if (sobj != null) {
                        mesKuti = sobj.getPosIndex();
                    } else {
                        mesKuti = 0;
                    }

                    i = 0;
                    j = option[1];
                    // The text is cut into pieces of 17 by MyWork.splitNum and then passed through
                    // splitNumAdjustment; each piece becomes one queued row for drawMes, which
                    // shows three rows per page.
                    string[] split = MyWork.splitNumAdjustment(MyWork.splitNum(j, 17));
                    foreach(string s in split) {
                        mes(s);
                    }
                    // Scene 2 ends this wait once drawMes has emptied the queue and closed the
                    // window.
                    on_mes = true; scene = 2; break;
                } else
                // キャラを移動する
                if (line_temp[0].Equals("move")) {
                    StoryChara sobj = getChara(option[0]);
                    // move sets the character's wait flag only if it actually has to travel, so
                    // moving to its current slot ends the wait on the next check.
                    sobj.move(option[1]);
                    scene = 2; break;
                } else
                // キャラを跳ねさせる
                if (line_temp[0].Equals("jump")) {
                    StoryChara sobj = getChara(option[0]);
                    sobj.jump();
                    scene = 2; break;
                } else
                // キャラの顔を変更する
                if (line_temp[0].Equals("face")) {
                    StoryChara sobj = getChara(option[0]);
                    sobj.setImage(tCw.parse(option[1]));
                } else
                // ウィンクする
                if (line_temp[0].Equals("blink")) {
                    // blinkC 1 starts the white flash drawn at the end of exe.
                    blinkC = 1; scene = 2; break;
                } else
                // ボタン待ち
                if (line_temp[0].Equals("keywait")) {
                    keywait = true; scene = 2; break;
                } else
                // 画像を読み込む
                if (line_temp[0].Equals("pic")) {
                    // The previous picture is disposed before the next one is loaded, so only one
                    // is held.
                    if (img_pic != null) {
                        img_pic.dispose();
                        img_pic = null;
                    }
                    img_pic = tDd.load_image("img/story/" + option[0] + ".gif");
                    on_pic = true;
                } else
                // 画像を消す
                if (line_temp[0].Equals("picoff")) {
                    // Only hides the picture; img_pic stays loaded until it is replaced.
                    on_pic = false;
                } else
                //エンドロールを流す
                if (line_temp[0].Equals("qualaria")) {
                    on_qualaria = true;

                    // Localization is switched on just long enough to translate each credit
                    // string, then off again for the rest of the script.
                    Localize.Enable(true);
                    for(int idx = 0; idx < aoryustaff.Length; idx++) {
                        aoryustaff[idx] = Localize.GetLocalize(aoryustaff[idx]);
                    }
                    Localize.Enable(false);
                } else
                // BGMを変更する
                if (line_temp[0].Equals("bgm")) {
                    so.bgm(option[0] + ".mld");
                }
            }
        }
        if (scene == 2) {
            // Waits are checked in priority order: keywait first, then the message window, then
            // blink, and only otherwise character animations.
            if (keywait) {
                if (keys.Select()) {
                    so.se(0);
                    keywait = false;
                    scene = 1;
                }
            } else {
                if (on_mes) {
                    // mesS returns to 0 only after drawMes has shown every queued row and shrunk
                    // the window.
                    if (mesS == 0 && mesV.size() == 0) {
                        on_mes = false;
                        scene = 1;
                    }
                } else {
                    if (blinkC > 0) {
                        if (blinkC == 0) {
                            scene = 1;
                        }
                    } else {
                        // Any character still moving or jumping keeps the script paused.
                        bool flag = false;
                        for (i = 0; i < sc.Length; i++) {
                            if (sc[i] != null) {
                                if (sc[i].wait) {
                                    flag = true;
                                }
                            }
                        }
                        if (!flag) {
                            scene = 1;
                        }
                    }
                }
            }
        }
        if (scene == 99) {
            // Restores the localization that scene 0 switched off.
            Localize.Enable(true);
            // 終了
            if (gd.storyToDangeon) {
                gd.storyToDangeon = false;
                sn.nextSene = Sene.DANGEON;
            } else {
                sn.nextSene = Sene.HOME;
            }
            // Returning skips all drawing on the exit frame.
            return;
        }

        // Draw order sets the layering: background, shadow, picture, credits, characters, message
        // window, then the blink flash on top.
        sback.draw(g, tDd);
        tDd.drawImage(g, img_backshadow, 0, 0);

        // 画像
        if (on_pic) {
            tDd.drawImage(g, img_pic, 0, 0);
        }

        // エンドロール
        if (on_qualaria) {
            tDd.setColor(g, 120, 140, 255);
            j = aoryustaff[0];
            // Centres the heading on the 240-pixel-wide screen, taking tCw.length2 as a count of
            // 6-pixel units; for a length of 20, x is (240 - 120) / 2 = 60.
            tDd.drawString(g, j, (240 - tCw.length2(j) * 6) / 2, 35);
            tDd.setColor(g, 255, 255, 255);
            // Each credit entry is followed 12 pixels lower by its second line.
            tDd.drawString(g, aoryustaff[1], 12, 50);
            tDd.drawString(g, "http://sound-a.example/index.htm", 12, 62);
            tDd.drawString(g, aoryustaff[2], 12, 85);
            tDd.drawString(g, "http://sound-b.example/", 12, 97);
            tDd.drawString(g, aoryustaff[3], 12, 120);
            tDd.drawString(g, "http://sound-c.example", 12, 132);
            tDd.drawString(g, aoryustaff[4], 12, 155);
            tDd.drawString(g, "http://sound-d.example/", 12, 167);
            tDd.setColor(g, 120, 140, 255);
            tDd.drawString(g, aoryustaff[5], 102, 182);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "QUALARIA", 105, 194);
        }

        // キャラ
        for (i = 0; i < sc.Length; i++) {
            if (sc[i] != null) {
                sc[i].draw();
            }
        }

        drawMes();

        // 目パチ
        if (blinkC > 0) {
            // While blinkC is below 10 the flash alpha rises by 0.1 per frame; after that it falls
            // by 0.1 per frame until it is 0.1 or less, and blinkC -1 ends the flash. With an
            // increment of 1, blinkC runs 1 to 9 and the alpha peaks near 0.9.
            if (blinkC < 10) {
                blinkA += 0.1f;
            } else {
                blinkA -= 0.1f;
                if (blinkA <= 0.1f) {
                    blinkC = -1;
                }
            }
            tDd.setColor(g, 255, 255, 255, blinkA);
            tDd.fillRect(g, 0, 0, 240, 240);
            blinkC += Etc.getFrameIncrement();
        }

        tCw.sleepWait(0);
        cVD.draw();
        tDd.unlock(g);

        fc += Etc.getFrameIncrement();
    }
#region 独自変数、メソッド
    /**
     * キャラクタオブジェクトを名前から取得する
     */
    private StoryChara getChara(string name) {
        // Returns the first character with that name, or null when none is on stage.
        for (int i = 0; i < sc.Length; i++) {
            if (sc[i] != null && sc[i].name.Equals(name)) {
                return sc[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Queue of message rows still to be shown; mesStock holds the up to three rows of the current
    /// page and mesP the part of each row typed out so far.
    /// </summary>
    private Vector mesV = new Vector();
    private string[] mesStock = new string[3];
    private string[] mesP = new string[3];
    /// <summary>
    /// Appends the rows to the queue in order.
    /// </summary>
    private void mes(string[] str) {
        for (int i = 0; i < str.Length; i++) {
            mesV.addElement(str[i]);
        }
    }

    /**
     * メッセージを登録
     */
    private void mes(string str) {
        string[] mesStr = { str };
        mes(mesStr);
    }

    /// <summary>
    /// mesRow and mesPos are the typing cursor; mesS is the window state (0 idle, 1 opening, 3 load
    /// page, 4 typing, 5 waiting for Select, 6 closing, 8 reset); mesWinH is the window scale from
    /// 0 to 1.
    /// </summary>
    private int mesRow;
    private int mesPos;
    private int mesS;
    private float mesWinH;
    private void drawMes() {
        // State 0 opens the window as soon as anything is queued.
        if (mesS==0) {
            if (mesV.size()>0) {
                mesS++;
            }
        } else if (mesS==1) {
            // Opening grows the scale by 0.2 per frame increment, so five steps of 1 reach full
            // size, then it goes straight to loading a page.
            mesWinH += 0.2f*Etc.getFrameIncrement();
            if (mesWinH >= 1) {
                mesS = 3;
                mesWinH = 1;
            }
        } else if (mesS==2) {
        } else if (mesS==3) {
            // Every page starts from empty strings, so the unused rows of a short final page stay
            // blank.
            mesP[0] = "";
            mesP[1] = "";
            mesP[2] = "";
            mesStock[0] = "";
            mesStock[1] = "";
            mesStock[2] = "";
            // With nothing left to show, the window starts closing.
            if (mesV.size() == 0) {
                mesS = 6;
            } else {
                for (int i = 0; i < 3; i++) {
                    if (mesV.size() > 0) {
                        mesStock[i] = (string)mesV.elementAt(0);
                        mesV.removeElementAt(0);
                    } else {
                        break;
                    }
                }
                // Typing restarts from the first character of the first row.
                mesS = 4;
                mesRow = 0;
                mesPos = 0;
            }
        } else if (mesS==4) {
            // Pressing Select while typing shows the whole page at once.
            if (keys.Select()) {
                so.se(0);
                for (int i = 0; i < 3; i++) {
                    mesP[i] = mesStock[i];
                }
                mesS = 5;
            } else {
                // Types as many characters as the frame increment on this frame.
                int p = Etc.getFrameIncrement();
                while (p>0) {
                    p--;
                    mesP[mesRow] += mesStock[mesRow].substring(mesPos, mesPos + 1);
                    mesPos++;

                    // At the end of a row, typing moves to the next one; the mesRow > 2 test runs
                    // first so mesStock is never indexed past its third row, and an empty row
                    // means the page had fewer than three rows.
                    if (mesPos >= mesStock[mesRow].Length) {
                        mesRow++;
                        mesPos = 0;

                        if (mesRow > 2 || mesStock[mesRow].Length == 0) {
                            mesS = 5; break;
                        }
                    }
                }
            }
        } else if (mesS==5) {
            if (keys.Select()) {
                so.se(0);
                mesS = 3;
            }
        } else if (mesS==6) {
            // Closing shrinks the scale by a fixed 0.2 per call; at 0.2 or less the window is
            // gone, and state 8 resets to 0 on the next call.
            mesWinH -= 0.2f;
            if (mesWinH <= 0.2f) {
                mesS = 8;
            }
        } else if (mesS==7) {
        } else if (mesS==8) {
            mesS = 0;
        }

        // ウィンドウ
        if (mesS >= 1 && mesS <= 7) {
            if (mesWinH < 1) {
                tDd.drawScaledImageC(g, img_mes[0],
                        8 + img_mes[0].getWidth() / 2,
                        163 + img_mes[0].getHeight() / 2, mesWinH);
            } else {
                tDd.drawImage(g, img_mes[0], 8, 163);
            }
        }

        // くち
        if (mesKuti > 0 && mesKuti < 4 && mesS >= 3 && mesS <= 5) {
            // Mouth pointer x for slots 1 to 3; for the right slot the image's right edge is
            // placed at 201.
            int[] draw_x = { 39, 112, 201 - img_mes[1].getWidth() };
            tDd.drawImage(g, img_mes[1], draw_x[mesKuti - 1], 154);
        }
        // 文字
        if (mesS >= 4 && mesS <= 5) {
            // Rows are drawn 12 pixels apart from y 179.
            tDd.setColor(g, 255, 255, 255);
            for (int i = 0; i < mesP.Length; i++) {
                tDd.drawString(g, mesP[i], 14, 179 + 12 * i);
            }
        }
        // おくり
        if (mesS == 5) {
            // The arrow image is a two-frame sheet laid side by side; fc % 6 switches the frame
            // every 3 counts.
            int img_index = 0;
            if (fc % 6 < 3) {
                img_index = 1;
            }
            tDd.drawImage(g, img_mes[2],
                        222, 199,
                        img_index*img_mes[2].getWidth()/2, 0,
                        img_mes[2].getWidth()/2, img_mes[2].getHeight());
        }
    }
#endregion
}

/**
 * 背景
 */
class StoryBack {

    /// <summary>
    /// Source of random numbers for tile choice.
    /// </summary>
    private MyWork w;
    /// <summary>
    /// Two tile sets; per_c and per_m hold a weight for each image at the same index.
    /// </summary>
    private Image[] img_tile_c = new Image[5];
    private Image[] img_tile_m = new Image[8];
    private int[] per_c = { 50, 40, 30, 30, 1 };
    private int[] per_m = {50, 50, 40, 30, 20, 10, 5, 1};

    /// <summary>
    /// Horizontal scroll speed in pixels per second, because Tile multiplies it by Time.deltaTime.
    /// </summary>
    private float speed = 75;

    private System.Collections.Generic.List<Tile> list_tile = new System.Collections.Generic.List<Tile>();

    public StoryBack(Graphics g, tips_Doja5_draw tDd) {
        w = new MyWork();
        for (int i = 0; i < img_tile_c.Length; i++) {
            img_tile_c[i] = tDd.load_image("img/story/back/c" + (i + 1) + ".gif");
        }
        for (int i = 0; i < img_tile_m.Length; i++) {
            img_tile_m[i] = tDd.load_image("img/story/back/m" + (i + 1) + ".gif");
        }

        // Runs 130 update steps with drawing turned off, so tiles already cover the screen when
        // the story first appears; predraw is static, so the flag is shared by every Tile.
        predraw = true;
        for (int i = 0; i < 130; i++) {
            draw(g, tDd);
        }
        predraw = false;
    }

    public void draw(Graphics g, tips_Doja5_draw tDd) {
        // 描画、削除
        for (int i = 0; i < list_tile.Count; i++) {
            list_tile[i].draw(g, tDd);
            if (list_tile[i].isDead()) {
                list_tile.RemoveAt(i);
                i--;
            }
        }

        // 追加
        makeNextTile();
    }

    private int makeNextTile_count;
    /// <summary>
    /// Adds a new column of 11 tiles only once the last tile added, in even row 10 that starts at x
    /// -56 and moves right, has passed x -26, which spaces columns about 30 pixels apart.
    /// </summary>
    private void makeNextTile() {
        if (list_tile.Count > 0) {
            if (list_tile[list_tile.Count - 1].x < -26) {
                return;
            }
        }

        for (int i = 0; i < 11; i++) {
            list_tile.Add(makeTile(i, makeNextTile_count));
        }
        // Numbers the columns; getTileImage uses its parity to alternate the tile type.
        makeNextTile_count++;
    }

    private Tile makeTile(int row, int makecount) {
        Image img = getTileImage(row, makecount);
        int x, y;

        // Rows are 32 pixels apart from y -56, so row 10 sits at y 264. Even rows enter from x -56
        // moving right and odd rows from x 264 moving left, so neighbouring rows scroll in
        // opposite directions.
        y = -56 + row * 32;
        float sp;
        if (row % 2 == 0) {
            x = -56;
            sp = speed;
        } else {
            x = 264;
            sp = -speed;
        }

        return new Tile(img, x, y, sp);
    }

    enum TileType { NONE, CHARA, MARK }
    /// <summary>
    /// Picks chara or mark images in a checkerboard by row and column parity, then keeps drawing a
    /// random index until w.kakuritu accepts the weight paired with that image.
    /// </summary>
    private Image getTileImage(int row, int makecount) {
        TileType type = TileType.NONE;
        while (true) {
            if (row % 2 == 0) {
                if (makecount % 2 == 0) {
                    type = TileType.CHARA;
                } else {
                    type = TileType.MARK;
                }
            } else {
                if (makecount % 2 == 0) {
                    type = TileType.MARK;
                } else {
                    type = TileType.CHARA;
                }
            }
            
            int i = 0;
            if (type==TileType.CHARA) {
                i = w.random(img_tile_c.Length);
                if (w.kakuritu(per_c[i])) {
                    return img_tile_c[i];
                }
            } else {
                i = w.random(img_tile_m.Length);
                if (w.kakuritu(per_m[i])) {
                    return img_tile_m[i];
                }
            }
        }
    }

    /// <summary>
    /// Static flag read by every Tile: while it is true, tiles move but are not drawn.
    /// </summary>
    private static bool predraw =true;
    class Tile {
        private Image img;
        public float x;
        public int y;
        private float speed;

        private bool dead;

        public Tile(Image img, int x, int y, float speed) {
            this.img = img;
            this.x = x;
            this.y = y;
            this.speed = speed;
        }

        public void draw(Graphics g, tips_Doja5_draw tDd) {
            if (!predraw) {
                tDd.drawImage(g, img, (int)x, y);
            }
            // Tiles move even while predraw is set, which is what lets the constructor's warm-up
            // fill the screen.
            x += speed * Time.deltaTime;
            // The bounds leave a margin beyond the 240-pixel view before the tile is marked for
            // removal by StoryBack.draw.
            if (x < -60 || x > 300) {
                dead = true;
            }
        }

        public bool isDead() {
            return dead;
        }
    }

}// StoryBack

public class StoryChara {

    /// <summary>
    /// True while a move or jump is in progress; Story polls it in scene 2.
    /// </summary>
    public bool wait;
    public int x;
    private int toX;

    private int speed = 15;

    public Image img;

    public string name = "";

    /// <summary>
    /// Screen x for the five position slots: 0 and 4 lie off the left and right edges, 1 to 3 are
    /// visible.
    /// </summary>
    private int[] pos = { -60, 20, 90, 160, 240 };

    private int jumpC;
    /// <summary>
    /// Height offsets for each jump frame, subtracted from the drawing y of 78, rising to 26 and
    /// falling back.
    /// </summary>
    private int[] jumpY = { 10, 17, 22, 25, 26, 25, 22, 17, 10 };

    private Graphics g;
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

    public StoryChara(Graphics g, string n, string p) {
        this.g = g;
        this.name = n;
        this.x = getPos(p);
        // toX starts equal to x, so a new character appears in place without moving.
        toX = x;
        setImage(1);
    }

    public void draw() {
        int j = 0;

        // ジャンプ
        if (jumpC > 0) {
            // jumpC counts frames from 1; once it passes the nine-entry table, the jump ends and
            // clears wait.
            wait = true;
            j = jumpY[jumpC - 1];
            jumpC += Etc.getFrameIncrement();
            if (jumpC > jumpY.Length) {
                jumpC = 0;
                wait = false;
            }
        }

        // 位置
        if (x != toX) {
            wait = true;
            if (x < toX) {
                x += speed * Etc.getFrameIncrement();
                if (x >= toX) {
                    x = toX;
                    wait = false;
                }
            } else if (x > toX) {
                x -= speed * Etc.getFrameIncrement();
                if (x <= toX) {
                    x = toX;
                    wait = false;
                }
            }
        }
        // Skipped when fully off screen, as at slots 0 and 4.
        if (x > -img.getWidth() && x < 240) {
            tDd.drawImage(g, img, x, 78 - j);
        }
    }

    public void setImage(int id) {
        // The old face image is disposed before the new one is loaded.
        if (img != null) {
            img.dispose();
            img = null;
        }
        // An unknown name gives an empty name part in the file path.
        img = tDd.load_image("img/story/face_" + getFileName() + "_" + id + ".gif");
    }

    public void move(string p) {
        toX = getPos(p);
        // wait is set only when the target differs from the current x.
        wait = x != toX;
    }

    public void jump() {
        wait = true;
        jumpC = 1;
    }

    /// <summary>
    /// Returns the slot index when x sits exactly on a slot; otherwise, as during a move, it falls
    /// back to 0.
    /// </summary>
    public int getPosIndex() {
        for (int i = 0; i < pos.Length; i++) {
            if (x == pos[i]) {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// The four position words map to slots 1 to 4; any other word falls back to slot 0 at x -60.
    /// </summary>
    private int getPos(string p) {
        int pi = 0;
        if (p.Equals("左")) {
            pi = 1;
        } else if (p.Equals("中央")) {
            pi = 2;
        } else if (p.Equals("右")) {
            pi = 3;
        } else if (p.Equals("右右")) {
            pi = 4;
        }
        return pos[pi];
    }

    /// <summary>
    /// Maps each known character name to its image file prefix; other names give an empty string.
    /// </summary>
    private string getFileName() {
        string name_txt = "";
        if (name.Equals("シロ")) {
            name_txt = "shiro";
        } else if (name.Equals("ロク")) {
            name_txt = "roku";
        } else if (name.Equals("ゼッド")) {
            name_txt = "zed";
        } else if (name.Equals("ププ")) {
            name_txt = "pupu";
        } else if (name.Equals("魔女")) {
            name_txt = "majo";
        } else if (name.Equals("レスト")) {
            name_txt = "rest";
        } else if (name.Equals("ルーア")) {
            name_txt = "rua";
        }
        return name_txt;
    }

}// StoryChara
