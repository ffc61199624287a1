using UnityEngine;

/// <summary>
/// 報酬ライブラリ
/// </summary>
public class RankRewardLib : MyDataLib {
#region 可変

	/// <summary>
	/// データのパラメータ項目
	/// </summary>
	public enum Para {
		NAME,
		DESCRIPTION,
		MEMO,
		ID,
		RARE
	}

#endregion

#region public
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RankRewardLib()
	{
		loadT("data/rankRewards");
	}
		
	/// <summary>
	/// IDに紐づく名前を取得
	/// </summary>
	/// <returns>名前</returns>
	/// <param name="id">報酬ID初期化で生成した値</param>
	public string getName(int id) {
		// Linear scan. int.Parse throws on a non-numeric ID cell, and null is returned when no row
		// matches.
		for(int n=0;n<data.GetLength(0);n++){
			if(id == int.Parse(data[n,(int)Para.ID])){
				return data[n,(int)Para.NAME];
			}
		}
		return null;
	}
	/// <summary>
	/// 報酬IDを取得
	/// </summary>
	/// <returns>報酬ID初期化で生成した値</returns>
	/// <param name="rare">レアリティ。指定したレアリティから報酬IDを抽選</param>
	public int getReward(int rare) {
		//指定したレアリティに応じた報酬がランダムに選ばれる。10000回ループして、見つからないと-1
		//load済みである前提で
		MyWork work = new MyWork();
		
		int no = -1;
		// Picks rows at random with replacement up to 10000 times. -1 means no hit, which always
		// happens when no row has that rarity.
		int c=10000;
		while(no == -1 && c > 0){
			c--;
			int n= work.random(data.GetLength(0));
			
			if(int.Parse(data[n,(int)Para.RARE]) == rare){
				return int.Parse(data[n,(int)Para.ID]);
			}
		}
		return -1;
	}
#endregion


}
