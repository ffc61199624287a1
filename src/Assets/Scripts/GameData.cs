/*
 * Holds one game's state: score, gold, medals, bag and storehouse item slots, encyclopedia
 * counters, delivery goals and dungeon progress. It also turns dungeon floor numbers into levels
 * and damage values. The constructor reads system settings into the EvteDor.MySound passed in,
 * builds the master-data Library and the encyclopedia tables from it, then creates p; load fills
 * those tables by position, so they must already be sized. Items enter through addItem or addSoko,
 * which also update the encyclopedia, the newest-item lists and the delivery checks that fill
 * supplyComp. save writes one semicolon-delimited string behind a length header, plus settings,
 * completion flags and an encrypted, hash-checked JSON copy of angoya; load reads them back in the
 * same order.
 */
using UnityEngine;
using System;
using My;
using static Json;

/**
 * ステータスデータクラス
 */
public class GameData
{

	/// <summary>
	/// Every SP_write_s and SP_load_s call goes through tDsp. Slot 0 holds system settings, slot 1
	/// the main save string, slot 3 config_speed and slot 4 the four completion flags.
	/// </summary>
	private tips_Doja3_sp tDsp = new tips_Doja3_sp();
	/// <summary>
	/// tCw supplies the splitting, parsing, length, random and sort helpers used throughout the
	/// class.
	/// </summary>
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	//サウンド
	private EvteDor.MySound so;

	//マスターデータ
	public static Library library;
	/// <summary>
	/// The constructor assigns the same Library to this field and to the static library field.
	/// makeBook and every l.getItem and l.getEnemy lookup read from it.
	/// </summary>
	public Library l;

	//はじめから／つづきから フラグ
	public bool hajimekara;
	public bool tudukikara;

	//保存用ariフラグ
	public int saveari;

	/**
	 * コンストラクタ
	 */
	public GameData(EvteDor.MySound so)
	{
		// so must be set before loadSysData, which writes the stored volumes straight into it and
		// calls so.volume().
		this.so = so;
		loadSysData();
		// The Library has to exist before makeBook, which sizes the encyclopedia tables from
		// l.item and l.enemy.
		l = new Library();
		library = l;
		makeBook();

		// p is built after the library and books because its constructor receives this GameData;
		// loadMakeP later overwrites its fields from a save.
		p = new MapChara(null,this,null);
		p.makeP();
		p.setIndex(1);

		// Replaces the field-initialized AngoYa; angoyaLoad swaps in a decoded copy only when
		// stored data exists and its hash matches.
		angoya = new AngoYa();
	}

	/**
	 * アングヤ書き込み
	 */
	private void angoyaSave(){
		// The parameterless forms use id 1, so the stored name is angoyaPath followed by 1.
		angoyaSave(1);
	}
	private void angoyaSave(int id){
		MyWork ff = new MyWork();
		string buff = JsonMapper.ToJson(angoya);
		// Appends a tab and a salted hash of the JSON text; angoyaLoad splits on that tab and
		// recomputes the hash to decide whether to accept the data.
		buff += "\t" + MyWork.hash(buff,AngoYa.getSalt());
		// The JSON-plus-hash string is encrypted with AngoYa's key and get4 value, and angoyaLoad
		// reverses it with ff.hukugo using the same pair.
		buff = ff.ango(buff,AngoYa.getKey(),AngoYa.get4());
		string idPath = angoyaPath + id;
		// WebGL builds store the text through ff.savePref under the bare name. Other platforms
		// write a file of that name inside the folder from My.GameData.getSaveFolderPath(), and
		// angoyaLoad branches the same way.
		if(Application.platform == RuntimePlatform.WebGLPlayer){
			ff.savePref(idPath,buff);
		}else{
			ff.saveDmobile(My.GameData.getSaveFolderPath() + idPath,buff);
		}
	}
	/**
	 * アングヤ読み込み
	 */
	private void angoyaLoad(){
		angoyaLoad(1);
	}
	private void angoyaLoad(int id){
		MyWork ff = new MyWork();
		string idPath = angoyaPath + id;
		string buff = "";
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			// When nothing is stored, the method returns and the current angoya is left untouched.
			if(!ff.isSaveData(idPath)){
				return;
			}
			buff = ff.loadPref(idPath);
		} else {
			if(!ff.isDFileMobile(My.GameData.getSaveFolderPath() + idPath)){
				return;
			}
			buff = ff.loadDmobile(My.GameData.getSaveFolderPath() + idPath);
		}
		buff = ff.hukugo(buff,AngoYa.getKey(),AngoYa.get4());
		string[] lll = buff.Split('\t');
		// The hash is recomputed over the trimmed JSON part and compared with the stored hash
		// after trimSuper and Trim. On a mismatch the method returns early and keeps the in-memory
		// angoya.
		string hashbuff = MyWork.hash (lll[0].Trim(),AngoYa.getSalt());
		lll [1] = ff.trimSuper (lll [1]);
		hashbuff = hashbuff.Trim ();
		if (!lll[1].Equals(hashbuff) ) {
			return;
		}

		// Only a payload that passed the hash comparison reaches JsonMapper and replaces angoya.
		AngoYa angya = JsonMapper.ToObject<AngoYa>(lll [0]);
		this.angoya = angya;
	}

	/**
	 * ダメージパラメーター
	 * 1- 200Fまで　2.5刻み
	 * 201-220までレーズ12.5
	 * 221-230までレーズ25
	 * 231-300までレーズ約7.14
	 */
	public int getBParaF(int ff){
		// Piecewise linear in ff, with each band restarting from its own base, and the cast
		// truncates. Examples: ff 50 gives 125, ff 150 gives 2.5*50+250 = 375, ff 210 gives
		// 12.5*10 = 125, ff 225 gives 25*5+250 = 375, and ff 231 gives 7.142857+500 truncated to
		// 507.
		if (ff <= 100) {
			return (int)(2.5f * ff);
		}
		if (ff <= 200) {
			ff -= 100;
			return (int)(2.5f * ff + 250);
		}
		if (ff <= 220) {
			ff -= 200;
			return (int)(12.5f*ff);
		}
		if (ff <= 230) {
			ff -= 220;
			return (int)(25f*ff + 250);
		}
		if (ff <= 300) {
			ff -= 230;
			return (int)(7.142857f*ff + 500);
		}
		// Floors above 300 fall through every band and get 0.
		return 0;
	}
	/**
	 * 装備パワーダメージ
	 */
	public int getBParaFEquipPower(int ff){
		// Up to 200, the result is ff rounded up to a multiple of ten, except that values of 10
		// and below are returned as they are. For example, ff 7 gives 7, ff 23 gives 30 and ff 40
		// gives 40.
		if (ff <= 200) {
			//200Fまで10刻み
			if(ff <= 10){return ff;}
			if(ff%10 == 0){return (ff/10)*10;}
			return ((ff/10)+1)*10;
		}
		// ff 210 gives 50 here, and ff 225 gives 150 in the next band.
		if (ff <= 220) {
			return (ff-200) * (5) ;
		}
		if (ff <= 230) {
			return (ff-220) * 10 + 100;
		}
		//230-300 エクストラだよ的な感じ。
		int lvpp = ff-230;
		if(lvpp%10 == 0){return (lvpp/10)*70+200;}
		return ((lvpp/10)+1)*70+200;
	}


	//以下　プレイヤーレベル算出関係

	/**
	 * アイテムレベル算出　最低保証なし
	 * 1 - 100Fまで レベルアップ0.1
	 * 101-200まで　レーズ0.2
	 * 201-220まで　レーズ0.5
	 * 221-230まで　レーズ2
	 * 231-300まで　レーズ約0.571
	 */
	public int getItemLvF(int ff){
		// Uses the same band layout as getBParaF with smaller slopes and truncation: ff 55 gives
		// 5, ff 150 gives 20, ff 210 gives 5, ff 225 gives 20 and ff 265 gives 50. Floors 1 to 9
		// and floors above 300 give 0.
		if (ff <= 100) {
			return (int)(0.1f * ff);
		}
		if (ff <= 200) {
			ff -= 100;
			return (int)(0.2f * ff + 10);
		}
		if (ff <= 220) {
			ff -= 200;
			return (int)(0.5f*ff);
		}
		if (ff <= 230) {
			ff -= 220;
			return (int)(2*ff + 10);
		}
		if (ff <= 300) {
			ff -= 230;
			return (int)(0.5714286f*ff+30);
		}
		return 0;
	}

	/**
	 * アイテムレベル算出 ランダムなので最低保証あり
	 * 最低 1
	 */
	public int getItemLvF(int ff,int r){
		// Adds tCw.random2(r) to the fixed level, then raises any result of 0 or less to 1, so
		// this overload never returns below 1.
		int gg = this.getItemLvF(ff)+tCw.random2(r);
		if(gg <= 0){gg = 1;}
		return gg;
	}

	/**
	 * モンスター現在のレベル算出
	 * 与えられたレベルから 現在のダンジョンF換算 - 与えられたFで 換算を差し引く
	 * もし　特定のダンジョンFより 低くなることがある場合は 1にして返す
	 */
	public int getEnemyLv(int idd){
		// l.getEnemy(idd,5) is compared with dangeonF as a floor number. At or above the current
		// floor the level is 1; otherwise it is the getLvF difference between the two floors, at
		// least 1. For example, value 10 on floor 50 gives getLvF(50)=26 minus getLvF(10)=6, which
		// is 20.
		int gg = l.getEnemy(idd,5); 
		if(gg >= dangeonF){return 1;}
		if(gg < dangeonF){
			gg = this.getLvF(dangeonF) - this.getLvF(gg);
			if(gg < 1){gg = 1;}
			return gg;
		}
		return 1;
	}

	/**
	 * ダンジョンからプレイヤーレベルを算出する
	 * 1 - 200F  0.5 max 99
	 * 201 - 220 2.5 max 50
	 * 221 - 230 5     max 99
	 * 231 - 300 約1.43    max 999 
	 */
	public int getLvF(int ff){
		// Each band has its own base and cap: ff 150 gives 76, ff 200 gives 101 capped to 99, ff
		// 210 gives 26, ff 225 gives 75 and ff 300 gives 199.
		if (ff <= 200) {
			int lv1 = (int)(0.5f * ff + 1);
			if(lv1 > 99){lv1 = 99;}
			return lv1;
		}
		if (ff <= 220) {
			int lv2  = (int)(2.5f * (ff-200)+1);
			if(lv2 > 50){lv2 = 50;}
			return lv2;
		}
		if (ff <= 230) {
			int lv3  = (int)(5 * (ff-220)+50);
			if(lv3 > 99){lv3 = 99;}
			return lv3;
		}
		int lv4 = (int)(1.4285715f * (ff-230)+99);
		// With ff up to 300 this band peaks at 199, so the 999 cap only applies to larger inputs.
		if(lv4 > 999){lv4 = 999;}
		return lv4;
	}



	/**
	 * アイテムを追加する
	 * アイテムボックスに追加
	 */
	public bool addItem(Item it)
	{
		// Only the first itemMax slots are searched even though item holds 300, and the first
		// empty slot wins. On success, the item's index and bag are set, itemNum grows, and the
		// encyclopedia, newItem and delivery checks are updated. A full bag returns false and
		// changes nothing.
		for (int i = 0; i < itemMax; i++) 
		{
			if (item [i] == null)
			{
				it.setIndex(i);
				it.bag = GameData.BAG;
				item [i] = it;
				itemNum ++;
				upBookItem (it);
				upNewItemList (it);
				// checkSupply runs after the item is in its slot, so getHaveItemNum already counts
				// it.
				checkSupply();
				return true;
			}
		}
		return false;
	}

	/**
	 * アイテムをアイテムボックスから空いている蔵に移動
	 */
	public bool moveItem(Item it)
	{
		// Moves by value: a new Item with only it's id and lv goes into the first free storehouse
		// slot, and bag slot it.index is cleared. The encyclopedia, newest lists and delivery
		// checks are not touched, and a full storehouse returns false with the bag unchanged.
		for (int i = 0; i < sokoMax; i++) 
		{
			if (soko [i] == null)
			{
				item[it.index] = null;
				Item a = new Item(this,it.id,it.lv);
				a.setIndex(i);
				a.bag = GameData.SOKO;
				soko [i] = a;
				itemNum--;
				sokoNum++;
				return true;
			}
		}
		return false;
	}

	/**
	 * アイテム追加　蔵
	 */
	public bool addSoko(Item it)
	{
		// Storehouse counterpart of addItem: it takes the first free slot below sokoMax, sets
		// index and bag, raises sokoNum, and updates the encyclopedia, newSoko and delivery
		// checks.
		for (int i = 0; i < sokoMax; i++) 
		{
			if (soko [i] == null)
			{
				it.setIndex(i);
				it.bag = GameData.SOKO;
				soko [i] = it;
				sokoNum ++;
				upBookItem (it);
				upNewSokoList (it);
				checkSupply();
				return true;
			}
		}
		return false;
	}
	/**
	 * アイテム蔵からアイテムボックスに移動
	 */
	public bool moveSoko(Item it)
	{
		// Reverse of moveItem: it copies id and lv into the first free bag slot and clears
		// soko[it.index]. When the bag is full it returns false without changes.
		for (int i = 0; i < itemMax; i++) 
		{
			if (item [i] == null)
			{
				soko[it.index] = null;
				Item a = new Item(this,it.id,it.lv);
				a.setIndex(i);
				a.bag = GameData.BAG;
				item [i] = a;
				sokoNum--;
				itemNum++;
				return true;
			}
		}
		return false;
	}

	/**
	 * アイテム蔵追加 アイテム蔵かアイテム袋に追加
	 */
	public void addSoko2(Item it)
	{
		//まず蔵に追加。ダメならアイテムへ
		if (sokoNum < sokoMax) 
		{
			// The storehouse is used while sokoNum is below sokoMax; otherwise the bag is tried.
			// If the bag is also full, addItem's false result is dropped and the item is not
			// stored.
			addSoko(it);
		} else {
			addItem(it);
		}
	}

	/**
	 * 新規入手アイテム管理　アイテム
	 */
	private void upNewItemList(Item it)
	{
		// Keeps newItem as a most-recent-first list. Non-null entries are packed to the front in
		// order, shifted one place right so the last drops off, and it goes into slot 0. For
		// example, entries A, null, B pack to A, B, and adding C gives C, A, B.
		Vector ss = new Vector();
		for (int i = 0; i < newItem.Length; i++){
			if(newItem[i] != null){
				ss.addElement(newItem[i]);
			}
		}
		for (int i = 0; i < newItem.Length; i++){
			if(i < ss.size()){
				newItem[i] = (Item)ss.elementAt(i);
			}else{
				newItem[i] = null;
			}
		}
		for (int i = newItem.Length -1; i > 0; i--) {
			newItem[i] = newItem[i-1];
		}
		newItem [0] = it;
	}

	/**
	 * 新規入手アイテム管理　蔵
	 */
	private void upNewSokoList(Item it)
	{
		// Applies the same packing, shifting and insertion as upNewItemList to newSoko.
		Vector ss = new Vector();
		for (int i = 0; i < newSoko.Length; i++){
			if(newSoko[i] != null){
				ss.addElement(newSoko[i]);
			}
		}
		for (int i = 0; i < newSoko.Length; i++){
			if(i < ss.size()){
				newSoko[i] = (Item)ss.elementAt(i);
			}else{
				newSoko[i] = null;
			}
		}

		for (int i = newSoko.Length -1; i > 0; i--) {
			newSoko[i] = newSoko[i-1];
		}
		newSoko [0] = it;
	}

	/**
	 * アイテムを削除する
	 * アイテム削除と 入っていた部屋に配列対応して返す
	 */
	public void removeItem(Item it,int have)
	{
		// Entries are matched by slot index, not by reference, so whatever sits at it.index is
		// removed. The newItem or newSoko entry with the same index is cleared too, leaving a gap
		// that the next list update packs away. Any have value other than BAG is treated as the
		// storehouse.
		if(have == GameData.BAG)
		{
			for (int i = 0; i < item.Length; i++) {
				if (item [i] != null && item[i].index == it.index) {
					for (int j = 0; j < newItem.Length; j++) {
						if(newItem[j] != null && newItem[j].index == item[i].index){
							newItem[j] = null;
							break;
						}
					}
					item[i] = null;
					itemNum--;
					break;
				}
			}
		} else {
			for (int i = 0; i < soko.Length; i++) {
				if (soko [i] != null && soko[i].index == it.index) {
					for (int j = 0; j < newSoko.Length; j++) {
						if(newSoko[j] != null && newSoko[j].index == soko[i].index){
							newSoko[j] = null;
							break;
						}
					}
					soko[i] = null;
					sokoNum--;
					break;
				}
			}
		}
	}

	/**
	 * アイテムを削除 バッグのアイテムのみ
	 */
	public void removeItemBag(Item it)
	{
		removeItem(it , BAG);
	}

	/**
	 * アイテムを削除 蔵のアイテムのみ
	 */
	public void removeItemSoko(Item it)
	{
		removeItem(it , SOKO);
	}

	/**
	 * アイテムを削除 アイテムのみ どちらかが分かっているとき
	 */
	public void removeItem(Item it)
	{
		// The container is chosen from the item's own bag field.
		removeItem(it , it.bag);
	}

	/**
	 * バッグの全アイテム削除
	 */
	public void removeAllBag()
	{
		// itemNum is decremented per filled slot and then set to 0 outright, so the result does
		// not depend on the earlier count; newItem is emptied along with the bag.
		for (int i = 0; i < itemMax; i++) 
		{
			if (item [i] != null) 
			{
				item [i] = null;
				itemNum--;
			}
		}
		this.itemNum = 0;
		for (int i = 0; i < this.newItem.Length; i++){
			newItem[i] = null;
		}
	}

	/**
	 * 指定したIDが持っているアイテムの中で LVが小さいまので返す
	 */
	public Item getItemSmall(int id)
	{
		// Collects every item with this id, bag first and then storehouse. The first element of
		// tCw.bubbleSortSmall applied to their levels is used as the position in that combined
		// list, and null is returned when nothing matches.
		Vector vv = new Vector();
		if (item != null) {
			for (int i = 0; i < item.Length; i++) {
				if (item [i] != null && item [i].id == id) {
					vv.addElement(item[i]);
				}
			}
		}
		if (soko != null) {
			for (int i = 0; i < soko.Length; i++) {
				if (soko [i] != null && soko [i].id == id) {
					vv.addElement(soko[i]);
				}
			}
		}
		if (vv.size () > 0) {
			int[] ll = new int[vv.size()];
			for(int i=0;i < ll.Length;i++){
				ll[i] = ((Item)vv.elementAt(i)).lv;
			}
			ll = tCw.bubbleSortSmall(ll);
			return (Item)vv.elementAt(ll[0]);
		}
		return null;
	}

	/**
	 * アイテムを追加する
	 * アイテスボックス、アイテム蔵
	 */
	public void changeItem(Item it,int have,int index)
	{
		// Puts a copy made by new Item(this, it) at the given slot of the chosen container,
		// replacing what was there. Passing null empties the slot and lowers itemNum or sokoNum by
		// one. Placing an item leaves the counts, the newest lists and the encyclopedia as they
		// are.
		Item t = null;
		if(it != null){
			t = new Item(this , it);
			t.setIndex(index);
			t.bag = have;
		}
		if(have == GameData.BAG)
		{
			item [index] = t;
			if(it == null)
			{
				this.itemNum--;
			}
		} else {
			soko [index] = t;
			if(it == null)
			{
				this.sokoNum--;
			}
		}
	}

	/**
	 * 使用アイテムをセットする
	 */
	public void setUseItem(Item it)
	{
		useItem = it;
	}


	/**
	 * ほしいアイテムIDのものを持っているか
	 * 蔵、ボックスを探す
	 */
	public int getHaveItemNum(int id)
	{
		// Counts matching ids across the full length of both arrays, not just up to itemMax and
		// sokoMax; checkSupply relies on this total.
		int hh = 0;
		if (item != null) {
			for (int i = 0; i < item.Length; i++) {
				if (item [i] != null && item [i].id == id) 
				{
					hh++;
				}
			}
		}
		if (soko != null) {
			for (int i = 0; i < soko.Length; i++) {
				if (soko [i] != null && soko [i].id == id) 
				{
					hh++;
				}
			}
		}
		return hh;
	}

	/**
	 * 指定したレベルのカギアイテム(orb)を所持しているか
	 */
	private Item haveKeyItem(int lv,int mode){
		// Searches only the bag for items with group 3, group2 equal to mode and master column 19
		// equal to lv; haveKey passes mode 0 and haveOrb mode 1. Among matches, the first element
		// of tCw.bubbleSortSmall over their levels is the position returned, and no match gives
		// null.
		Vector vv = new Vector();
		for (int i = 0; i < item.Length; i++) {
			if (item [i] != null && item[i].group == 3 && item[i].group2 == mode && l.getItem(item[i],19) == lv) {
				vv.addElement(item[i]);
			}
		}
		if (vv.size () > 0) {
			Item[] it = new Item[vv.size()];
			int[] ll = new int[it.Length];
			for(int i=0;i < it.Length;i++){
				it[i] = (Item)vv.elementAt(i);
				ll[i] = it [i].lv;
			}
			ll = tCw.bubbleSortSmall(ll);
			return it[ll[0]];
		}
		return null;
	}
	/**
	 * 指定したカギアイテムを所持しているか
	 */
	public Item haveKey(int lv)
	{
		return haveKeyItem(lv,0);
	}

	/**
	 * レベルが指定したオーブを持っているか
	 */
	public Item haveOrb(int lv)
	{
		return haveKeyItem(lv,1);
	}

	/**
	 *  復活アイテムを持っているか
	 *  group = 2 group2=2
	 */
	public Item hukkatu()
	{
		// Returns the first bag item in slot order with group 2 and group2 2; the storehouse is
		// not searched.
		for (int i = 0; i < item.Length; i++) {
			if (item [i] != null && item[i].group == 2 && item[i].group2 == 2) {
				return item[i];
			}
		}
		return null;
	}

	/**
	 * アイテムを持つための空きがあるかどうか
	 */
	public bool isHaveItem()
	{
		// True when either container still has a free slot; the result does not say which one.
		if (itemNum < itemMax) {
			return true;}
		if (sokoNum < sokoMax) {
			return true;}
		return false;
	}
	/**
	 * アイテムを持つための空きが x 個あるかどうか
	 */
	public bool isHaveItem(int x)
	{
		// Adds the free slots of both containers. For example, itemMax 60 with itemNum 58 and
		// sokoMax 200 with sokoNum 199 gives 3, so isHaveItem(3) is true and isHaveItem(4) is
		// false.
		int u = itemMax - itemNum;
		u += sokoMax - sokoNum;
		if (u >= x) {
			return true;
		}
		return false;
	}

	/**
	 * ゲームスコア管理
	 */
	public void addScore(int x)
	{
		// The score is clamped to 0 through 99999999. Only a positive x is passed to
		// RankingSendData, and it is passed unclamped, so a gain cut off by the cap is still
		// reported in full.
		score += x;
		if (score < 0) {score = 0;}
		if (score > 99999999) {score = 99999999;}
		if(x>0){
			//ランキング管理
			RankingSendData.getRankingSendData ().addScore (x);
		}
	}

	/**
	 * ゴールド最大99999999;
	 */
	public static int GOLDMAX = 99999999;

	/**
	 * ゲーム内通貨
	 */
	public void addGold(int x)
	{
		// Gold is clamped to 0 through GOLDMAX, and each positive call adds one to
		// RankingSendData's goldadd whatever the amount.
		gold += x;
		if (gold < 0) {gold = 0;}
		if (gold > GOLDMAX) {gold = GOLDMAX;}
		//ランキング管理
		if(x>0){
			RankingSendData.getRankingSendData().goldadd++;
		}
	}
	/**
	 * ゴールドを指定数増やせるかどうか
	 */
	public bool isAddGold(){
		// With x 0 this only checks that gold is not above GOLDMAX.
		return isAddGold(0);
	}
	/**
	 * ゴールドを指定数分増やせるかどうか
	 */
	public bool isAddGold(int x){
		// For example, gold 99999990 with x 10 reaches exactly GOLDMAX and returns true, while x
		// 11 returns false.
		return gold + x <= GOLDMAX;
	}


	/**
	 * 栄誉メダル メダル
	 */
	public void addMedal(int x)
	{
		// After mm.add(x), the sum from medal += x is overwritten by MyMedal's getNum, so the
		// stored count comes from MyMedal. The clamps then keep it between 0 and 99999999.
		medal += x;
		MyMedal mm = new MyMedal();
		mm.add(x);
		medal = mm.getNum();
		if (medal < 0) {medal = 0;}
		if (medal > 99999999) {medal = 99999999;}
	}

	//アイテム
	public Item[] item = new Item[300];

	//アイテム最大
	public int itemMax = 60;


	//アイテム蔵
	public Item[] soko = new Item[1000];

	//アイテム蔵　アイテムMAX
	public int sokoMax = 200;

	//etc
	/**
	 * アイテムを持つ　所有場所
	 */
	public static int BAG = 0;
	/// <summary>
	/// BAG and SOKO are the container codes stored in Item.bag and passed to removeItem and
	/// changeItem.
	/// </summary>
	public static int SOKO = 1;
	/// <summary>
	/// Base name of the angoya save; angoyaSave and angoyaLoad append the id number.
	/// </summary>
	private String angoyaPath = "systema";


	//基本情報======================
	public int score;

	public int gold;

	public int medal;

	/// <summary>
	/// itemNum and sokoNum are kept by hand in each add, move and remove method and written into
	/// the save; nothing here recounts them from the arrays.
	/// </summary>
	public int itemNum;

	public int sokoNum;


	/**
	 * 追加ダンジョン解放フラグ
	 */
	public int addDangeon200;

	//プレイヤーキャラ
	public MapChara p;

	//ステータスデータここまで==================


	//アイテム図鑑============
	public int[][] bookItem;

	//モンハウ図鑑
	public int[][] bookEnemy;
	//錬金図鑑
	public int[][] bookAlchemy;

	//アイテム図鑑制覇フラグ
	public int bookItemComp;
	//モンハウ図鑑制覇フラグ
	public int bookEnemyComp;
	//錬金制覇フラグ
	public int bookAlchemyComp;
	//全制覇フラグ
	public int bookAllComp;


	/**
	 * 完成した　納品アイテム係
	 */
	public int storyComp_op;
	/// <summary>
	/// storyComp_op and these three arrays are saved and loaded whole as fields 23 to 26 of the
	/// save string.
	/// </summary>
	public int[] storyComp_ops = new int[3];
	public int[] storyComp_steps = new int[30];

	public int[] storyComp_tu = new int[4];


	//設定のゲーム全体への反映用。例　ゲームスピード
	public int config_speed = 3;

	//ダンジョンメインとか　最大Fなど

	//メインダンジョン最大到達数値
	public int fMax = 1;

	//メインダンジョン最大到達　201F以降
	public int fMax2 = 201;

	//レベル上限 0:99 1:999
	public int limit;

	//追加ダンジョン
	public int addDangeon;

	//最後に選択したダンジョンF
	public int selectF = 1;

	//最後に選択したダンジョンF　201F以降
	public int selectF2 = 201;


	//クリアフラグ
	public int[] clear = new int[3];

	//調合解放数
	public int alchemyNum = 1;


	//アイテム図鑑情報
	public int[] bookItemC = new int[4];

	//モンハウ図鑑情報
	public int[] bookEnemyC = new int[4];

	//錬金図鑑情報
	public int[] bookAlchemyC = new int[4];


	//納品アイテム係
	public int[][] supply = Etc.newInt(10, 4);
	/// <summary>
	/// swapBuyNum is saved as field 22. Each supply row holds, in order, a kind flag, an item id, a
	/// required count and a done flag, as checkSupply reads them.
	/// </summary>
	public int[] swapBuyNum = new int[15];


	//アイテム新規入手アイテム管理
	public Item[] newItem = new Item[13];
	/// <summary>
	/// newItem and newSoko hold at most 13 entries, newest first. save writes id, lv and index for
	/// each, and load refills them from slot 0 in saved order.
	/// </summary>
	public Item[] newSoko = new Item[13];

	//ダンジョン現在位置
	public int dangeonF = 1;
	//ダンジョンクリアフラグ
	public bool[] clearInfo = new bool[3];

	//ダンジョン内状態
	public int lamp;
	/// <summary>
	/// lamp, poison, poisonP, encount, encountBgm and clearInfo are not written by save and not
	/// restored by load.
	/// </summary>
	public int poison;
	public int poisonP;
	public int encount;
	public bool encountBgm;

	/**
	 * 使うアイテム
	 */
	public Item useItem;

	public bool homeToDangeon;

	/**
	 * ダンジョン用　ゲームオーバー処理を抱えているかどうか
	 */
	public bool gameover;

	//調合解放の通知用
	public int alchemyUp;


	/// <summary>
	/// Replaced in the constructor and by a successful angoyaLoad; angoyaSave writes whatever
	/// instance is here.
	/// </summary>
	public AngoYa angoya = new AngoYa();


	//ひみつー
	public class AngoYa{
		/// <summary>
		/// AngoYa is round-tripped through JsonMapper, so its public fields are the stored format.
		/// ango_got has ANGO_MAX entries, so isGot or got with an index outside 0 to 299 throws.
		/// </summary>
		public static int ANGO_MAX = 300;
		public bool[] ango_got = new bool[ANGO_MAX];
		public bool[] ango_got2 = new bool[100];
		public String ango_got3 = "dfjiaj302jfikan09430gjrgmfdpgkwt-092ik4-gmj@pgk4-t0ik-023tgbijrgj2-349tjg2po4mgj";

		public bool isGot(int index){
			return ango_got [index];
		}
		public void got(int index){
			ango_got [index] = true;
		}
		/// <summary>
		/// Counts true entries in ango_got only; ango_got2 is not included.
		/// </summary>
		public int getGotNum(){
			int got = 0;
			foreach (bool part in ango_got) {
				if (part) {
					got++;}
			}
			return got;
		}
		/// <summary>
		/// getKey, get4 and getSalt are used together by angoyaSave and angoyaLoad. Angoya data
		/// stored under old values cannot pass angoyaLoad's hash comparison after any of them
		/// changes.
		/// </summary>
		public static String getKey(){
			return "YOUR_SAVE_ENCRYPTION_KEY_32CHARS";
		}
		public static String get4(){
			return "YOUR_SAVE_ENCRYPTION_IV_32_CHARS";
		}
		public static String getSalt(){
			return "YOUR_SAVE_HASH_SALT_PLACEHOLDER_";
		}
	}

	//---------------------------------
	//図鑑

	/**
	 * 新規に図鑑登録されたアイテム
	 */
	public Vector firstItem = new Vector();
	/**
	 * アイテムを図鑑に登録する
	 * 新規登録ならtrueを返す
	 */
	private bool upBookItem(Item it)
	{
		// Finds the row whose [0] equals it.id and raises its count in [1], capped at 999. The
		// first acquisition, when the count becomes 1, bumps bookItemC[0] or [2] by master column
		// 4, queues the item in firstItem and returns true. An id without a row returns false and
		// changes nothing.
		for (int i = 0; i < bookItem.Length; i++) 
		{
			if (bookItem [i] [0] == it.id) 
			{
				bookItem [i] [1]++;
				if (bookItem [i] [1] > 999) {
					bookItem [i] [1] = 999;
				}
				if (bookItem [i] [1] == 1) 
				{
					
					if(l.getItem(it,4) == 0){
						this.bookItemC[0]++;
					}else{
						this.bookItemC[2]++;
					}
					firstItem.addElement (it);
					return true;
				}
				break;
			}
		}
		return false;
	}

	/**
	 * エネミーを図鑑に登録する
	 * 新規登録ならtrueを返す
	 */
	public bool upBookEnemy(int id)
	{
		// Counts like upBookItem, but a new entry goes to bookEnemyC[0] or [2] by enemy column 4,
		// while makeBook fills the totals in [1] and [3] from column 5.
		for (int i = 0; i < bookEnemy.Length; i++) 
		{
			if (bookEnemy [i] [0] == id) 
			{
				bookEnemy [i] [1]++;
				if (bookEnemy [i] [1] > 999) {
					bookEnemy [i] [1] = 999;
				}
				if (bookEnemy [i] [1] == 1) 
				{
					
					if(l.getEnemy(id,4) == 0){
						this.bookEnemyC[0]++;
					}else{
						this.bookEnemyC[2]++;
					}
					return true;
				}
				break;
			}
		}
		return false;
	}

	/**
	 * 錬金図鑑に登録する。
	 * 新規登録ならtrue それ以外　false
	 */
	public bool upBookAlchemy(int id)
	{
		// Alchemy rows exist only for items that list materials, so other ids return false; new
		// entries split on item column 4 like the item book.
		for (int i = 0; i < bookAlchemy.Length; i++) 
		{
			if (bookAlchemy [i] [0] == id) 
			{
				bookAlchemy [i] [1]++;
				if (bookAlchemy [i] [1] > 999) {
					bookAlchemy [i] [1] = 999;
				}
				if (bookAlchemy [i] [1] == 1) 
				{
					if(l.getItem(id,4) == 0){
						this.bookAlchemyC[0]++;
					}else{
						this.bookAlchemyC[2]++;
					}
					return true;
				}
				break;
			}
		}
		return false;
	}

	/**
	 * 新規入手アイテムを取り出し、リストを初期化する
	 * 何も無ければNULL
	 */
	public Item[] checkFirstItem()
	{
		// Hands each queued first acquisition over once: the vector is copied to an array and
		// emptied, so the next call returns null until upBookItem adds more.
		if (firstItem.size () > 0) 
		{
			Item[] it = new Item[firstItem.size()];
			for(int i=0;i < it.Length ;i++){
				it[i] = (Item)firstItem.elementAt (i);
			}
			firstItem.removeAllElements ();
			return it;
		}
		return null;
	}

	/**
	 * 図鑑ステータス取得
	 */
	public int getBookItem(int id,int index){
		// Returns the given column of the row for id, or 0 when the id has no row; column 1 is the
		// count. getBookAlchemy and getBookEnemy use the same lookup.
		for (int i = 0; i < bookItem.Length; i++) 
		{
			if (bookItem [i] [0] == id) 
			{
				return bookItem [i] [index];
			}
		}
		return 0;
	}
	public int getBookAlchemy(int id,int index){
		for (int i = 0; i < bookAlchemy.Length; i++) 
		{
			if (bookAlchemy [i] [0] == id) 
			{
				return bookAlchemy [i] [index];
			}
		}
		return 0;
	}
	public int getBookEnemy(int id,int index){
		for (int i = 0; i < bookEnemy.Length; i++) 
		{
			if (bookEnemy [i] [0] == id) 
			{
				return bookEnemy [i] [index];
			}
		}
		return 0;
	}

	/**
	 * 図鑑を作成する
	 */
	private void makeBook()
	{
		// Builds one [id, count] row per master item in l.item order, and counts items whose
		// column 4 is 0 or 1 in bookItemC[1] and [3]. It runs only from the constructor, and load
		// overwrites rows and counters by position, so a save must match the master data's row
		// order.
		bookItem = Etc.newInt (l.item.Length, 2);
		for (int i = 0; i < bookItem.Length; i++) 
		{
			bookItem [i] [0] = Integer.parseInt(l.item [i] [0]);
			int xx = Integer.parseInt(l.item [i] [4]);
			if(xx == 0){
				this.bookItemC[1]++;
			}else if(xx == 1){
				this.bookItemC[3]++;
			}
		}

		bookEnemy = Etc.newInt(l.enemy.Length, 3);
		for (int i = 0; i < bookEnemy.Length; i++) 
		{
			int k = 0;
			// An enemy id that int.TryParse rejects is logged before Integer.parseInt reads the
			// same text.
			if (!int.TryParse (l.enemy [i] [0], out k)) {
				Debug.Log(l.enemy [i] [0]);
			}

			bookEnemy [i] [0] = Integer.parseInt(l.enemy [i] [0]);
			int xx = Integer.parseInt(l.enemy [i] [5]);
			// Enemy totals split on column 5: values of 200 or below go to bookEnemyC[1], higher
			// values to [3].
			if(xx <= 200){
				this.bookEnemyC[1]++;
			}else{
				this.bookEnemyC[3]++;
			}
		}

		//調合素材を持つアイテムを錬金図鑑に登録
		int[][] tt = Etc.newInt (l.item.Length,2);
		// tt is sized for every item, but only its first t rows are filled. An item qualifies when
		// any of columns 12 to 16 is above 0, and the break counts it once even if several are
		// set. bookAlchemy is then created with exactly t rows.
		int t = 0;
		for (int i = 0; i < tt.Length; i++) {
			for (int o = 0; o < 5; o++) {
				int s = Integer.parseInt (l.item [i] [(12+o)]);
				if (s > 0) {
					tt [t] [0] = Integer.parseInt(l.item[i][0]);
					t++;
					int xx = Integer.parseInt(l.item [i] [4]);
					if(xx == 0){
						this.bookAlchemyC[1]++;
					}else if(xx == 1){
						this.bookAlchemyC[3]++;
					}
					break;
				}
			}
		}
		bookAlchemy = Etc.newInt (t, 2);
		for (int i = 0; i < t; i++) {
			bookAlchemy [i] [0] = tt [i] [0];
		}
	}




	/**
	 * 納品可能になったアイテム
	 */
	public Vector supplyComp = new Vector();
	/**
	 * 納品可能になったアイテムを取り出す
	 * 無ければNULLを返す
	 */
	public Item[] checkSupplyComp()
	{
		// Drains supplyComp the way checkFirstItem drains firstItem: copy, clear, return, or
		// return null when empty.
		if (supplyComp.size () > 0) 
		{
			Item[] it = new Item[supplyComp.size()];
			for(int i=0;i < it.Length ;i++){
				it[i] = (Item)supplyComp.elementAt (i);
			}
			supplyComp.removeAllElements ();
			return it;
		}
		return null;
	}

	/**
	 * 納品アイテム情報をチェックする。
	 * 納品可能になったものをsupplyCompに追加する
	 */
	public void checkSupply(){
		// Only rows with an id above 0 in [1] and a done flag of 0 in [3] are tested. When [0] is
		// 0, every material in columns 12 to 16 of item [1] must be held at least [2] times;
		// otherwise item [1] itself must be. A met goal sets [3] to 1, so it completes once, and
		// queues a level-1 Item in supplyComp.
		Vector vv = new Vector ();
		for (int i = 0; i < supply.Length ; i++) {
			if(supply[i][1] > 0 && supply[i][3] == 0)
			{
				int mm = supply[i][1];//納品ID
				if (supply[i][0] == 0) 
				{
					//調合素材がそろっているか
					int xxoo = 0;
					int xx = 0;
					for (int j = 0; j < 5; j++) 
					{
						int z = l.getItem (mm, 12 + j);
						if (z > 0) 
						{
							xx++;
							z = getHaveItemNum (z);
							if (z >= supply[i][2]) {
								xxoo++;
							}
						}
					}
					// For example, two materials needing 3 each, held 4 and 3 times, give xx 2 and
					// xxoo 2, so the goal completes. An item with no material columns set gives 0
					// equal to 0 and completes at once.
					if (xxoo == xx) {
						supply[i][3] = 1;//達成フラグ処理
						vv.addElement(new Item(this,mm,1));
					}
				} else 
				{
					//アイテムを納品できるか
					int xx = getHaveItemNum (mm);
					if (xx >= supply[i][2]) {
						supply[i][3] = 1;//達成フラグ処理
						vv.addElement(new Item(this,mm,1));
					}
				}
			}
		}
		for (int i = 0; i < vv.size (); i++) {
			supplyComp.addElement (vv.elementAt (i));
		}
	}

	/**
	 * storyID
	 */
	public int storyID;

	/**
	 * ストーリーシステムによるシナリオ実行時ダンジョンにはいるフラグ
	 */
	public bool storyToDangeon;



	/**
	 * ダンジョンFを１上げる
	 */
	public void nextF()
	{
		// Advances one floor with hard stops, so 201 and 301 fall back to 200 and 300. Floor 101
		// is kept when fMax is above 100 or score is at least 164000, the latter also setting
		// addDangeon200; otherwise the floor returns to 100.
		dangeonF++;

		if (dangeonF == 101) {
			if (fMax <= 100 && score >= 164000) {
				addDangeon200 = 1;
			} else if (fMax <= 100) {
				dangeonF = 100;
			}
		}
		if (dangeonF == 201) {
			dangeonF = 200;
		}
		if(dangeonF == 301){
			dangeonF = 300;
		}

		// Floors up to 200 raise fMax and unlock alchemy lines on first arrival at 21, 51 and 102,
		// each only upward; alchemyUp records the new number for the notice.
		if (dangeonF <= 200){
			if (dangeonF > fMax) {
				fMax = dangeonF;
				//錬金到達数　21 51 102 202
				if (fMax == 21 && alchemyNum < 2){
					alchemyNum = 2;
					alchemyUp = alchemyNum;
				}else if (fMax == 51 && alchemyNum < 3) {
					alchemyNum = 3;
					alchemyUp = alchemyNum;
				}else if (fMax == 102 && alchemyNum < 4){
					alchemyNum = 4;
					alchemyUp = alchemyNum;
				}
			}

		}else if (dangeonF > fMax2) {
			// Floors above 200 are tracked in fMax2, and first reaching 202 sets alchemyNum to 5
			// without checking its current value.
			fMax2 = dangeonF;
			//錬金到達数 202
			if(fMax2 == 202){
				alchemyNum = 5;
				alchemyUp = alchemyNum;
			}
		}
	}
	/**
	 * プレイヤーレベルあげられるかどうか
	 */
	public bool isAddLvToPlayer(){
		// limit 0 caps at 99 and limit 1 at 999, and any other limit returns false. With limit 0
		// and lv 97, isAddLvToPlayer(2) is true and isAddLvToPlayer(3) is false.
		if(limit == 0 && p.lv < 99 || limit == 1 && p.lv < 999){
			return true;
		}	
		return false;
	}
	public bool isAddLvToPlayer(int x){
		if(limit == 0 && p.lv+x <= 99 || limit == 1 && p.lv+x <= 999){
			return true;
		}	
		return false;
	}








	/// <summary>
	/// Builds one string of semicolon-terminated fields in a fixed order that load reads by
	/// position: score is field 0, the p block field 5, the bag field 6, and so on up to
	/// addDangeon200 at 32. A new or moved field must change both methods together. Item lists are
	/// flat id,lv,index triples, and an empty list is just ';'.
	/// </summary>
	public void save()
	{
		RankingSendData.getRankingSendData().beforeSave();
		int i = 0;
		String spStr = "";
		spStr += ""+score+";";
		spStr += ""+gold+";";
		spStr += ""+medal+";";

		//最大到達F数値
		spStr += ""+fMax+";";
		//最後に選択したダンジョン
		spStr += ""+selectF+";";

		spStr += saveMakeP();

		bool savemu = false;
		//アイテム
		for (i = 0; i < itemMax; i++) {
			if(item[i] != null){
				spStr += ""+item[i].id+",";
				spStr += ""+item[i].lv+",";
				spStr += ""+item[i].index+",";
				savemu = true;
			}
		}
		if (savemu) {
			// The last triple's trailing comma is replaced by the field terminator.
			spStr = spStr.substring(0, spStr.Length - 1) + ";";
		} else {
			spStr += ";";
		}
		//アイテムMAX
		spStr += ""+itemMax+";";
		spStr += ""+itemNum+";";
		//蔵
		savemu = false;
		for (i = 0; i < sokoMax; i++) {
			if(soko[i] != null){
				spStr += ""+soko[i].id+",";
				spStr += ""+soko[i].lv+",";
				spStr += ""+soko[i].index+",";
				savemu = true;
			}
		}
		if (savemu) {
			spStr = spStr.substring(0, spStr.Length - 1) + ";";
		} else {
			spStr += ";";
		}
		//蔵最大
		spStr += ""+sokoMax+";";
		spStr += ""+sokoNum+";";
		savemu = false;
		for (i = 0; i < newItem.Length; i++) {
			if(newItem[i] != null){
				spStr += ""+newItem[i].id+",";
				spStr += ""+newItem[i].lv+",";
				spStr += ""+newItem[i].index+",";
				savemu = true;
			}
		}
		if (savemu) {
			spStr = spStr.substring(0, spStr.Length - 1) + ";";
		} else {
			spStr += ";";
		}
		savemu = false;
		for (i = 0; i < newSoko.Length; i++) {
			if(newSoko[i] != null){
				spStr += ""+newSoko[i].id+",";
				spStr += ""+newSoko[i].lv+",";
				spStr += ""+newSoko[i].index+",";
				savemu = true;
			}
		}
		if (savemu) {
			spStr = spStr.substring(0, spStr.Length - 1) + ";";
		} else {
			spStr += ";";
		}

		//調合ラインの解放
		spStr += ""+alchemyNum+";";


		//図鑑
		//アイテム図鑑を保存
		for (i = 0; i < bookItem.Length; i++) {
			spStr += ""+bookItem[i][0]+",";
			spStr += ""+bookItem[i][1];
			if(i == bookItem.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		for (i = 0; i < bookItemC.Length; i++) {
			spStr += ""+bookItemC[i];
			if(i == bookItemC.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		//モンハウ図鑑保存
		for (i = 0; i < bookEnemy.Length; i++) {
			spStr += ""+bookEnemy[i][0]+",";
			spStr += ""+bookEnemy[i][1];
			if(i == bookEnemy.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		for (i = 0; i < bookEnemyC.Length; i++) {
			spStr += ""+bookEnemyC[i];
			if(i == bookEnemyC.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		//錬金図鑑保存	
		for (i = 0; i < bookAlchemy.Length; i++) {
			spStr += ""+bookAlchemy[i][0]+",";
			spStr += ""+bookAlchemy[i][1];
			if(i == bookAlchemy.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		for (i = 0; i < bookAlchemyC.Length; i++) {
			spStr += ""+bookAlchemyC[i];
			if(i == bookAlchemyC.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		//納品保存
		for (i = 0; i < supply.Length; i++) {
			spStr += ""+supply[i][0]+",";
			spStr += ""+supply[i][1]+",";
			spStr += ""+supply[i][2]+",";
			spStr += ""+supply[i][3];

			if(i == supply.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		for (i = 0; i < swapBuyNum.Length; i++) {
			spStr += ""+swapBuyNum[i];
			if(i == swapBuyNum.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}

		//ストーリー納品系情報
		spStr += ""+storyComp_op+";";
		for (i = 0; i < storyComp_ops.Length; i++) {
			spStr += ""+storyComp_ops[i];
			if(i == storyComp_ops.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		for (i = 0; i < storyComp_steps.Length; i++) {
			spStr += ""+storyComp_steps[i];
			if(i == storyComp_steps.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}
		for (i = 0; i < storyComp_tu.Length; i++) {
			spStr += ""+storyComp_tu[i];
			if(i == storyComp_tu.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}

		//レベル上限
		spStr += ""+limit+";";
		//追加ダンジョン
		spStr += ""+addDangeon+";";
		//最大到達F 201F以降
		spStr += ""+fMax2+";";
		//最後に選択したダンジョン 201F以降
		spStr += ""+selectF2+";";

		//クリア
		for (i = 0; i < clear.Length; i++) {
			spStr += ""+clear[i];
			if(i == clear.Length - 1){
				spStr +=";";
			}else{
				spStr += ",";
			}
		}

		//追加ダンジョン解放フラグ
		spStr += ""+addDangeon200+";";

		// The payload length from tCw.lengthByte, formatted by tCw.zero to five characters, goes
		// at offset 0 of slot 1 and the payload at offset 5. load reads that header first to learn
		// how much to read.
		String spStr2 = tCw.zero (tCw.lengthByte (spStr), 5);
		tDsp.SP_write_s (spStr2, 1, 0);
		tDsp.SP_write_s (spStr, 1, 5);
		// saveari becomes 1 before saveSysData, so the stored system data records that a save
		// exists.
		this.saveari = 1;
		saveSysData();

		// Settings, completion flags and angoya are stored after the main string, each in its own
		// place.
		saveSub ();
		saveSub2 ();
		this.angoyaSave ();
	}

	//ゲームロード
	public void load()
	{
		// Reads the fields in the order save wrote them. Bag and storehouse items return to the
		// slots named by their saved index, while newItem and newSoko fill from 0 in saved order.
		// Slots that the save does not name keep their current contents.
		int i = 0;
		int jj = 0;
		String hh = tDsp.SP_load_s (1, 0, 5);
		String spStr = tDsp.SP_load_s (1, 5, tCw.parse(hh));
		String[] spStr2 = tCw.split (spStr, ";");
		String[] spStr3 = null;



		score = tCw.parse (spStr2 [0]);
		gold = tCw.parse (spStr2 [1]);
		medal = tCw.parse (spStr2 [2]);

		fMax = tCw.parse (spStr2 [3]);
		selectF = tCw.parse (spStr2 [4]);

		loadMakeP(spStr2[5]);

		//アイテム
		spStr3 = tCw.split (spStr2 [6], ",");
		// Each triple is id, lv, index, and the number of triples is the piece count divided by 3.
		for (i = 0; i < spStr3.Length / 3; i++) {
			jj = tCw.parse(spStr3[2 + i * 3]);
			item [jj] = new Item (this, tCw.parse (spStr3 [0 + i * 3]), tCw.parse (spStr3 [1 + i * 3]));
			item [jj].index = jj;
			item [jj].bag = GameData.BAG;
		}
		//アイテムMAX
		itemMax = tCw.parse (spStr2 [7]);
		itemNum = tCw.parse (spStr2 [8]);
		//蔵
		spStr3 = tCw.split (spStr2 [9], ",");
		for (i = 0; i < spStr3.Length / 3; i++) {
			jj = tCw.parse(spStr3[2 + i * 3]);
			soko [jj] = new Item (this, tCw.parse (spStr3 [0 + i * 3]), tCw.parse (spStr3 [1 + i * 3]));
			soko [jj].index = jj;
			soko [jj].bag = GameData.SOKO;
		}
		//蔵最大
		sokoMax = tCw.parse (spStr2 [10]);
		sokoNum = tCw.parse (spStr2 [11]);

		spStr3 = tCw.split (spStr2 [12],",");
		for (i = 0; i < spStr3.Length / 3; i++) {
			newItem [i] = new Item (this, tCw.parse (spStr3 [i * 3]), tCw.parse (spStr3 [1 + i * 3]));
			newItem [i].setIndex(tCw.parse (spStr3 [2 + i * 3]));
			newItem[i].bag = GameData.BAG;
		}
		spStr3 = tCw.split (spStr2 [13],",");
		for (i = 0; i < spStr3.Length / 3; i++) {
			newSoko [i] = new Item (this, tCw.parse (spStr3 [i * 3]), tCw.parse (spStr3 [1 + i * 3]));
			newSoko [i].setIndex(tCw.parse (spStr3 [2 + i * 3]));
			newSoko[i].bag = GameData.SOKO;
		}
		//調合ラインの解放
		alchemyNum = tCw.parse (spStr2 [14]);



		//図鑑保存
		spStr3 = tCw.split (spStr2 [15], ",");
		// Rows are overwritten by position, including the id column, so they line up only when the
		// saved book has the row order that makeBook built.
		for (i = 0; i < (spStr3.Length / 2); i++) {
			bookItem [i] [0] = tCw.parse (spStr3 [i * 2]);
			bookItem [i] [1] = tCw.parse (spStr3 [1 + i * 2]);
		}

		spStr3 = tCw.split (spStr2 [16], ",");
		for (i = 0; i < spStr3.Length; i++) {
			bookItemC [i] = tCw.parse (spStr3 [i]);
		}
		//モンハウ図鑑保存
		spStr3 = tCw.split (spStr2 [17], ",");
		for (i = 0; i < (spStr3.Length / 2); i++) {
			bookEnemy [i] [0] = tCw.parse (spStr3 [i * 2]);
			bookEnemy [i] [1] = tCw.parse (spStr3 [1 + i * 2]);
		}
		spStr3 = tCw.split (spStr2 [18], ",");
		for (i = 0; i < spStr3.Length; i++) {
			bookEnemyC [i] = tCw.parse (spStr3 [i]);
		}

		//錬金図鑑保存
		spStr3 = tCw.split (spStr2 [19], ",");
		for (i = 0; i < (spStr3.Length / 2); i++) {
			bookAlchemy [i] [0] = tCw.parse (spStr3 [i * 2]);
			bookAlchemy [i] [1] = tCw.parse (spStr3 [1 + i * 2]);
		}
		spStr3 = tCw.split (spStr2 [20], ",");
		for (i = 0; i < spStr3.Length; i++) {
			bookAlchemyC [i] = tCw.parse (spStr3 [i]);
		}
		//納品文字列復帰
		spStr3 = tCw.split (spStr2 [21], ",");
		// Supply rows are rebuilt four values at a time in the same kind, id, count, done order.
		for (i = 0; i < (spStr3.Length / 4); i++) {
			supply [i] [0] = tCw.parse (spStr3 [i * 4]);
			supply [i] [1] = tCw.parse (spStr3 [1 + i * 4]);
			supply [i] [2] = tCw.parse (spStr3 [2 + i * 4]);
			supply [i] [3] = tCw.parse (spStr3 [3 + i*4]);
		}
		spStr3 = tCw.split (spStr2 [22], ",");
		for (i = 0; i < spStr3.Length; i++) {
			swapBuyNum [i] = tCw.parse (spStr3 [i]);
		}

		//ストーリー納品系情報
		this.storyComp_op = tCw.parse(spStr2[23]);
		spStr3 = tCw.split (spStr2 [24], ",");
		for (i = 0; i < spStr3.Length; i++) {
			storyComp_ops [i] = tCw.parse (spStr3 [i]);
		}
		spStr3 = tCw.split (spStr2 [25], ",");
		for (i = 0; i < spStr3.Length; i++) {
			storyComp_steps [i] = tCw.parse (spStr3 [i]);
		}
		spStr3 = tCw.split (spStr2 [26], ",");
		for (i = 0; i < spStr3.Length; i++) {
			storyComp_tu [i] = tCw.parse (spStr3 [i]);
		}

		//レベル上限
		limit = tCw.parse (spStr2 [27]);
		//追加ダンジョン
		addDangeon = tCw.parse (spStr2 [28]);
		//最大到達F 201F以降
		fMax2 = tCw.parse (spStr2 [29]);
		//最後に選択したダンジョン 201F以降
		selectF2 = tCw.parse (spStr2 [30]);

		//クリア
		spStr3 = tCw.split (spStr2 [31], ",");
		for (i = 0; i < spStr3.Length; i++) {
			clear [i] = tCw.parse (spStr3 [i]);
		}

		//追加ダンジョン解放フラグ
		addDangeon200 = tCw.parse (spStr2 [32]);

		// Settings, completion flags and angoya load last; loadSub and loadSub2 each write current
		// values when their slot is blank.
		loadSub ();
		loadSub2 ();
		this.angoyaLoad ();
	}

	//キャラ関係保存
	private String saveMakeP(){
		// Encodes p as one comma-separated field ending in ';'. Skills are joined with '.', or
		// written as '0' when absent; each equipment slot is 'id.lv' or '0.0', and all equipMagic
		// pairs are joined with '.' into one piece. For example, sword id 12 at lv 3 becomes
		// '12.3'.
		String spStr = "";
		int i = 0;
		//スキル
		if (p.skill == null) {
			spStr += "0,";
		} else {
			for (i = 0; i < p.skill.Length; i++) {
				spStr += ""+p.skill[i];
				if(i == p.skill.Length - 1){
					spStr += ",";
				}else{
					spStr += ".";
				}
			}
		}
		//スキル汎用データ
		spStr += ""+p.skillPos+",";
		spStr += ""+p.skillID+",";
		//ステータス
		spStr += ""+p.name+",";
		spStr += ""+p.lv+",";
		spStr += ""+p.hpMax+",";
		spStr += ""+p.hp+",";
		spStr += ""+p.spMax+",";
		spStr += ""+p.sp+",";
		spStr += ""+p.power+",";
		spStr += ""+p.gard+",";
		spStr += ""+p.gardm+",";
		spStr += ""+p.serch+",";
		spStr += ""+p.acLv+",";
		spStr += ""+p.acSpeed+",";
		spStr += ""+p.ac+",";
		spStr += ""+p.acNum+",";
		spStr += ""+p.exp+",";
		spStr += ""+p.expN+",";

		if (p.equipSword == null) {
			spStr += "0.0,";
		} else {
			spStr += ""+p.equipSword.id+".";
			spStr += ""+p.equipSword.lv+",";
		}
		if (p.equipShield == null) {
			spStr += "0.0,";
		} else {
			spStr += ""+p.equipShield.id+".";
			spStr += ""+p.equipShield.lv+",";
		}
		if (p.equipGrove == null) {
			spStr += "0.0,";
		} else {
			spStr += ""+p.equipGrove.id+".";
			spStr += ""+p.equipGrove.lv+",";
		}

		for (i = 0; i < p.equipMagic.Length; i++) {
			if (p.equipMagic[i] == null) {
				spStr += "0.0";
			} else {
				spStr += ""+p.equipMagic[i].id+"."+p.equipMagic[i].lv;
			}
			if(i == p.equipMagic.Length - 1){
				spStr += ",";
			}else{
				spStr += ".";
			}
		}

		spStr += ""+p.w_power+",";
		spStr += ""+p.w_gard+",";
		spStr += ""+p.w_gardm+",";
		spStr += ""+p.w_serch+";";
		return spStr;
	}

	//キャラ関係復活
	private void loadMakeP(String str){
		// Reads pieces back by position. A skill piece of '0' leaves p.skill as it was, and
		// equipment is created only for an id above 0, so empty slots keep their previous value.
		String[] spStr = tCw.split (str, ",");
		String[] spStr2 = null;
		int i = 0;
		//スキル
		spStr2 = tCw.split(spStr[0],".");
		if (!spStr2[0].Equals("0")) {
			p.skill = new int[spStr2.Length];
			for (i = 0; i < spStr2.Length; i++) {
				p.skill [i] = tCw.parse (spStr2 [i]);
			}
		}
		//スキル汎用データ
		p.skillPos = tCw.parse (spStr [1]);
		p.skillID = tCw.parse (spStr [2]);
		//ステータス
		p.name = spStr [3];

		//Localize
		if (LanguageData.IsJapanese () == true) {
			// The saved name is discarded: p.name is set from the language check, either to the
			// fixed Japanese name or to its Localize entry.
			p.name = "シロ";
		} else {
			p.name = Localize.GetLocalize ("シロ");
		}

		p.lv = tCw.parse (spStr [4]);
		p.hpMax = tCw.parse (spStr [5]);
		p.hp = tCw.parse (spStr [6]);
		p.spMax = tCw.parse (spStr [7]);
		p.sp = tCw.parse (spStr [8]);
		p.power = tCw.parse (spStr [9]);
		p.gard = tCw.parse (spStr [10]);
		p.gardm = tCw.parse (spStr [11]);
		p.serch = tCw.parse (spStr [12]);
		p.acLv = tCw.parse (spStr [13]);
		p.acSpeed = tCw.parse (spStr [14]);
		p.ac = tCw.parse (spStr [15]);
		p.acNum = tCw.parse (spStr [16]);
		p.exp = tCw.parse (spStr [17]);
		p.expN = tCw.parse (spStr [18]);

		spStr2 = tCw.split (spStr [19], ".");
		if (tCw.parse (spStr2[0]) > 0) {
			p.equipSword = new Item(this , tCw.parse(spStr2 [0]),tCw.parse(spStr2[1]));
		}
		spStr2 = tCw.split (spStr [20], ".");
		if (tCw.parse (spStr2[0]) > 0) {
			p.equipShield = new Item(this , tCw.parse(spStr2 [0]),tCw.parse(spStr2[1]));
		}
		spStr2 = tCw.split (spStr [21], ".");
		if (tCw.parse (spStr2[0]) > 0) {
			p.equipGrove = new Item(this , tCw.parse(spStr2 [0]),tCw.parse(spStr2[1]));
		}

		spStr2 = tCw.split (spStr [22], ".");
		// Three id/lv pairs are read from the flattened piece at offsets 0, 2 and 4.
		for(i=0;i < 3;i++){
			if (tCw.parse (spStr2[i*2]) > 0) {
				p.equipMagic [i] = new Item (this, tCw.parse (spStr2 [i*2]), tCw.parse (spStr2 [1+i*2]));
			}
		}

		p.w_power = tCw.parse (spStr [23]);
		p.w_gard = tCw.parse (spStr [24]);
		p.w_gardm = tCw.parse (spStr [25]);
		p.w_serch = tCw.parse (spStr [26]);
	}

	//設定の保存
	private void saveSub()
	{
		// config_speed is stored as decimal text in slot 3, and loadSub reads one character back,
		// so 3 round-trips as '3'.
		String stt = "" + config_speed;
		tDsp.SP_write_s (stt, 3, 0);
	}

	//設定のﾛｰﾄﾞ
	private void loadSub()
	{
		String spStr = tDsp.SP_load_s (3, 0, 1);
		// A blank slot means nothing was stored yet, so the current config_speed is written
		// instead.
		if (spStr.Trim ().Length == 0) {
			saveSub ();
		} else {
			config_speed = tCw.parse (spStr);
		}
	}

	//システムデータサイズ
	private static int SYS_SPSIZE = 15;





	/**
	 * 図鑑制覇状況を保存する
	 */
	public void saveSub2()
	{
		// The four flags are concatenated without separators, so each one must be a single digit;
		// flags 1, 0, 1, 0 give '1010'.
		string spStr = ""+bookItemComp+bookEnemyComp+bookAlchemyComp+bookAllComp;
		tDsp.SP_write_s (spStr, 4, 0);
	}

	/**
	 * 図鑑制覇状況を読み込む
	 */
	private void loadSub2()
	{
		string spStr = tDsp.SP_load_s (4, 0, 4);
		// Blank data writes the current flags; otherwise each flag is read back from its own
		// character position.
		if (spStr.Trim ().Length == 0) {
			saveSub2 ();
		} else {
			bookItemComp = tCw.parse(spStr.substring(0,1));
			bookEnemyComp = tCw.parse(spStr.substring(1,2));
			bookAlchemyComp = tCw.parse(spStr.substring(2,3));
			bookAllComp = tCw.parse(spStr.substring(3));
		}
	}

	//システムデータロード
	public void loadSysData()
	{
		// When first_check returns 1, 14 characters from offset 1 of slot 0 are split on commas
		// into the three volumes and saveari, and so.volume() applies them. Any other result runs
		// first_write and stores the current values.
		int i = 0;

		try {
			i = tDsp.first_check();
			if (i == 1) {
				String spStr = tDsp.SP_load_s (0, 1, SYS_SPSIZE - 1);
				String[] spStr2 = tCw.split (spStr, ",");
				so.volumeAll = Integer.parseInt (spStr2 [0]);
				so.volumeBgm = Integer.parseInt (spStr2 [1]);
				so.volumeSe = Integer.parseInt (spStr2 [2]);
				so.volume ();
				saveari = tCw.parse(spStr2[3]);
			} else {
				//初回は初期値を書き込む
				tDsp.first_write ();
				saveSysData ();
			}
		} catch (Exception) {
			// Any exception here is logged and swallowed, leaving so's volumes and saveari as they
			// were.
			Debug.Log (" GameData loadSysData()");
		}
	}


	/**
	 * システムデータセーブ
	 */
	public void saveSysData()
	{
		// Writes the volumes and saveari, each followed by a comma, at offset 1 of slot 0, where
		// loadSysData reads. The text has to fit the 14 characters that loadSysData reads.
		String spStr2 = "" + so.volumeAll + "," + so.volumeBgm + "," + so.volumeSe +  "," + saveari + ",";
		tDsp.SP_write_s (spStr2, 0, 1);
	}
}
