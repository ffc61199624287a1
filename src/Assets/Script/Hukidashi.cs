/*
 * Shows a speech bubble over the title map that fades in, holds two rows of text, fades out and
 * then sleeps before picking another line. draw() is both the renderer and the state machine: it
 * moves through IN, WAIT, OUT and SLEEP using a timer that only grows through addTime() at the end
 * of each draw() call, so the bubble stands still whenever draw() is not called. When a sleep
 * ends, nextHukidashi() picks a line from its table, filtered by gd.sd.playnum, and hands it to
 * setHukidashi(), which starts the cycle again.
 */
using UnityEngine;
using EvteDor;

class Hukidashi
{
    My.GameData gd;
    MyWork w;
    tips_Doja5_draw tDd;
    Graphics g;
    enum Scene
    {
        NONE,
        IN,
        TEXT,
        WAIT,
        OUT,
        SLEEP
    }
    /// <summary>
    /// The two rows shown in the bubble; setHukidashi() always fills both, leaving the second empty
    /// when the text splits into only one piece.
    /// </summary>
    string[] texts = new string[] { "", "" };
    Image img_window;
    float window_a;
    /// <summary>
    /// Starting in SLEEP, with the constructor's 30-second timer, delays the first bubble until 30
    /// seconds of draw() time have passed.
    /// </summary>
    Scene scene = Scene.SLEEP;
    float time;
    float count;
    public Hukidashi(My.GameData gd, MyWork w, tips_Doja5_draw tdd, Graphics g)
    {
        this.gd = gd;
        this.w = w;
        tDd = tdd;
        this.g = g;
        img_window = tdd.load_image("img/title/hukidashi.png");
        setTime(30);
    }
    public void setHukidashi(string text)
    {
        // Only the first two pieces returned by splitNumHankaku are kept; any further pieces are
        // never shown.
        string[] ss = MyWork.splitNumHankaku(text, 8);
        texts[0] = ss[0];
        if (ss.Length > 1)
        {
            texts[1] = ss[1];
        }
        else
        {
            texts[1] = "";
        }
        scene = Scene.IN;
        // setTime also resets count to 0, so the fade-in starts from alpha 0 on the next draw().
        setTime(0.2F);
    }
    void setTime(float x)
    {
        time = x;
        count = 0;
    }
    void addTime()
    {
        count += Time.deltaTime;
    }
    bool isTimeEnd()
    {
        if (count >= time) return true;
        return false;
    }
    public void draw()
    {
        switch (scene)
        {
            case Scene.IN:
                // Alpha ramps linearly with elapsed time: with time 0.2, a count of 0.1 gives 0.5.
                // Once it reaches 1, the bubble holds for 10 seconds.
                window_a = count / time;
                if (window_a >= 1)
                {
                    window_a = 1;
                    scene = Scene.WAIT;
                    setTime(10);
                }
                break;
            case Scene.TEXT:
                break;
            case Scene.WAIT:
                if (isTimeEnd())
                {
                    setTime(0.2F);
                    scene = Scene.OUT;
                }
                break;
            case Scene.OUT:
                // Mirror of the fade-in: a count of 0.05 out of 0.2 gives alpha 0.75.
                window_a = (time - count) / time;
                if (window_a <= 0)
                {
                    window_a = 0;
                    scene = Scene.SLEEP;
                    // The sleep lasts 5 seconds plus whatever w.random(20) returns.
                    setTime(5 + w.random(20));
                }
                break;
            case Scene.SLEEP:
                if (isTimeEnd())
                {
                    nextHukidashi();
                }
                break;
        }
        if (window_a > 0)
        {
            tDd.setAlpha(img_window, window_a);
            // Centres the window horizontally on the 240-pixel-wide screen.
            tDd.drawImage(g, img_window, (240 - img_window.getWidth()) / 2, 115);
            tDd.resetAlpha(img_window);
            // Text is drawn only while the window is fully opaque; during the fades only the
            // window shows.
            if (window_a >= 1)
            {
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, texts[0], 96, 129);
                if (texts[1].Length > 0)
                {
                    tDd.drawString(g, texts[1], 96, 141);
                }
            }
        }
        // The timer advances after drawing, so a state change made above is first measured on the
        // next call.
        addTime();
    }
    void nextHukidashi()
    {
        // Each row holds the text, the minimum gd.sd.playnum, and the value passed to w.kakuritu.
        // The table is rebuilt and its numbers are parsed again on every call.
        string[,] texts_and_condition = {
            {Localize.GetLocalize("クロロシ"), "30", "20"},
            {Localize.GetLocalize("Go!Go!"), "1", "50"},
            {Localize.GetLocalize("ワク！　ワク！"), "10", "40"},
            {Localize.GetLocalize("ズダダ！"), "15", "30"},
            {Localize.GetLocalize("ぐごご！"), "20", "30"},
            {Localize.GetLocalize("ラッキー！！！"), "25", "30"},
            {Localize.GetLocalize("ふぁぁ…"), "30", "30"},
            {"Zzz…", "35", "30"},
            {Localize.GetLocalize("元気モリモリ！"), "40", "30"},
            {Localize.GetLocalize("疲れたぁ"), "45", "30"},
            {Localize.GetLocalize("モグモグ…モグ"), "50", "30"},
            {Localize.GetLocalize("ぽかぽか"), "55", "30"},
            {Localize.GetLocalize("寒い…"), "60", "30"},
            {Localize.GetLocalize("シロだよ"), "1", "50"},
            {Localize.GetLocalize("おはよう"), "10", "50"},
            {Localize.GetLocalize("お昼だよ"), "15", "40"},
            {Localize.GetLocalize("夕ご飯！"), "20", "40"},
            {Localize.GetLocalize("バイバイ"), "25", "30"},
            {Localize.GetLocalize("お休み…"), "30", "30"},
            {Localize.GetLocalize("サンキュー！"), "35", "30"},
            {Localize.GetLocalize("休日！"), "40", "30"},
            {Localize.GetLocalize("月曜日！"), "45", "30"},
            {"(･_･)", "1", "50"},
            {"(>_･)", "10", "40"},
            {"(o_o)", "15", "30"},
            {"(T_T)", "20", "30"},
            {"(>○<)", "25", "30"},
            {"(･△･)", "30", "30"},
            {Localize.GetLocalize("オニギリ"), "1", "50"},
            {Localize.GetLocalize("せんべい"), "10", "40"},
            {Localize.GetLocalize("ピザまん"), "15", "30"},
            {Localize.GetLocalize("ポテチ"), "20", "30"},
            {Localize.GetLocalize("おでん！"), "25", "30"},
            {Localize.GetLocalize("カレー！"), "30", "30"},
            {Localize.GetLocalize("紅茶！"), "35", "30"},
            {Localize.GetLocalize("マカロン"), "40", "30"},
            {Localize.GetLocalize("ショコラ"), "45", "30"}
        };
        // Fallback text, used if all 500 attempts below are rejected.
        string text = Localize.GetLocalize("シロだよ");
        int over = 500;
        int r = 0;
        // At most 500 picks. A row is skipped when playnum is below its threshold (playnum 12
        // excludes every row needing 15 or more) or when w.kakuritu rejects its value.
        while (over > 0)
        {
            over--;
            r = w.random(texts_and_condition.GetLength(0));
            if (gd.sd.playnum < int.Parse(texts_and_condition[r, 1]))
            {
                continue;
            }
            if (!w.kakuritu(int.Parse(texts_and_condition[r, 2])))
            {
                continue;
            }
            text = texts_and_condition[r, 0];
            break;
        }
        setHukidashi(text);
    }
}
