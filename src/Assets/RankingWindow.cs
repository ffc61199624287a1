/*
 * Runs a net-ranking popup as a per-frame scene machine. After a short delay it runs name entry
 * through SimpleRanking, submits the score if it beats the stored one, fetches the top 30 and the
 * block around the player's rank, fills RankingWindowLine rows, then asks the server whether a
 * daily rank reward may be granted before idling for button input. Each step writes into
 * gd.sd.rankData.rankData[rankingIndex], saves, and the next step reads those values. The
 * game-side GameData passed to setGameData feeds rankSendData and receives rewards. The object
 * destroys itself on END, which isEnd reports.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class RankingWindow : MonoBehaviour {
    private My.GameData gd;
    private MyWork w;


    private Canvas canvas;


    //結果設定
    public Text text_stageName;
    /// <summary>
    /// Scene is the step currently running; nextScene is the requested one, applied by sceneInit on
    /// the next pass, so changeScene never runs an init directly.
    /// </summary>
    public Text text_rankingName;
    public Text text_entryNum;

    public Text text_name;
    public Text text_score, text_rank;
    public Image img_scoreIcon;
    public Sprite[] sprites_scoreIcon;
    public RankingWindowLine[] line_top, line_my;
    public GOEffectFadeOutNormalToThin ef_out;
    public Font font;
    public static Font fontArial;


    public GameObject ob_top, ob_near;


    private SimpleRanking rCGI;
    private GameObject ob_loading;

    //-------------------------------------------------------------------
    //以下ランキングウインドウのベース
    //-------------------------------------------------------------------
    private enum Scene {
        NONE,
        IN, ENTRY, ADDSCORE,
        SENDINIT, RECEIVEWAIT,
        SENDINIT2, RECEIVEWAIT2,
        SET, RESULT,
        MERIT_INFO,
        WAIT,
        OUT, END
    };
    private Scene scene = Scene.NONE;
    private Scene nextScene = Scene.NONE;
    private void changeScene(Scene scene) { nextScene = scene; }

    private float wait_time, wait_c;
    private bool wait_on;
    /// <summary>
    /// Starts a timer that waitLoop advances by Time.deltaTime each Update; isWaitEnd turns true
    /// once the accumulated time reaches the target, e.g. 0.2 s at 60 fps after 12 frames.
    /// </summary>
    private void setWait(float time) {
        wait_time = time;
        wait_c = 0;
        wait_on = true;
    }
    private bool isWaitEnd() { return !wait_on; }
    private void waitLoop() {
        if (!wait_on) return;
        wait_c += Time.deltaTime;
        if (wait_c >= wait_time) {
            wait_on = false;
        }
    }

    private void Start() {
        // The language flag is static on SaveData, so setting it here also changes what
        // RankingWindowLine.button shows.
        SaveData.setEnglish(!LanguageData.IsJapanese());

        initTool();
        InputKey.allOff(true);

        fontArial = font;

        // Defaults to ranking 0; a caller can call init again with another index before the
        // ADDSCORE step reads rankingIndex.
        init(0);

        setNoData();

        changeScene(Scene.IN);
    }
    /// <summary>
    /// The null check on gd makes this idempotent, so every public entry point can call it even
    /// before Start has run.
    /// </summary>
    private void initTool() {
        if (gd == null) {
            gd = GameObject.Find("GameData").GetComponent<My.GameData>();
            w = gameObject.AddComponent<MyWork>();
            canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        }
    }

    /// <summary>
    /// Set only through setGameData; addscoreInit passes it to rankSendData.up and makeRankResult
    /// adds gold and items to it.
    /// </summary>
    GameData gdd;
    public void setGameData(GameData gd) {
        gdd = gd;
    }
    int rankingIndex = -1;
    public void init(int rankingIndex) {
        initTool();
        this.rankingIndex = rankingIndex;
    }
    public bool isEnd() {
        if (scene == Scene.END) return true;
        return false;
    }

    /// <summary>
    /// The loop runs before sceneInit, so a changeScene made in a loop runs the new scene's init in
    /// the same frame, while one made inside an init only takes effect on the following Update.
    /// waitLoop comes last, so a timer started by an init begins counting that same frame.
    /// </summary>
    private void Update() {
        sceneLoop();
        sceneInit();
        waitLoop();
    }

    public void setNoData() {
        initTool();

        text_stageName.text = "-----";
        text_rankingName.text = "-----";
        text_entryNum.text = "-----";

        text_name.text = "-----";
        text_score.text = "-----";
        text_rank.text = "-----";
    }

    /// <summary>
    /// The score-type argument is accepted but not read here; rows take their values from the
    /// tab-separated server lines.
    /// </summary>
    public void setData(int entrynum, string myName, RankingWindowLine.ScoreType scoreType, int score, int rank, string rankingdata, string rankingdataMy) {
        initTool();

        text_stageName.text = string.Empty;

        text_rankingName.text = Localize.GetLocalize("ネットランキング");
        text_entryNum.text = string.Empty + entrynum;

        text_name.text = gd.sd.rankData.userName;

        text_score.text = string.Empty + score;
        if (rank <= 0) {
            text_rank.text = "---";
        } else {
            text_rank.text = string.Empty + rank;
        }
        if (!SaveData.english) {
            text_rank.text += Localize.GetLocalize("位");
        } else {
            text_rank.text = "Rank" + text_rank.text;
        }
        

        // The top list fills at most 30 rows, one per newline-separated entry, ranked 1, 2, 3 in
        // order.
        string[] lines = rankingdata.Split('\n');
        for (int i = 0; i < lines.Length && i < 30; i++) {
            line_top[i].setData(i + 1, lines[i].Split('\t'));
        }

        lines = rankingdataMy.Split('\n');
        // The near list starts 10 places above the player, clamped to 1, and fills at most 21
        // rows, e.g. rank 25 labels rows 15 to 35 and rank 4 labels rows from 1.
        int startNum = rank - 10;
        if (startNum < 1) startNum = 1;
        for (int i = 0; i < lines.Length && i < 21; i++) {
            line_my[i].setData(startNum + i, lines[i].Split('\t'));
        }
    }


    private void sceneInit() {
        if (scene == nextScene) return;
        scene = nextScene;
        switch (scene) {
            case Scene.IN: inInit(); break;
            case Scene.ENTRY: entryInit(); break;
            case Scene.ADDSCORE: addscoreInit(); break;
            case Scene.SENDINIT: sendinitInit(); break;
            case Scene.RECEIVEWAIT: receivewaitInit(); break;
            case Scene.SENDINIT2: sendinit2Init(); break;
            case Scene.RECEIVEWAIT2: receivewait2Init(); break;
            case Scene.SET: setInit(); break;
            case Scene.RESULT: resultInit(); break;
            case Scene.MERIT_INFO: merit_infoInit(); break;
            case Scene.WAIT: waitwaitInit(); break;
            case Scene.OUT: outInit(); break;
            case Scene.END: endInit(); break;
            default: break;
        }
    }
    private void sceneLoop() {
        switch (scene) {
            case Scene.IN: inLoop(); break;
            case Scene.ENTRY: entryLoop(); break;
            case Scene.ADDSCORE: addscoreLoop(); break;
            case Scene.SENDINIT: sendinitLoop(); break;
            case Scene.RECEIVEWAIT: receivewaitLoop(); break;
            case Scene.SENDINIT2: sendinit2Loop(); break;
            case Scene.RECEIVEWAIT2: receivewait2Loop(); break;
            case Scene.SET: setLoop(); break;
            case Scene.RESULT: resultLoop(); break;
            case Scene.MERIT_INFO: merit_infoLoop(); break;
            case Scene.WAIT: waitwaitLoop(); break;
            case Scene.OUT: outLoop(); break;
            case Scene.END: endLoop(); break;
            default: break;
        }
    }

    //#########################################################################
    private void inInit() {
        setWait(0.2f);
    }
    private void inLoop() {
        if (isWaitEnd()) changeScene(Scene.ENTRY);
    }
    SimpleRanking ranking;
    private void entryInit() {
        ranking = new SimpleRanking();
        ranking.init(gd, gd.sd.rankData, GameObject.Find("Canvas").GetComponent<Canvas>());
        ranking.firstStart();
    }
    bool nameinput_ok = false;
    /// <summary>
    /// Stays in ENTRY while nameinputLoop reports work still in progress or a cancel, and advances
    /// to ADDSCORE only once entry has finished.
    /// </summary>
    private void entryLoop() {
        if (nameinputLoop()) return;

        //状態
        changeScene(Scene.ADDSCORE);
    }
    /// <summary>
    /// Returns true while the entry flow still owns the frame, including the cancel case so
    /// entryLoop does not override the OUT transition. Returns false once entry is done, or when no
    /// SimpleRanking exists.
    /// </summary>
    private bool nameinputLoop() {
        if (nameinput_ok) return false;

        if (ranking == null) {
            nameinput_ok = true;
            return false;
        }
        if (ranking.isFirstCancel()) {
            changeScene(Scene.OUT);
            nameinput_ok = true;
            if (ranking.isFirstNoPHP()) {
                noPHP();
            }
            return true;
        }
        if (ranking.isFirstEnd()) {
            nameinput_ok = true;
            return false;
        }

        ranking.firstLoop();
        return true;
    }





    //#########################################################################
    int score_hold = 0;

    /// <summary>
    /// Records the first-start time only once, while it still holds DateTime.MinValue, and saves
    /// right away.
    /// </summary>
    private void addscoreInit() {
        //初回開始時刻設定
        if (gd.sd.rankData.limit_hour == System.DateTime.MinValue) {
            gd.sd.rankData.limit_hour = System.DateTime.Now;
            gd.save();
        }


        // The loading overlay stays on the canvas until WAIT or noPHP destroys it.
        ob_loading = Instantiate(w.loadR("Prefabs/nowloading")) as GameObject;
        ob_loading.transform.SetParent(canvas.transform);
        ob_loading.transform.localPosition = Vector3.zero;
        ob_loading.transform.localScale = Vector3.one;
        ob_loading.SetActive(true);

        rCGI = new SimpleRanking();
        rCGI.init(gd, gd.sd.rankData, null);
        gd.sd.rankSendData.up(gdd);

        //ランキングにおくる記録を作成
        score_hold = 0;
        // A score is submitted only when op_score is strictly above the stored lastScore;
        // otherwise the step jumps to SENDINIT without a request, and score_hold stays 0.
        if (gd.sd.rankSendData.op_score > gd.sd.rankData.rankData[rankingIndex].lastScore) {
            gd.sd.rankData.networkBan = false;
            score_hold = gd.sd.rankSendData.op_score;
            rCGI.rankingScoreAdd(rankingIndex, gd.sd.rankSendData.op_score, gd.sd);
        } else {
            changeScene(Scene.SENDINIT);
        }
    }
    private void addscoreLoop() {
        // When addscoreInit has already requested SENDINIT without sending anything, this guard
        // keeps checkEnd from being polled for a request that never started.
        if (nextScene != Scene.ADDSCORE) return;
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.NONE) {
            if (result == SimpleRanking.Result.OK) {
                Json json = rCGI.getDownData();

                //情報を取得して更新
                int rank = json.getInt("rank");

                SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
                // The previous rank and score move into the last* fields before the new values are
                // stored, so the stored score is the submitted one held in score_hold.
                rd.lastRank = rd.rank;
                rd.rank = rank;
                rd.lastScore = rd.score;
                rd.score = score_hold;

                rd.entryNum = json.getInt("num");


                // The ddd string is passed through w.hukugo and split on tabs. Fields 1 and 2 must
                // equal the returned rank and entry count. A hash of the other non-empty fields,
                // each followed by a tab, must match the final field. Any mismatch or parse
                // exception sets rd.error, which later blocks the rank reward.
                bool error = false;
                try {
                    string tomo = json.getStr("ddd");
                    tomo = w.hukugo(tomo, My.GameData.getCakeK(), My.GameData.getCakeF());
                    string[] datas = tomo.Split('\t');

                    if (rank != int.Parse(datas[1])) error = true;
                    if (rd.entryNum != int.Parse(datas[2])) error = true;
                    string check = string.Empty;
                    for (int i = 0; i < datas.Length - 1; i++) {
                        if (datas[i].Trim().Length < 1) continue;
                        check += datas[i] + "\t";
                    }
                    check = MyWork.hash(check, My.GameData.getCakeS());
                    string so = check.Trim();
                    string se = datas[datas.Length - 1].Trim();
                    so = MyWork.hashToString(so);
                    se = MyWork.hashToString(se);
                    if (!so.Equals(se)) {
                        error = true;
                    }
                } catch (Exception) {
                    error = true;
                }





                rd.error = error;
                gd.save();
            } else {
                if (result == SimpleRanking.Result.NOPHP) {
                    //まだ試験段階などで書き込みに失敗した
                    noPHP();
                    return;
                } else {
                    SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
                    rd.error = true;
                    Debug.Log("error");
                    //エラーでランキングに書き込めなかった
                }
            }
            // Submission failures other than NOPHP still continue to fetching, so the lists can be
            // shown with the error flag set.
            changeScene(Scene.SENDINIT);
        }
    }

    //#######################################################
    private void sendinitInit() {
        if (rCGI == null) {
            rCGI = new SimpleRanking();
            rCGI.init(gd, gd.sd.rankData, null);
        }
        // Asks for ranks 1 to 30, the same count setData will place into line_top.
        rCGI.rankingInfoGet(rankingIndex, 1, 30);
        changeScene(Scene.RECEIVEWAIT);
    }
    private void sendinitLoop() {

    }
    private void receivewaitInit() {
    }
    private void receivewaitLoop() {
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.NONE) {
            if (result == SimpleRanking.Result.OK) {
                Json json = rCGI.getDownData();
                SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
                rd.rankingdata = json.getStr("top");
                rd.entryNum = json.getInt("num");
                rd.error = false;
            } else {
                if (result == SimpleRanking.Result.NOPHP) {
                    noPHP();
                    return;
                }
                SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
                rd.error = true;
            }
            changeScene(Scene.SENDINIT2);
        }
    }
    //#######################################################
    private void sendinit2Init() {
        // Requests the window from rank-10 to rank+10 around the rank stored by the submit step;
        // 21 places match the 21 line_my rows.
        int min = gd.sd.rankData.rankData[rankingIndex].rank - 10;
        int max = gd.sd.rankData.rankData[rankingIndex].rank + 10;
        rCGI.rankingInfoGet(rankingIndex, min, max);
        changeScene(Scene.RECEIVEWAIT2);
    }
    private void sendinit2Loop() {

    }
    private void receivewait2Init() {
    }
    private void receivewait2Loop() {
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.NONE) {
            if (result == SimpleRanking.Result.OK) {
                Json json = rCGI.getDownData();
                SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
                rd.rankingdataMy = json.getStr("top");
                rd.error = false;
            } else {
                if (result == SimpleRanking.Result.NOPHP) {
                    noPHP();
                    return;
                }
                SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
                rd.error = true;
            }
            changeScene(Scene.SET);
        }
    }
    //#######################################################
    private void setInit() {
        SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
        // If either list is shorter than 10 characters or nobody is entered, it skips display and
        // rewards and goes straight to WAIT.
        if (rd.rankingdata.Length < 10 || rd.rankingdataMy.Length < 10 || rd.entryNum < 1) {
            changeScene(Scene.WAIT);
            return;
        }

        // Index 0 and 1 count as SCORE and 2 as TIME_HOUR. From 3 on, odd indices are SCORE and
        // even ones TIME, e.g. 3 and 5 give SCORE, 4 and 6 give TIME.
        RankingWindowLine.ScoreType scoreType = RankingWindowLine.ScoreType.NONE;
        if (rankingIndex < 2) {
            scoreType = RankingWindowLine.ScoreType.SCORE;
        } else if (rankingIndex == 2) {
            scoreType = RankingWindowLine.ScoreType.TIME_HOUR;
        } else {
            if (rankingIndex % 2 == 1) {
                scoreType = RankingWindowLine.ScoreType.SCORE;
            } else {
                scoreType = RankingWindowLine.ScoreType.TIME;
            }
        }

        setData(rd.entryNum, gd.sd.rankData.userName, scoreType, rd.score, rd.rank, rd.rankingdata, rd.rankingdataMy);
        changeScene(Scene.RESULT);
    }
    private void setLoop() {
    }

    private void resultInit() {

        //報酬獲得と表示処理
        if (gd.sd.rankData.rankData[rankingIndex].score == 0) {
            InfoWindow.makeOK(Localize.GetLocalize("ランキング未参加のため順位報酬を獲得できませんでした！"), transform.parent);
            changeScene(Scene.WAIT);
            return;
        }
        if (gd.sd.rankData.rankData[rankingIndex].error) {
            InfoWindow.makeOK(Localize.GetLocalize("通信エラーなどのため順位報酬を獲得できませんでした！"), transform.parent);
            changeScene(Scene.WAIT);
            return;
        }

        //まだ時間が来てないのでスルー
        if (!My.GameData.DEBUG && gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length > 0 && !w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday)) {
            gd.save();
            changeScene(Scene.WAIT);
            return;
        }
        //時間を設定
        if (gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length == 0) {
            w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday);
            gd.save();
        }
        
        if (rCGI == null) {
            rCGI = new SimpleRanking();
            rCGI.init(gd, gd.sd.rankData, null);
        }
        rCGI.rankingCheckResult();

    }
    private void resultLoop() {
        // Guards against polling when resultInit already requested WAIT without starting
        // rankingCheckResult.
        if (nextScene != Scene.RESULT) return;

        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.NONE) {
            if (result == SimpleRanking.Result.OK) {
                Json json = rCGI.getDownData();
                int rankresultok = json.getInt("rankresultok");
                //OKだったらリワードためす
                if (rankresultok == 0 || My.GameData.DEBUG) {
                    makeRankResult();
                }
            } else {
                if (result == SimpleRanking.Result.NOPHP) {
                    noPHP();
                    return;
                }
            }
            changeScene(Scene.WAIT);
        }
    }

    /// <summary>
    /// Picks either gold or equipment, depending on w.kakuritu(60), and scales each by the number
    /// of entrants and the player's rank.
    /// </summary>
    private void makeRankResult() {
        SimpleRankingData.RankingData srd = gd.sd.rankData.rankData[rankingIndex];

        int entryNum = srd.entryNum;
        int rank = srd.rank;

        //ゴールド予定
        int reward_gold = 0;


        //装備予定
        GarageData workgd = new GarageData();
        Garage.ItemData workitem = new Garage.ItemData();


        //報酬３
        if (w.kakuritu(60)) {
            //報酬の最高値計算
            int lastReward = 2000;
            if (entryNum < 2000) {
                int setjsu = entryNum;
                if (entryNum >= 1000) setjsu = 1000;
                lastReward = (int)(2000f * (setjsu * 1f / 1000f));

            } else if (entryNum < 5000) {
                lastReward = (int)(3000f * (entryNum * 1f / (5000f)));
            } else if (entryNum < 10000) {
                lastReward = (int)(5000f * (entryNum * 1f / (10000f)));
            } else {
                lastReward = 7000;
            }
            //リワード算出
            lastReward -= 200;
            if (lastReward < 1) lastReward = 1;
            // A floor of 200 plus the remaining cap scaled by the share of entrants at or below
            // the rank, e.g. 1500 entrants, rank 100: cap 2000, minus 200 gives 1800, times
            // 1401/1500 gives 1681, for 1881 gold.
            reward_gold = 200 + (int)(lastReward * ((entryNum - ((rank - 1) * 1f)) / entryNum));

            InfoWindow.makeOK(Localize.GetLocalize("【順位報酬】")
                + "\n" + reward_gold + Localize.GetLocalize("ゴールド獲得！") + "\n" + rank + Localize.GetLocalize("位") + "！\n"
                + Localize.GetLocalize("参加者") + entryNum + Localize.GetLocalize("人") + "\n"
                + Localize.GetLocalize("(一日一回:0時ﾘｾｯﾄ)")
                , transform.parent);
            gdd.addGold(reward_gold);
        } else {
            //武器と防具
            int nanido = 2;
            if (entryNum <= 1000) {
                nanido += entryNum / 100;
            } else {
                nanido = 12;
            }
            // Item level starts at 2 plus one per 100 entrants, with 12 for more than 1000, then
            // scales by rank/entryNum. For example, 500 entrants gives 7, and rank 50 reduces it
            // to (int)(5·0.1)+2 = 2.
            nanido = (int)((nanido - 2) * (rank * 1f / entryNum)) + 2;


            int gacha = 1;
            if (entryNum >= 2000 && entryNum < 5000) {
                gacha = 2;
            } else if (entryNum >= 5000 && entryNum < 10000) {
                gacha = 3;
            } else if (entryNum >= 10000) {
                gacha = 4;
            }

            // The item count is 1 plus w.random of a base that grows from 1 to 4 as entrants pass
            // 2000, 5000 and 10000.
            gacha = 1 + w.random(gacha);

            string rewards = Localize.GetLocalize("【順位報酬】") + "\n";
            RankRewardLib rrl = new RankRewardLib();
            for (int i = 0; i < gacha; i++) {
                int itemid = rrl.getReward(nanido);
                gdd.addSoko2(new Item(gdd, itemid, 1));
                rewards += "★" + GameData.library.getItemS(itemid, 1) + "\n";
            }

            rewards += Localize.GetLocalize("を獲得！") + "\n" + rank + Localize.GetLocalize("位") + "！\n"
                + Localize.GetLocalize("参加者") + entryNum + Localize.GetLocalize("人") + "\n"
                + Localize.GetLocalize("(一日一回:0時ﾘｾｯﾄ)");

            InfoWindow.makeOK(rewards, transform.parent);
            
        }
    }



    //#########################################################################
    private void merit_infoInit() {
    }
    private void merit_infoLoop() {
    }
    private void waitwaitInit() {
        // Entering WAIT is where the loading overlay is removed on every normal path; the buttons
        // below respond only in this scene.
        if (ob_loading != null) Destroy(ob_loading);
    }
    private void waitwaitLoop() {
    }
    private void outInit() {
        ef_out.enabled = true;
        setWait(0.2f);
    }
    private void outLoop() {
        if (isWaitEnd()) changeScene(Scene.END);
    }
    private void endInit() {
        // Re-enables input switched off in Start before the window removes itself; isEnd turns
        // true in the same frame.
        InputKey.allOff(false);
        Destroy(gameObject);
    }
    private void endLoop() {

    }

    //ボタン
    public void button_cancel() {
        if (scene != Scene.WAIT) return;
        My.GameData.seCancel();
        changeScene(Scene.OUT);
    }
    public void button_top() {
        if (scene != Scene.WAIT) return;
        My.GameData.seOK();

        ob_top.SetActive(true);
        ob_near.SetActive(false);
    }
    public void button_near() {
        if (scene != Scene.WAIT) return;
        My.GameData.seOK();
        ob_top.SetActive(false);
        ob_near.SetActive(true);
    }

    /// <summary>
    /// Splits the maintenance message into 20-character pieces joined by newlines, shows it,
    /// removes the overlay and closes the window through OUT.
    /// </summary>
    private void noPHP() {
        string text = Localize.GetLocalize("ネットランキングを使うことが出来ません。現在メンテナンス中の可能性があります。AORYUのホームページに詳細がある場合があります。");
        string[] list = MyWork.splitNum(text, 20);
        text = string.Empty;
        for (int i = 0; i < list.Length; i++) {
            text += list[i] + "\n";
        }
        InfoWindow.makeOK(text, transform.parent);
        if (ob_loading != null) Destroy(ob_loading);
        changeScene(Scene.OUT);
    }

}
