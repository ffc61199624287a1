/*
 * Runs the title screen: a three-item menu over an animated scroll map and speech-bubble display,
 * plus a small pop-up box used to confirm overwriting a save. Title.exe is called every frame;
 * scene 0 handles menu input, scene 1 waits for a notice box to close and then opens a two-choice
 * box, and scene 2 reads that box's result to start a new game or return to the menu. The pop-up
 * is driven by info, which sets its message and resets its state, drawInfo, which animates it and
 * takes input, and checkInfo, which hands over the chosen index once. Starting or continuing sets
 * a flag on gd and moves to the home scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using EvteDor;

public class Title : commonMain {

    /// <summary>
    /// Found by GameObject name in the scene and passed to Hukidashi.
    /// </summary>
    private My.GameData mgd;
    private Image img_select;
    /// <summary>
    /// select is the highlighted menu index, selectY the arrow's bob offset and fc the frame
    /// counter.
    /// </summary>
    private int select, selectY, anime, muki, fc;
    private string[] menu;

    // ロゴ、枠、画面
    int scene;
    private Image img_logo, img_window, img_front;

    private ScrollMap smap;
    /// <summary>
    /// Seconds left before the scroll map fades in.
    /// </summary>
    private float smap_fade_c = 3.0f;
    private bool smap_fade_ok;

    private Hukidashi hukidashi;

    /**
　　 * コンストラクタ
　　 */
    public Title(Sene s, Graphics gr, Keys k, commonVolumeDraw cv,
            GameData gd, EvteDor.MySound so, Frame f) : base(s, gr, k, cv, gd, so, f) {
        mgd = GameObject.Find("GameData").GetComponent<My.GameData>();

        /*
         *各項目を設定する 
         */
        // 項目無し:"", 項目有り:"文字"

        if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
        {
            //PC・Androidなら左ソフトキーに終了ボタン
            tDw.setSoftLabel(f, "終了", "");
        }
        else
        {
            // Other platforms show no soft-key labels, and exe ignores SOFT1 there.
            tDw.setSoftLabel(f, "", "");//ソフトキーのラベルを設定
        }

        img_select = tDd.load_image("img/select.gif");

        /*
         * メニューの文字を設定
         */
        menu = new string[3];
        menu[0] = "はじめから";
        menu[1] = "つづきから";
        menu[2] = "QUALARIA";

        // With a save present, the cursor starts on item 1.
        if (gd.saveari == 1) {
            select = 1;
        }

        // サウンド
        so.bgm("title.mp3");

        //ロゴ
        if (LanguageData.IsLaunguage(SystemLanguage.Chinese)) {
            // Chinese gets a logo file with the language suffix from LanguageData.GetTale; every
            // other language shares one logo.
            img_logo = tDd.load_image("img/title/titlelogo"+LanguageData.GetTale()+".png");
        } else {
            img_logo = tDd.load_image("img/title/titlelogo.png");
        }

        //枠
        img_window = tDd.load_image("img/title/window.png");

        //画面
        img_front = tDd.load_image("img/title/map/front1.gif");

        // スクロールマップ
        smap = new ScrollMap(g, tDd);

        hukidashi = new Hukidashi(mgd, new MyWork(), tDd, g);
    }

    /**
　　 * 実行
　　 */
    public void exe() {
        // ソフトキー１で終了
        if (keys.SOFT1()) {
            // SOFT1 exits only on the same platforms that got the label.
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                keys.reset();
                sn.nextSene = sn.END;
                return;
            }

        }

        // シーン0 - 基本処理
        if (scene == 0) {
            if (keys.Select()) {
                so.se(0);
                if (select == 0) {
                    // Starting over with a save present asks first; without a save the game starts
                    // at once.
                    if (gd.saveari == 1) {
                        scene = 1;
                        info("今あるセーブデータは消えます！");
                    } else {
                        newgame();
                        return;
                    }
                } else if (select == 1) {
                    // Item 1 does nothing when there is no save.
                    if (gd.saveari == 1) {
                        gd.tudukikara = true;
                        keys.reset();
                        sn.nextSene = Sene.HOME;
                        return;
                    }
                } else
                if (select == 2) {
                    tips_Doja3_http h = new tips_Doja3_http();
                    // Opens a web page in the browser, with a separate address when MyWork.isPhone
                    // returns true.
                    if (MyWork.isPhone())
                    {
                        h.browser("https://qualaria.net/m/");
                    }
                    else
                    {
                        h.browser("https://qualaria.net");
                    }
                }
            }

            if (keys.Up()) {
                so.se(2);
                // Up and Down wrap around the three items.
                select--;
                if (select < 0) {
                    select = menu.Length - 1;
                }
            } else if (keys.Down()) {
                so.se(2);
                select++;
                if (select == menu.Length) {
                    select = 0;
                }
            }
        } else if (scene == 2) {
            // checkInfo gives -1 while the box is open, 0 for the first choice and 1 or 2
            // otherwise; 2 comes from cancelling with Up or Down in drawInfo.
            int i = checkInfo();
            if (i == 0) {
                newgame();
                return;
            } else if (i > 0) {
                scene = 0;
            }
        }

        // Scene 1 waits for the notice box to close; its result is ignored and the two-choice box
        // opens.
        if (scene == 1 && checkInfo() >= 0) {
            string[] mes = { "はい", "いいえ" };
            // info resets info_select to 1, so the second choice is highlighted first and a bare
            // Select goes back to the menu.
            info(mes);
            scene++;
        }

        if (smap_fade_ok == false) {
            // Counts down 3 seconds of real time, then calls smap.fadein once.
            smap_fade_c -= Time.deltaTime;
            if (smap_fade_c <= 0) {
                smap.fadein();
                smap_fade_ok = true;
            }
        }

        smap.draw();
        hukidashi.draw();

        // 画面の描画
        tDd.flipX(g);
        tDd.drawImage(g, img_front, 0, 0);
        tDd.flipReset(g);
        tDd.drawImage(g, img_front, 240 - img_front.getWidth(), 0);

        // ロゴ
        tDd.drawImage(g, img_logo, (240 - img_logo.getWidth()) / 2, 5);

        // メニュー画面
        tDd.drawImage(g, img_window, (240 - img_window.getWidth()) / 2, 185);

        // 項目
        tDd.setColor(g, 255, 255, 255);

        for (int i = 0; i < menu.Length; i++) {
            // Each item is centred using 6 pixels per tCw.length2 unit; rows are 12 pixels apart
            // from y 200.
            tDd.drawString(g, menu[i], (240 - tCw.length2(menu[i]) * 6) / 2, 200 + i * 12);
        }

        // ▼
        if (fc % 3 == 0) {
            selectY++;
        }
        if (selectY == 3) {
            selectY = 0;
        }

        // 選択矢印
        tDd.drawImage(g, img_select, (240 - tCw.length2(menu[select]) * 6) / 2 - img_select.getWidth(), 200 - img_select.getHeight() + select * 12 + selectY);

        // copy
        tDd.setColor(g, 0, 0, 0, 0.5f);
        tDd.fillRect(g, 0, 228, 240, 20);
        tDd.setColor(g, 140, 210, 255);
        tDd.drawString(g, "c2013 2016 QUALARIA", 72, 239);        

        // 情報
        drawInfo();

        // 音量調整
        cVD.draw();

        // 終わり
        tDd.unlock(g);
        tCw.sleepWait(0);
        fc++;
    }

    /*
     * ゲームスタート用に初期化し、ホームへ
     */
    private void newgame() {
        gd.hajimekara = true;

        // ゲームスタートの処理、initへ行っても大丈夫な用にする
        keys.reset();

        sn.nextSene = Sene.HOME;
    }

    #region ユーザー変数、メソッド
    /// <summary>
    /// Opens the box: state 1 starts the opening animation and info_selectEnd -1 marks that there
    /// is no result yet.
    /// </summary>
    private void info(string[] str) {
        info_c = 0;
        info_mes = str;
        info_s = 1;
        info_select = 1;
        info_selectEnd = -1;
    }
    private void info(string str) {
        string[] mes = { str };
        info(mes);
    }

    private int info_s, info_c, info_select = 1, info_selectEnd = -1;
    private string[] info_mes = new string[]{ "" };
    // 情報ボックス呼び出し有り:0或いはそれ以上, 無し:-1
    private int checkInfo() {
        // Returns the result only once: a value of 0 or more is cleared back to -1 after being
        // read.
        int sl = info_selectEnd;
        if (info_selectEnd >= 0) {
            info_selectEnd = -1;
        }
        return sl;
    }

    // 情報ボックス
    private void drawInfo() {
        // info_s is 0 hidden, 1 opening, 2 shown and taking input, 3 closing; the box height y
        // goes 0, 3, 6 while opening, is 14 when open and goes 12, 9, 6 while closing.
        if (info_s > 0) {
            int y = 0;
            string[] mes = { "" };

            if (info_s == 1) {
                if (info_c < 3) {
                    y += 3 * info_c;
                } else {
                    info_s++;
                    info_c = -1;
                }
                info_c++;
            } else if (info_s == 2) {
                y = 14;
                mes = info_mes;
                // A single message closes on Select without a sound; a choice list moves with Left
                // and Right, wrapping at both ends, confirms with Select and cancels with Up or
                // Down by setting info_select past the last index.
                if (mes.Length == 1) {
                    if (keys.Select()) {
                        info_c = 0;
                        info_s++;
                    }
                } else {
                    if (keys.Select()) {
                        so.se(0);
                        info_s = 3;
                    } else if (keys.Left()) {
                        so.se(2);
                        info_select--;
                        if (info_select < 0) {
                            info_select = info_mes.Length - 1;
                        }
                    } else if (keys.Right()) {
                        so.se(2);
                        info_select++;
                        if (info_select >= info_mes.Length) {
                            info_select = 0;
                        }
                    } else if (keys.Up() || keys.Down()) {
                        so.se(1);
                        info_select = info_mes.Length;
                        info_s = 3;
                    }
                }
            } else if (info_s == 3) {
                if (info_c < 3) {
                    y += 12 - 3 * info_c;
                } else {
                    // The chosen index is published for checkInfo only on the final closing step.
                    info_s = 0;
                    info_c = -1;
                    info_selectEnd = info_select;
                }
                info_c++;
            }

            // ボックス
            tDd.setColor(g, 70, 70, 70);
            // The box is centred vertically on y 120.
            tDd.fillRect(g, 0, 120 - y / 2, 240, y);

            // 項目
            int width = 0;
            for (int i = 0; i < mes.Length; i++) {
                // A single message is always bright; in a list only the selected choice is.
                if (i == info_select || mes.Length == 1) {
                    tDd.setColor(g, 255, 255, 255);
                } else {
                    tDd.setColor(g, 150, 150, 150);
                }

                // Choices are laid out left to right from x 10, each starting 10 pixels after the
                // previous one at 12 pixels per character; two two-character choices land at x 10
                // and 44.
                if (i == 0) {
                    width = 10;
                } else if (i > 0) {
                    width += mes[i - 1].Length * 12 + 10;
                }
                tDd.drawString(g, mes[i], width, 125);
            }
        }
    }
    #endregion

}
