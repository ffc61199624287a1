/// <summary>
/// ガレージ（装備の倉庫）に入れる装備の予定データ。
/// RankingWindowの順位報酬で装備を渡す予定の入れ物として作られる
/// </summary>
public class GarageData {
}
