/*
 * Wraps the medal count kept in the GameData save; purchase counters live in PlayerPrefs, and save
 * writes both.
 */
using UnityEngine;

// 栄誉メダルです
// 枚数はMy.GameDataのセーブデータ（sd.medal）、メダル購入の記録はPlayerPrefsに持ちます
public class MyMedal {
	public MyMedal() {}

	public int getNum() {
		return My.GameData.getInstance().sd.medal;
	}

	public void add(int x) {
		My.GameData.getInstance().addMedal(x);
	}

	public void save() {
		My.GameData.getInstance().save();
		PlayerPrefs.Save();
	}

	// メダル購入に使った金額
	public int getMoney() {
		return PlayerPrefs.GetInt("medal_money", 0);
	}

	// メダル購入回数（0なら広告を出す）
	public int getPurchaseNum() {
		return PlayerPrefs.GetInt("medal_purchasenum", 0);
	}

	public void addPurchaseNum() {
		PlayerPrefs.SetInt("medal_purchasenum", getPurchaseNum() + 1);
	}
}
