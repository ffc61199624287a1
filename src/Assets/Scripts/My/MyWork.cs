/*
 * Gathers helpers for files, PlayerPrefs, encryption and hashing, Resources, numbers and text, the
 * device, and one HTTP request at a time. setAngo32 must run before the encrypted PlayerPrefs
 * calls, which read the key and IV it stores. Line wrapping runs in stages: splitWidth cuts lines
 * by width in half-width units, splitNumAdjustment moves characters that may not start a line
 * back, and SplitAndLine joins the result with newlines.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

//便利関数まとめ。new MyWork()でもAddComponentでも使える
public class MyWork : MonoBehaviour {

	//タイルの位置
	public class TilePos {
		public int x;
		public int y;
		public TilePos(int x, int y){
			this.x = x;
			this.y = y;
		}
	}

	//ボタンなどを押した時に呼ぶ
	public delegate void ClickMethod();

	//PlayerPrefs暗号用の鍵と初期値（32文字）
	private string angoKey;
	private string angoIV;

	/// <summary>
	/// Holds only the newest request; wwwIsEnd, wwwIsError and wwwGetText throw
	/// NullReferenceException until www has run once.
	/// </summary>
	private WWW wwwObj;

	//----------------------------------------
	//ファイル（Application.persistentDataPathの下）

	public static string getDPathStatic(string path){
		return Application.persistentDataPath + "/" + path;
	}
	//フォルダがなければ作って書く
	public static void saveDmobileStatic(string path, string text){
		saveDbyteStatic(getDPathStatic(path), Encoding.UTF8.GetBytes(text));
	}
	public static string loadDmobileStatic(string path){
		return File.ReadAllText(getDPathStatic(path));
	}
	public static bool isDFileStatic(string path){
		return File.Exists(getDPathStatic(path));
	}
	public void saveDmobile(string path, string text){
		saveDmobileStatic(path, text);
	}
	public string loadDmobile(string path){
		return loadDmobileStatic(path);
	}
	public bool isDFileMobile(string path){
		return isDFileStatic(path);
	}
	public void directoryMobile(string path){
		Directory.CreateDirectory(getDPathStatic(path));
	}
	public bool isDDirectoryMobile(string path){
		return Directory.Exists(getDPathStatic(path));
	}
	//バイナリはフルパスで読み書きする
	public static byte[] loadDbyteStatic(string fullpath){
		return File.ReadAllBytes(fullpath);
	}
	public static void saveDbyteStatic(string fullpath, byte[] data){
		Directory.CreateDirectory(Path.GetDirectoryName(fullpath));
		File.WriteAllBytes(fullpath, data);
	}

	//----------------------------------------
	//PlayerPrefs

	public void savePref(string key, string text){
		PlayerPrefs.SetString(key, text);
		PlayerPrefs.Save();
	}
	public string loadPref(string key){
		return PlayerPrefs.GetString(key);
	}
	public bool isSaveData(string key){
		return PlayerPrefs.HasKey(key);
	}
	public void setAngo32(string key, string iv){
		angoKey = key;
		angoIV = iv;
	}
	public string getSetAngoKey(){
		return angoKey;
	}
	public string getSetAngoIV(){
		return angoIV;
	}
	public void savePrefAngo(string key, string text){
		savePref(key, ango(text, angoKey, angoIV));
	}
	public string loadPrefAngo(string key){
		return hukugo(loadPref(key), angoKey, angoIV);
	}

	//----------------------------------------
	//暗号（Rijndael 256bitブロック・CBC・PKCS7、鍵と初期値は32文字）

	public string ango(string text, string key, string iv){
		return Convert.ToBase64String(rijndael(true, Encoding.UTF8.GetBytes(text), key, iv));
	}
	public string hukugo(string text, string key, string iv){
		return Encoding.UTF8.GetString(rijndael(false, Convert.FromBase64String(text), key, iv));
	}
	private static byte[] rijndael(bool encrypt, byte[] data, string key, string iv){
		// RijndaelEngine(256) uses a 32-byte block, so the IV must be 32 bytes after UTF-8
		// encoding, and non-ASCII characters take several bytes and change that count. PKCS7
		// padding lets input of any length through.
		PaddedBufferedBlockCipher c = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
		c.Init(encrypt, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(key)), Encoding.UTF8.GetBytes(iv)));
		// DoFinal handles the whole input at once; when decrypting, a wrong key or IV or damaged
		// text usually fails the padding check and throws InvalidCipherTextException.
		return c.DoFinal(data);
	}
	//改ざんチェック用のハッシュ（SHA-256の16進）
	public static string hash(string text, string salt){
		// The salt is appended before hashing, so hash("100", "s") hashes "100s"; the server
		// builds its check the same way.
		return hashToString(text + salt);
	}
	public static string hashToString(string text){
		return BitConverter.ToString(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
	}
	//復号や読み込みで前後に残る空白・NUL・BOMを取る
	public string trimSuper(string text){
		return System.Text.RegularExpressions.Regex.Replace(text, "^[\\s\0\uFEFF]+|[\\s\0\uFEFF]+$", string.Empty);
	}

	//----------------------------------------
	//Resources（拡張子は外して読む）

	private static string noExt(string path){
		// Drops only the last extension: "Data/a.txt" gives "Data/a" and "a.b.txt" gives "a.b".
		return Path.ChangeExtension(path, null);
	}
	public UnityEngine.Object loadR(string path){
		return Resources.Load(noExt(path));
	}
	public string loadRText(string path){
		return Resources.Load<TextAsset>(noExt(path)).text;
	}
	public string loadText(string path){
		return loadRText(path);
	}
	public Sprite[] loadRSprites(string path){
		return Resources.LoadAll<Sprite>(noExt(path));
	}
	public GameObject loadInstantiateUI(string path, Transform parent){
		return loadInstantiateUIStatic(path, parent);
	}
	public static GameObject loadInstantiateUIStatic(string path, Transform parent){
		return loadInstantiateUIStatic(path, parent, Vector3.zero);
	}
	//プレハブを親の下に作る
	public static GameObject loadInstantiateUIStatic(string path, Transform parent, Vector3 pos){
		// The cast needs the loaded asset to be a GameObject; position and scale set afterwards
		// override what the prefab's root held.
		GameObject ob = (GameObject)Instantiate(Resources.Load(noExt(path)), parent);
		ob.transform.localPosition = pos;
		ob.transform.localScale = Vector3.one;
		return ob;
	}

	//----------------------------------------
	//数・文字

	//0～x-1
	public int random(int x){
		return UnityEngine.Random.Range(0, x);
	}
	//per%の確率でtrue
	public bool kakuritu(int per){
		// random(100) gives 0..99, so kakuritu(30) is true for 30 of the 100 values; 0 or less
		// never holds, 100 or more always does.
		return random(100) < per;
	}
	public Color newColor(int r, int g, int b){
		return newColor(r, g, b, 255);
	}
	public Color newColor(int r, int g, int b, int a){
		return newColor(r, g, b, a / 255f);
	}
	public Color newColor(int r, int g, int b, float a){
		return new Color(r / 255f, g / 255f, b / 255f, a);
	}
	//0埋め
	public string zero(int x, int keta){
		return zeroStatic(x, keta);
	}
	public static string zeroStatic(int x, int keta){
		return x.ToString().PadLeft(keta, '0');
	}
	//半角1、全角2で数えた長さ
	public static int lengthBStatic(string str){
		int len = 0;
		foreach(char c in str){
			// ASCII and half-width katakana (U+FF61..U+FF9F) count 1 and all else counts 2, so
			// "aア" gives 3.
			len += (c < 0x80 || (c >= '\uFF61' && c <= '\uFF9F')) ? 1 : 2;
		}
		return len;
	}
	//num文字ずつに分ける
	public static string[] splitNum(string str, int num){
		// Every char counts 2, so a line holds exactly num chars of any kind: splitNum("abcde", 2)
		// gives "ab", "cd", "e".
		return splitWidth(str, num * 2, false);
	}
	//半角を半分として、全角num文字の幅ずつに分ける
	public static string[] splitNumHankaku(string str, int num){
		return splitWidth(str, num * 2, true);
	}
	private static string[] splitWidth(string str, int width, bool hankaku){
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		string line = string.Empty;
		int len = 0;
		foreach(char c in str){
			int l = hankaku ? lengthBStatic(c.ToString()) : 2;
			// A char that would pass width starts the next line. For splitNumHankaku("abアc", 1),
			// width 2: a and b fill 2, ア would make 4 so "ab" closes, c would make 4 so "ア"
			// closes, leaving "c".
			if(len + l > width){
				list.Add(line);
				line = string.Empty;
				len = 0;
			}
			line += c;
			len += l;
		}
		// Empty input still yields one empty line, so callers get at least one element.
		if(line.Length > 0 || list.Count == 0){
			list.Add(line);
		}
		return list.ToArray();
	}
	//行頭に来てはいけない文字（句読点など）を前の行の最後へ移す
	public static string[] splitNumAdjustment(string[] strs){
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(strs);
		for(int i = 1; i < list.Count; i++){
			// Moves forbidden leading characters one at a time, so ["あい", "。う"] becomes ["あい。",
			// "う"]. The first line is never checked, and the previous line may grow past the
			// width.
			while(list[i].Length > 0 && "、。，．！？!?」』）)…ー～ぁぃぅぇぉっゃゅょァィゥェォッャュョ".IndexOf(list[i][0]) >= 0){
				list[i - 1] += list[i][0];
				list[i] = list[i].Substring(1);
			}
			if(list[i].Length == 0){
				list.RemoveAt(i);
				// The emptied line is removed and i steps back, so the line that slid into its
				// place is checked next.
				i--;
			}
		}
		return list.ToArray();
	}
	//num文字ずつ改行を入れる
	public static string SplitAndLine(string str, int num){
		// For SplitAndLine("あいうえ。", 2), splitNum gives "あい", "うえ", "。", the adjustment moves "。"
		// up, and the join gives "あい\nうえ。".
		return string.Join("\n", splitNumAdjustment(splitNum(str, num)));
	}
	//全角カタカナを半角にする（濁点・半濁点は分ける）
	public static string toHankakuKana(string str){
		string zen = "ァアィイゥウェエォオカキクケコサシスセソタチッツテトナニヌネノハヒフヘホマミムメモャヤュユョヨラリルレロワヲンー。「」、・\u3099\u309A";
		string han = "ｧｱｨｲｩｳｪｴｫｵｶｷｸｹｺｻｼｽｾｿﾀﾁｯﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓｬﾔｭﾕｮﾖﾗﾘﾙﾚﾛﾜｦﾝｰ｡｢｣､･ﾞﾟ";
		StringBuilder sb = new StringBuilder();
		// FormD splits voiced kana first, so ガ becomes カ plus U+3099 and maps to ｶﾞ; zen and han
		// must stay aligned position by position. Characters not in zen pass through but stay
		// decomposed, e.g. é leaves as e plus a combining accent.
		foreach(char c in str.Normalize(NormalizationForm.FormD)){
			int i = zen.IndexOf(c);
			sb.Append(i >= 0 ? han[i] : c);
		}
		return sb.ToString();
	}

	//----------------------------------------
	//端末

	public static bool isPhone(){
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
	public static bool isPhoneOrEditor(){
		return isPhone() || Application.platform == RuntimePlatform.WindowsEditor;
	}
	public static bool isWebGL(){
		return Application.platform == RuntimePlatform.WebGLPlayer;
	}
	public bool japanese(){
		return Application.systemLanguage == SystemLanguage.Japanese;
	}
	public bool isNet(){
		return isNetStatic();
	}
	public static bool isNetStatic(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	//画面の回転を今の向きで止める／戻す
	public static void screenRotateLock(bool lockon){
		if(lockon){
			// A screen wider than tall locks to LandscapeLeft; any other, square included, locks
			// to Portrait.
			Screen.orientation = Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}else{
			Screen.autorotateToPortrait = Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
	}
	public void changeFramerate(int fps){
		Application.targetFrameRate = fps;
	}
	public static void gcAll(){
		GC.Collect();
	}

	//----------------------------------------
	//通信

	public void www(string url, WWWForm form){
		if(wwwObj != null) wwwObj.Dispose();
		wwwObj = new WWW(url, form);
	}
	//エラーなしで終わった
	public bool wwwIsEnd(){
		return wwwObj.isDone && string.IsNullOrEmpty(wwwObj.error);
	}
	public bool wwwIsError(){
		return wwwObj.isDone && !string.IsNullOrEmpty(wwwObj.error);
	}
	public string wwwGetText(){
		return wwwObj.text;
	}

	//----------------------------------------
	//日付が前回(lastday)から変わっていたらtrue、今日を記録する
	public bool isOverTimeDay(ref string lastday){
		string today = DateTime.Now.ToString("yyyyMMdd");
		// yyyyMMdd strings sort in date order, so an ordinal compare works. An empty lastday is
		// smaller than any date, and a clock set back returns false without lowering lastday.
		if(string.CompareOrdinal(today, lastday) <= 0){
			return false;
		}
		lastday = today;
		return true;
	}

	//クラス名から作る（必殺技演出のパーツ）
	public static T createInstance<T>(string className, MyWork w, tips_Doja3_draw tDd, Graphics g){
		// Type.GetType without an assembly name searches only the calling assembly and mscorlib,
		// and an unknown name gives null, which makes CreateInstance throw. The class needs a
		// constructor taking these three arguments in this order.
		return (T)Activator.CreateInstance(Type.GetType(className), w, tDd, g);
	}
}
