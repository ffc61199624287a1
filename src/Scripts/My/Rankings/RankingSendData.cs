using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// web転送用データ。
/// </summary>
public class RankingSendData {
#region 可変

	/// <summary>
	/// スコア加算理由
	/// </summary>
    public enum ScoreType {
		NONE,
		BATTLE,
		EVENT,
		OVERCLEAR,
		ETC
	};
		
#endregion
#region 可変

	/// <summary>
	/// Shared length of the four top_addscore arrays, which stay parallel by index.
	/// </summary>
	static int TOP_ADDSOCORE_NUM = 30;


	/// <summary>
	/// 転送
	/// </summary>
	public string userid=string.Empty;
	/// <summary>
	/// 転送用
	/// </summary>
	public string userpass=string.Empty;
	/// <summary>
	/// 転送用
	/// </summary>
	public string groupid=string.Empty;
	/// <summary>
	/// 転送用
	/// </summary>
	public string rankingid=string.Empty;
	/// <summary>
	/// 転送用
	/// </summary>
	public string rankingpass=string.Empty;
	/// <summary>
	/// ランキング登録用のスコア。score
	/// </summary>
	public int op_score=-1;
	/// <summary>
	/// ランキング登録用の階数mとurnner用
	/// </summary>
	public int op_f=-1;
	/// <summary>
	/// ランキング登録用の
	/// </summary>
	public int op_lv=-1;
	/// <summary>
	/// ランキング登録用。省略。
	/// </summary>
	public string version=string.Empty;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int ango=0;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int medal=0;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int scoreaddall=-1;
	/// <summary>
	/// スコアの加算合計
	/// </summary>
	public int[] top_addscore = new int[TOP_ADDSOCORE_NUM];
	/// <summary>
	/// スコア加算理由
	/// </summary>
	public string[] top_addscore_type = new string[TOP_ADDSOCORE_NUM];
	/// <summary>
	/// ランキング登録用
	/// </summary>

	public string[] top_addscore_time = new string[TOP_ADDSOCORE_NUM];
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int[] top_addscore_samenum = new int[TOP_ADDSOCORE_NUM];
	/// <summary>
	/// ランキング登録用。所持金
	/// </summary>
	public int gold = -1;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int limit = -1;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int money = -1;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int op_kill = 0;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int op_time = 0;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int op_over = 0;
	/// <summary>
	/// ランキング登録用
	/// </summary>
	public int goldadd;
	/// <summary>
	/// 初期化時に-2から0になった回数。
	/// </summary>
	public int change = 0;

	private DateTime playtime_t;
	/// <summary>
	/// スコア加算をした回数をカウント
	/// </summary>
	public int score_addnum = 0;
	
#endregion
#region public
	
	/// <summary>
	/// 登録する前に加算値を含めた情報を取得する。
	/// </summary>
	public void up (GameData gd){
		op_score = gd.score;
        op_f = gd.fMax;
        // With limit 1 the floor reported comes from fMax2.
        if (gd.limit == 1)
        {
            op_f = gd.fMax2;
        }
		op_lv = gd.p.lv;
		version = My.GameData.APPVERSION;
		ango = gd.angoya.getGotNum();
		medal = gd.medal;
		// Sum of only the recorded top entries, not of every addScore call.
		scoreaddall = getAddScoreAll();
        gold = gd.gold;
		limit = gd.limit;
		MyMedal m = new MyMedal();
		money = m.getMoney();
	}
	public void afterNew(){
		setPlayTimeNow();
	}
	public void afterLoad(){
		setPlayTimeNow();
	}
	public void beforeSave (){
		// Adds whole elapsed minutes, capped at 100000000.
		TimeSpan ts = DateTime.Now - playtime_t;
		op_time += (int)ts.TotalMinutes;
		if(op_time >= 100000000){
			op_time = 100000000;
		}
		// The mark advances only by the minutes counted, so the leftover seconds carry over.
		// Example: 2 min 40 s adds 2 and keeps 40 s.
		playtime_t = playtime_t.AddMinutes((int)ts.TotalMinutes);
	}
	void setPlayTimeNow (){
		playtime_t = DateTime.Now;
	}
	int getAddScoreAll (){
		int n = 0;
		foreach(int ss in top_addscore){
			n += ss;
		}
		return n;
    }
    /// <summary>
    /// デフォルトの加算処理を行う。
    /// 通常はこちらを利用する
    /// </summary>
    /// <param name="addscore"></param>
    public void addScore(int addscore)
    {
        addScore(addscore, ScoreType.NONE);
    }
    /// <summary>
    /// 加算処理を行う。
    /// 未来の規格に備えて、理由と加算値の紐づけた型にてスコアの保存を可能にする
    /// </summary>
    /// <param name="addscore"></param>
    /// <param name="addtype"></param>
    public void addScore (int addscore ,ScoreType addtype){
		
		// Counted even when the score is not recorded.
		score_addnum++;
        List<int> list = new List<int>(top_addscore);
        List<string> tlist = new List<string>(top_addscore_type);
        List<string> timelist = new List<string>(top_addscore_time);
        List<int> samelist = new List<int>(top_addscore_samenum);
		bool inK = false;
		// Entries are kept in descending order. A new score goes before the first smaller entry;
		// an equal score with the same type raises samenum instead. An equal score of another type
		// goes after it.
		for(int n=0;n<list.Count;n++){
			if(addscore>list[n]){
				//挿入
                list.Insert(n, addscore);
                tlist.Insert(n, addtype.ToString());
                timelist.Insert(n, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
				samelist.Insert(n,0 );
				inK = true;
				break;
			}
            else if (addscore == list[n] && addtype.ToString().Equals(tlist[n]))
            {
                //増やす
                samelist[n]++;
                inK = true;
				break;
			}
		}
		// No smaller entry and no match leaves everything unchanged; with zero-filled arrays a
		// score of 0 or less never enters.
		if(inK == false){
			return;
		}


        //古い値を削除
        if (list.Count > TOP_ADDSOCORE_NUM)
        {
            // At most one insert per call, so dropping one trailing entry brings each list back to
            // TOP_ADDSOCORE_NUM.
            list.RemoveAt(list.Count - 1);
        }
        if (tlist.Count > TOP_ADDSOCORE_NUM)
        {
            tlist.RemoveAt(tlist.Count - 1);
        }
        if (timelist.Count > TOP_ADDSOCORE_NUM)
        {
            timelist.RemoveAt(timelist.Count - 1);
        }
        if (samelist.Count > TOP_ADDSOCORE_NUM)
        {
            samelist.RemoveAt(samelist.Count - 1);
        }
        top_addscore = list.ToArray();
        top_addscore_type = tlist.ToArray();
        top_addscore_time = timelist.ToArray();
        top_addscore_samenum = samelist.ToArray();
    }
	public static RankingSendData getRankingSendData (){
		// Needs an active object named GameData that carries My.GameData.
		return GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankSendData;
	}
#endregion


}
