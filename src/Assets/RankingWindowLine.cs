/*
 * Shows one row of the ranking list from a tab-split server record, with rank badge, name, score
 * and a hidden sub-panel of level, time and replay count. Its button opens a popup with the full
 * record. RankingWindow calls setData or setNoData on each row. Either call looks up its child
 * objects by name first, so a row works even before its own Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingWindowLine : MonoBehaviour {
    private MyWork w;
    private My.GameData gd;
    private Canvas canvas;

    public enum ScoreType {
        NONE, SCORE, TIME, TIME_HOUR
    }

    /// <summary>
    /// Positions of the tab-separated fields in one server record, e.g. NAME is field 0, SCORE
    /// field 5 and TIME field 9.
    /// </summary>
    public enum DataPara {
        NAME, USERID, UPDAY, UPNUM, BASESCORE,   SCORE, F, LV, KIll, TIME, REPLAY
    }

    public UnityEngine.UI.Image img_back;
    public Text text_rank;
    public UnityEngine.UI.Image img_rankOkan;
    public Sprite[] sprites_okan;
    public Text text_name;
    public Text text_score;

    public GameObject ob_sub;
    public Text text_lv, text_time, text_replay;


    /// <summary>
    /// Holds the last accepted record, or null if none was accepted; button uses it for the floor
    /// and kill counts and returns early while it is null.
    /// </summary>
    private string[] data;

    //詳細パネルで確認情報を表示する
    public void button() {
        My.GameData.seSelect();
        if (data == null) return;
        if (!SaveData.english)
            InfoWindow.makeOK("名前：" + text_name.text + "\nスコア：" + text_score.text + "\n最大レベル：" + text_lv.text + "\nプレイ時間：" + text_time.text + "\n死亡回数：" + text_replay.text
                + "\n到達階層：" + getD(DataPara.F)+"\n敵撃破数："+getD(DataPara.KIll)+"\n", canvas.transform);
        else
            InfoWindow.makeOK("Name:" + text_name.text + "\nScore:" + text_score.text + "\nMax level:" + text_lv.text + "\nPlay time:" + text_time.text + "\nReplay time:" + text_replay.text
                + "\nDungeon floor："+getD(DataPara.F) + "\nKill monsters：" + getD(DataPara.KIll) + "\n", canvas.transform);
    }

    void Start() {
        initTool();
    }
    void Update() {

    }
    void initTool() {
        // Canvas is set before setNoData runs, so the nested initTool call made by setNoData
        // returns at this guard.
        if (canvas != null) return;
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        gd = GameObject.Find("GameData").GetComponent<My.GameData>();
        w = gameObject.AddComponent<MyWork>();

        setPublic();
        setNoData();
    }
    bool setpublic_ok = false;
    /// <summary>
    /// Replaces the inspector references with children found by fixed names such as back, Text_rank
    /// and sub/Text_lv, so the prefab must keep that hierarchy.
    /// </summary>
    void setPublic() {
        if (setpublic_ok) return;
        setpublic_ok = true;
        img_back = transform.Find("back").GetComponent<UnityEngine.UI.Image>();
        text_rank = transform.Find("Text_rank").GetComponent<Text>();
        img_rankOkan = transform.Find("back_rank").Find("okan").GetComponent<UnityEngine.UI.Image>();
        text_name = transform.Find("Text_name").GetComponent<Text>();
        text_score = transform.Find("Text_score").GetComponent<Text>();
        ob_sub = transform.Find("sub").gameObject;
        text_lv = ob_sub.transform.Find("Text_lv").GetComponent<Text>();
        text_time = ob_sub.transform.Find("Text_time").GetComponent<Text>();
        text_replay = ob_sub.transform.Find("Text_replay").GetComponent<Text>();
    }
    public void setNoData() {
        initTool();
        img_back.color = new Color(0.5215687f, 0.5215687f, 0.5215687f, 0.6823530f);
        text_rank.text = "-----";
        img_rankOkan.enabled = false;
        text_name.text = "-----";
        text_score.text = "-----";
        ob_sub.SetActive(false);
    }
    public void setData(int rank, string[] data) {
        initTool();
        this.data = data;
        // A record with fewer than two fields or an empty field 1 is rejected: data goes back to
        // null and the row keeps its previous display.
        if (data.Length < 2 || data[1].Length < 1) {
            this.data = null;
            return;
        }
        img_back.color = new Color(1, 1, 1, 0.6823530f);
        text_rank.text = string.Empty + rank;
        // Ranks 1 to 3 use badge sprites 0 to 2. A row whose name equals the local user name then
        // switches to sprite 3 and a blue background, overriding the top-3 badge.
        if (rank <= 3) {
            img_rankOkan.sprite = sprites_okan[rank - 1];
            img_rankOkan.enabled = true;
        }
        if (getDStr(data, DataPara.NAME).Equals(gd.sd.rankData.userName)) {
            img_rankOkan.sprite = sprites_okan[3];
            img_rankOkan.enabled = true;
            img_back.color = new Color(0.5450980f, 0.8117647f, 1f, 0.6823530f);
        }
        text_name.text = getDStr(data, DataPara.NAME);
        text_score.text = string.Empty + getD(data, DataPara.SCORE);
        text_lv.text = getDStr(DataPara.LV);
        int time = getD(DataPara.TIME);
        // Splits seconds into minutes and seconds with minutes capped at 99, e.g. 3725 becomes
        // minutes 62 and seconds 5, both passed through w.zero with width 2.
        int timeM = time / 60;
        int timeS = time - (timeM * 60);
        if (timeM > 99) timeM = 99;
        text_time.text = string.Empty + w.zero(timeM, 2) + ":" + w.zero(timeS, 2);
        text_replay.text = string.Empty + getD(DataPara.REPLAY);
        ob_sub.SetActive(true);
    }
    public string getDStr(DataPara p) {
        return data[(int)p];
    }
    /// <summary>
    /// Throws if the field is not an integer or if the record is shorter than the field's position.
    /// </summary>
    public int getD(DataPara p) { return int.Parse(getDStr(data, p)); }
    public string getDStr(string[] data, DataPara p) {
        return data[(int)p];
    }
    public int getD(string[] data, DataPara p) { return int.Parse(getDStr(data, p)); }
}
