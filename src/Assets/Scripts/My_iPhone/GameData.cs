/*
 * Runs as the single persistent game object that boots the app and owns shared services: MyWork,
 * MySound, touch input and the SaveData instance sd. Awake creates the services, loads the saves,
 * then decides on ads, and a coroutine later reports failed network or ad checks to Analytics.
 * Saves use two files: savePath3 holds sd as JSON and savePath2 holds the raw sp byte block as
 * text. On mobile both go through w.ango and w.hukugo under the save folder, and on WebGL they go
 * to prefs. The static saveNow flag stops a save from starting inside another and blocks the
 * Android back-button quit while a save runs.
 */
using UnityEngine;
using System;
using System.Collections;
using static Json;
using System.Collections.Generic;
using My;
using UnityEngine.Analytics;

namespace My {
//おおもとの流れの中にいて、
public class GameData : MonoBehaviour {
	/// <summary>
	/// When DEBUG is true, save does nothing and load only reads the user save file if
	/// LOAD_USERSAVE is set.
	/// </summary>
	public static bool DEBUG=false;//もうすぐアプリのセーブデータ
	public static bool NETOFF=false;//通信切る
	public static bool LOAD_USERSAVE=false;//特殊なセーブファイルを読む

	public static string APPVERSION="1.0.0";

	public static string[] medalShop_iphone_ids=new string[]{"zubababa_1","zubababa_3","zubababa_6","zubababa_10","zubababa_30"};

	public static string INFO_PATH="lvup/info.dat";//お知らせ情報
	public static string GAME_MAINPATH="lvup";//メインセーブ場所

	public static bool saveNow=false;//保存処理中かどうか。

	public bool autoRun;//オートランフラグ

	[HideInInspector]
	public MyTouch t;
	[HideInInspector]
	public static MySound s;//サウンド
	public MyWork w;

	private static bool applicationInvoke;//一定時間後に裏にいて動作してたらtrueにする

	private static MyWork.ClickMethod gl;

	public SaveData sd=new SaveData();//セーブすべきデータ管理クラス

	public string passCode=string.Empty;//パスコード

	/// <summary>
	/// The five sizes add up to 30039, the length of sp; getSpStartPos adds the sizes before a
	/// group to find where that group starts.
	/// </summary>
	public static int[] spSize=new int[5]{16,30005,13,1,4};//セーブデータサイズ
	[HideInInspector]
	public byte[] sp=new byte[30039];//その他いれとくセーブデータ

	//セーブ場所。暗号化されてる
	public static string savefolder="save";

	//セーブデータ名
	public string savePath3="save1";
	public string savePath2="save2";

	//呼ぶ時
	public static GameData getInstance(){
		return GameObject.Find("GameData").GetComponent<GameData>();
	}


	//全てにおいて最初に起動するやつなので
	private void Awake () {
		GameObject main = GameObject.Find("GameData");
		// A second GameData appearing after a scene load destroys itself, so the first instance,
		// which is DontDestroyOnLoad, stays the only one that getInstance finds.
		if(main != null && main != this.gameObject) {
			Destroy(this.gameObject);
			return;
		}
		//シーンを変えてもいいオブジェクトにする
		DontDestroyOnLoad(this.gameObject);

		//MyWorkを使えるようにする
		w=this.gameObject.AddComponent<MyWork>();
		w.setAngo32("KEY_PLACEHOLDER_0000000000000000","IV_PLACEHOLDER_00000000000000000");
		SaveData.english = !w.japanese();

		//フリックはじめに使う
		t=new MyTouch();

		//シーンを変えてもいいオブジェクトにする
		s=this.gameObject.AddComponent<MySound>();//sound

		s.init();


		//フレームレートを下げる
		w.changeFramerate(40);

		//SEをロードする
		//効果音登録
		string[] se=new string[3]{//決定音
				"ok"//決定
				,"select"
				,"cancel"
			};
		// The load order sets SE indices: 0 is "ok", 1 is "select" and 2 is "cancel", which seOK,
		// seSelect and seCancel depend on.
		s.seLoad2(se);


		//セーブ関連のやつ
		initValue();	//初期化
		initShow();
		// load must run before the liteMode and ad checks below, because they read the loaded sd.
		load();

		if(sd.liteMode){
			w.changeFramerate(30);
		}

		//広告を表示する。
		MyMedal m=new MyMedal();
		if(m.getPurchaseNum()<=0){
			bool ad=true;//広告
			// This runs once per save file because of the purchasenum_error flag. Before the
			// hard-coded cutoff, a player with rank changes or medals gets a purchase count added
			// and never sees the banner.
			if(!sd.purchasenum_error){//2016-9-20この処理は一回のみ実行
				sd.purchasenum_error=true;

				if(DateTime.Compare(DateTime.Now,new DateTime(2016,11,20))<=0){
					if(sd.rankSendData.change>0||m.getNum()>0){//ある程度プレイヤーなら進む
						m.addPurchaseNum();
						m.save();

						ad=false;
					}
				}
			}
			if(ad){
				MyAdmob.setBanner("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"
							,"ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY");//バナー広告を表示
			}
		}
		// The increment lives only in memory until the next save call writes it.
		sd.playnum++;//実行回数増加
		if(MyWork.isPhoneOrEditor()&&sd.rokudata_on){
			MyUnityAdsSimple.make();//アンドロイドだったら広告を先に作る
		}

		SaveData.setEnglish(!LanguageData.IsJapanese());

		applicationInvoke=true;
		if(MyWork.isPhone()){
			StartCoroutine(Check());//回線落ち検査
		}
	}

	//起動2分後に広告情報などを見る
	private IEnumerator Check(){
		yield return new WaitForSeconds(120);//2分後に実行

		// Only the third case counts as an error: the network is reachable but no ad has loaded.
		if(!MyWork.isNetStatic()){//ネット取得できてない
			
		}else if(applicationInvoke && MyAdmob.adLoaded){//広告が表示されている

		}else{
			sd.errorNum++;
			// errorNum is not saved here, so it only grows across launches if some later save
			// persists it; the event fires at counts 50, 100, 150 and so on.
			if(sd.errorNum%50==0){//50回に一回
				Dictionary<string,object> param=new Dictionary<string,object>();
				param["playNum"]=sd.playnum;
				param["error"]=sd.errorNum;
				param["type"]=Application.platform.ToString();
				Analytics.CustomEvent("check1",param);
			}
		}
	}

	//初期化処理
	void Start () {
		ConfigCustomize.setCustomizeAll(this);
	}

	//変数の初期化
	private void initValue(){
		

	}
	//見た目の初期化
	private void initShow(){
	
	}

	//常時処理
	void Update () {
		//ここはアンドロイドのみ。バックボタンを押したときゲームを終了させる。
		if(!saveNow&&Application.platform==RuntimePlatform.Android){
			// Quitting is skipped while saveNow is set, so a save in progress finishes first.
			if(Input.GetKey(KeyCode.Escape)){
				Application.Quit();
			}
		}
		ConfigCustomize.rotateLockWhenInit_loop();
	}

	//サウンド再生。
	public static void se(int idd){
		s.se2(idd);
	}
	public static void se(string path){
		// se(string) adds the "sound/se/" prefix, while SE(string) passes the path to MySound
		// unchanged.
		s.se("sound/se/"+path);
	}

	//効果音再生。デフォだとint0,1,2だけ使える
	public static void seOK(){
		se(0);
	}
	public static void seSelect(){
		se(1);
	}
	public static void seCancel(){
		se(2);
	}
	//BGMを鳴らす
	public static void BGM(string path){
		s.bgm(path);
	}
	//BGMのstopとplay
	public static void BGMpause(){
		s.bgmPause();
	}
	public static void BGMreplay(){
		s.bgmReplay();
	}
	public static void SE(string path){
		s.se(path);
	}



	//ここから保存。

	//セーブするかどうかのやつ
	public void save(){
		if(DEBUG){return;}
		if(saveNow){
			return;
		}
		// saveNow is set before anything is written, so a re-entrant call returns early. An
		// exception before the reset would leave it set.
		saveNow=true;

		//保存前
		beforeSave();
		sd.BeforeSave();
		if(!MyWork.isWebGL()){//android&ios
			if(!w.isDDirectoryMobile(savefolder)){//ディレクトリ作成
				w.directoryMobile(savefolder);
			}
			w.saveDmobile(getSaveFolderPath()+savePath3,w.ango(JsonMapper.ToJson(sd),w.getSetAngoKey(),w.getSetAngoIV()));//セーブしていきます		
		}else{
			w.savePrefAngo(savePath3,JsonMapper.ToJson(sd));//セーブしていきます
		}

		saveNow=false;
	}
	
	//ロード
	public void load(){
		if(DEBUG){
			if(LOAD_USERSAVE){//デバッグでもゆーざーのセーブファイルを使いたい
				string cake=w.loadText("usersave/usersave.dat");
				cake=w.trimSuper(cake);

				SaveData cookie=JsonMapper.ToObject<SaveData>(cake);
				sd=cookie;
			}
			return;
		}

		if(MyWork.isWebGL()){
			if(w.isSaveData(savePath3)){
				SaveData cookie=null;
				cookie=JsonMapper.ToObject<SaveData>(w.trimSuper(w.loadPrefAngo(savePath3)));
				sd=cookie;
				afterLoad();
			}else{
				// With no save present yet, the defaults in sd are written so the next launch
				// finds a file.
				save();
			}
		}else if(w.isDFileMobile(getSaveFolderPath()+savePath3)){
			SaveData cookie=null;
			// The file is read, decoded with the stored key and IV, trimmed by trimSuper, and then
			// turned back into a SaveData.
			cookie=JsonMapper.ToObject<SaveData>(w.trimSuper(w.hukugo(w.loadDmobile(getSaveFolderPath()+savePath3),w.getSetAngoKey(),w.getSetAngoIV())));
			//enumは{"___type":"Finger","value":"Piano"}とかに変換される
			sd=cookie;
			afterLoad();
		}else{
			save();
		}
	}

	//暗号化前、Dictionaryを使ってJsonからデータを抜き取って返す
	public string getSaveDataStr(){
		return string.Empty;
	}


	//保存する前の前処理
	private void beforeSave(){
		string sample=System.Text.Encoding.UTF8.GetString(sp);
		if(!MyWork.isWebGL()){//android&ios
			w.saveDmobile(getSaveFolderPath()+savePath2,w.ango(sample,w.getSetAngoKey(),w.getSetAngoIV()));//セーブしていきます		
		}else{
			w.savePrefAngo(savePath2,sample);//セーブしていきます
		}
	}

	//ロード後の処理
	private void afterLoad(){
		string sample=string.Empty;
		if(!MyWork.isWebGL()){//android&ios
			sample=w.hukugo(w.loadDmobile(getSaveFolderPath()+savePath2),w.getSetAngoKey(),w.getSetAngoIV());//ロードしていきます		
		}else{
			sample=w.loadPrefAngo(savePath2);//ロードしていきます
		}

		// sp is replaced by the UTF-8 bytes of the loaded text before sd.AfterLoad runs, so
		// AfterLoad sees the loaded block.
		sp=System.Text.Encoding.UTF8.GetBytes(sample.ToCharArray());

		//ここにセーブデータを反映する
		sd.AfterLoad();
	}

	//ゲームのオリジナルセーブデータのフォルダパスを取得する
	public static string getSaveFolderPath(){
		return savefolder+"/";
	}

	//ここからパスワードを入力したら使えるやつ
	public void passwordShop(int itemID){
		// 1000 adds one medal, 1001 adds 10 Gp and 1002 adds 5 Gp. Any other ID changes nothing
		// but still saves.
		switch(itemID){
		case 1000://メダル
			addMedal(1);
			break;
		case 1001://Gp
			
			addGp(10);
			break;
		case 1002://シークレット
			addGp(5);
			break;
		default:break;
		}
		save();//セーブ
	}

	//パスワードの終了
	public void passwordShopEnd(GameObject go){
		//続ける
		Instantiate(w.loadR("Prefabs/Home/Home"));
		Destroy(go);//これを消して完了
	}


	//Gp増加
	public void addGp(int x){
		sd.gp+=x;
		// Gp and medals are capped at 99999999, and useGp and useMedal clamp at 0 rather than
		// failing.
		if(sd.gp>99999999){
			sd.gp=99999999;
		}
	}

	//メダル増加
	public void addMedal(int x){
		sd.medal+=x;
		if(sd.medal>99999999){
			sd.medal=99999999;
		}
	}


	//Gp消費・足りない場合は何かが起こる
	public void useGp(int x){
		sd.gp-=x;
		if(sd.gp<0){
			sd.gp=0;
		}
	}

	//meda消費・足りない場合は何かが起こる
	public void useMedal(int x){
		sd.medal-=x;
		if(sd.medal<0){
			sd.medal=0;
		}
	}

	//にくを増やす
	public void addMeat(int x){
		sd.meat+=x;
	}

	//にく操作
	public void useMeat(int x){
		// Meat has no floor here; isUseMeat tells whether the current amount covers x.
		sd.meat-=x;
	}

	//にくかどうかをチェック
	public bool isUseMeat(int x){
		if(sd.meat>=x){
			return true;
		}
		return false;
	}

	//保存データを取得する
	public int getMeatNum(){
		return sd.meat;
	}

	//保存する場所を取得する
	public static int getSpStartPos(int group){
		int p=0;
		// Example: group 2 gives 16+30005 = 30021, and group 0 gives 0.
		for(int i=0;i<group;i++){
			p+=spSize[i];
		}
		return p;
	}


	//MyWindowを表示する
	public void makeWindowOK(string coment,string comentEn){
		makeWindowOK(string.Empty,coment,string.Empty,comentEn,null);	
	}
	public void makeWindowOK(string coment,string comentEn,MyWork.ClickMethod method){
		makeWindowOK(string.Empty,coment,string.Empty,comentEn,method);	
	}
	//MyWindowを表示する
	public void makeWindowOK(string title,string coment,string titleEn,string comentEn,MyWork.ClickMethod method){

		GameObject ti = (GameObject)Instantiate(w.loadR("Prefabs/My/MyWindow"));
		
		// Requires an object named BannerCanvas with a Canvas; the window is parented to it at
		// local origin with unit scale.
		GameObject parent=GameObject.Find("BannerCanvas");

		UICanvasSetCamera.only(parent.GetComponent<Canvas>());

		ti.transform.parent = parent.transform;//親子関係にする
		ti.transform.localPosition=Vector3.zero;//位置を0へ
		ti.transform.localScale=Vector3.one;

		//setting
		MyWindowCtr mw=ti.GetComponent<MyWindowCtr>();
		if(method==null){
			// Closing the window always clears the canvas camera setting and plays the select
			// sound; a given method runs after that.
			mw.init(title,coment,titleEn,comentEn,SaveData.english,delegate(){
				UICanvasSetCamera.onlyOff();
				se(1);//se
			});
		}else{
			mw.init(title,coment,titleEn,comentEn,SaveData.english,delegate(){
				UICanvasSetCamera.onlyOff();
				se(1);//se
				method();
			});
		}
	}






	//コンボ増加
	public void addCombo(){
		// Starting from a reset value of 1, two combos give a multiplier of 2.0 and a combo count
		// of 2.
		sd.attack_up_per+=0.5f;
		sd.combo_num++;
	}
	//コンボ減少
	public void resetCombo(){
		sd.attack_up_per=1;
		sd.combo_num=0;
	}

	//アタック力アップを取得
	public float getAttackUpPer(){
		return sd.attack_up_per;
	}

	//コンボ数を取得
	public int getComboNum(){
		return sd.combo_num;
	}








	//これがアドレス
	public static string getCakeK(){
		return "CAKE_K_PLACEHOLDER_0000000000000";
	}
	//これが初期値
	public static string getCakeF(){
		return "CAKE_F_PLACEHOLDER_0000000000000";
	}
	//これが鍵
	public static string getCakeS(){
		return "CAKE_S_PLACEHOLDER_0000000000000";
	}



}

}
