/*
 * Holds the saved player state: settings, controls, ranking data and per-item options. The
 * language flag and player name are static and not per instance. RankingWindow reads and updates
 * rankSendData and rankData through the game's save object.
 */
using UnityEngine;
using System.Security.Cryptography;

public class SaveData {

    public static bool english;
    public static void setEnglish(bool b) {
        english = b;
    }
    public static bool isJapanese() {
        return !english;
    }

    public bool liteMode = false;

    public float volumeBgm = 1, volumeSe = 1;

    public bool[] ango = new bool[5];
    public int gp, medal;

    public static string playerName = string.Empty;
    public int loginDays;

    public int combo_num;

    public int meat;

    public bool purchasenum_error;

    public int errorNum;
    public float attack_up_per = 1;

    public RokuBox.RokuData rokudata = new RokuBox.RokuData();
    public bool rokudata_on = true;

    public bool customize_rotatelock = false;
    public DeviceOrientation customize_rotatelock_orientation = DeviceOrientation.Portrait;

    public bool customize_showclear = false;
    public int customize_textspeed = 2;
    public VirtualPadPositioning.PartsData[] portrait = VirtualPadPositioning.getDefaultP();
    public VirtualPadPositioning.PartsData[] landscape = VirtualPadPositioning.getDefaultL();
    public VirtualPadPositioning.PartsData[] portrait_default = VirtualPadPositioning.getDefaultP();
    public VirtualPadPositioning.PartsData[] landscape_default = VirtualPadPositioning.getDefaultL();

    /// <summary>
    /// Eight default joystick buttons, the same count as GAMEPAD_NUM_MAX.
    /// </summary>
    public KeyCode[] gamepad_keys = new KeyCode[] {
        KeyCode.Joystick1Button0, KeyCode.Joystick1Button1, KeyCode.Joystick1Button2, KeyCode.Joystick1Button3,
        KeyCode.Joystick1Button4, KeyCode.Joystick1Button5, KeyCode.Joystick1Button6, KeyCode.Joystick1Button7};

    public int[] op = new int[7];

    public bool nofirst = false;

    /// <summary>
    /// Filled from index 0 by ItemOptionData.makeDataSet, one slot per non-blank library item row.
    /// </summary>
    public ItemOptionData[] itemoption = new ItemOptionData[700];

    public RankingSendData rankSendData = new RankingSendData();

    public bool[] passwordShop = new bool[200];

    public SimpleRankingData rankData = new SimpleRankingData();

    public bool haveGamesaves = false;


    public int playnum = 0;

    public bool networkBan = false;
    public int netBattleWinNum = 0;


    public bool firstHelpSumi = false;



    public int bugreportListVer = -1;
    public int infoListVer = -1;
    public string limitTimeRankingNet = string.Empty;
    public string loginBonusTime = string.Empty;
    //お知らせチェック時刻
    public string infoLimitTime = string.Empty;
    public string bugReportLimitTime = string.Empty;
    //お問い合わせフォーム送信回数
    public int bugReport_report_userReportID_count = 0;



    public static int GAMEPAD_NUM_MAX = 8;

    

    public bool infoIcon_new = false;
    public bool bugReport_reportBan = false;
    public string userID = string.Empty;
    public string userPass = string.Empty;




    public void BeforeSave() {
    }
    public void AfterLoad() {
    }
}
