using System;

/// <summary>
/// ネットランキングの保存データ。SaveDataに入れて保存する。
/// </summary>
public class SimpleRankingData {

	/// <summary>
	/// ランキング一つ分の記録
	/// </summary>
	public class RankingData {
		public int score, lastScore;//送った記録と前回の記録
		public int rank, lastRank;//順位と前回の順位
		public int entryNum;//参加者数
		public bool error;//通信エラーや改ざんで順位を信用できない
		public string rankingdata = string.Empty;//上位の行（\n区切り、項目は\t区切り）
		public string rankingdataMy = string.Empty;//自分の前後の行
		public string limit_lastday = string.Empty;//順位報酬を受け取った日
	}

	/// <summary>
	/// ランキングに出す名前。空なら初回の名前入力をする
	/// </summary>
	public string userName = string.Empty;
	public bool networkBan = false;
	/// <summary>
	/// 初めてランキングを開いた時刻
	/// </summary>
	public DateTime limit_hour = DateTime.MinValue;
	public string limit_lastday = string.Empty;
	/// <summary>
	/// ランキングごとの記録。今はネットランキング一つ
	/// </summary>
	public RankingData[] rankData = new RankingData[] { new RankingData() };
}
