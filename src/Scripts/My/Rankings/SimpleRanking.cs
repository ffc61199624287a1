/*
 * Talks to the ranking server through one MyWork's www requests. Each request is a form from
 * makeForm with a mode; the caller polls checkEnd until it stops returning NONE, then reads the
 * parsed reply from getDownData. init must come first, because makeForm reads gd and firstStart
 * reads data and canvas. On first run, firstStart shows a name panel and firstLoop is then called
 * repeatedly until isFirstEnd or isFirstCancel turns true. Score sending, rank reading and the
 * daily reward check only start a request and use the same polling.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ネットランキングのサーバーとの通信。
/// 初回の名前登録、スコア送信、順位の取得、一日一回の順位報酬の確認を行う。
/// </summary>
public class SimpleRanking {

	/// <summary>
	/// 通信結果
	/// </summary>
	public enum Result {
		NONE,//通信中
		OK,//成功
		NOPHP,//サーバーにつながらない
		ERROR//サーバーがエラーを返した
	}

	private string php_id = "YOUR_APP_ID";
	private string php_pass = "YOUR_APP_PASSWORD";
	private string php_url = "https://server.example/unity/mobile/evtedor/ranking.php";

	private MyWork w = new MyWork();
	private My.GameData gd;
	private SimpleRankingData data;
	private Canvas canvas;
	private Json downData;

	//名前入力
	private GameObject ob_entry;
	private InputField input_name;
	private string entry_name;
	/// <summary>
	/// first_send is true while the entry request is out. During that time it blocks a second OK
	/// and Cancel, until firstLoop sees a result.
	/// </summary>
	private bool first_send, first_end, first_cancel, first_nophp;

	public void init(My.GameData gd, SimpleRankingData data, Canvas canvas) {
		this.gd = gd;
		this.data = data;
		this.canvas = canvas;
	}

	/// <summary>
	/// 初回の名前入力。登録済みならすぐ終わる
	/// </summary>
	public void firstStart() {
		// A saved name means registration is already done, so no panel is shown and isFirstEnd is
		// true at once.
		if (data.userName.Length > 0) {
			first_end = true;
			return;
		}
		ob_entry = MyWork.loadInstantiateUIStatic("Prefabs/RankingName", canvas.transform);
		input_name = ob_entry.transform.Find("InputField").GetComponent<InputField>();
		ob_entry.transform.Find("OK").GetComponent<Button>().onClick.AddListener(firstOK);
		ob_entry.transform.Find("Cancel").GetComponent<Button>().onClick.AddListener(firstCancel);
	}
	private void firstOK() {
		//区切り文字は名前に使えない
		entry_name = input_name.text.Replace("\t", string.Empty).Replace("\n", string.Empty).Trim();
		// Nothing is sent when the name is empty after trimming or when a request is already out.
		if (first_send || entry_name.Length < 1) return;
		My.GameData.seOK();
		first_send = true;
		WWWForm form = makeForm("entry");
		form.AddField("n", entry_name);
		w.www(php_url, form);
	}
	private void firstCancel() {
		if (first_send) return;
		My.GameData.seCancel();
		first_cancel = true;
		Object.Destroy(ob_entry);
	}
	public void firstLoop() {
		if (!first_send) return;
		Result result = checkEnd();
		if (result == Result.NONE) return;
		first_send = false;
		Object.Destroy(ob_entry);
		// NOPHP and ERROR both set first_nophp and first_cancel, so a caller that checks only
		// isFirstCancel also stops. The panel has already been destroyed either way.
		if (result != Result.OK) {
			first_nophp = true;
			first_cancel = true;
			return;
		}
		//サーバーが発行したユーザーIDとパスワードで以後送信する
		data.userName = entry_name;
		// The id and pass come from the server's reply and are stored only after an OK result.
		// makeForm then sends them with every later request.
		gd.sd.userID = downData.getStr("id");
		gd.sd.userPass = downData.getStr("pass");
		gd.save();
		first_end = true;
	}
	public bool isFirstEnd() { return first_end; }
	public bool isFirstCancel() { return first_cancel; }
	public bool isFirstNoPHP() { return first_nophp; }

	/// <summary>
	/// スコアを送る。返事はrank、num、ddd(rankとnumを暗号化したもの)
	/// </summary>
	public void rankingScoreAdd(int rankingIndex, int score, SaveData sd) {
		RankingSendData rs = sd.rankSendData;
		WWWForm form = makeForm("add");
		form.AddField("r", rankingIndex);
		form.AddField("n", data.userName);
		form.AddField("score", score);
		form.AddField("base", rs.scoreaddall);
		form.AddField("f", rs.op_f);
		form.AddField("lv", rs.op_lv);
		form.AddField("kill", rs.op_kill);
		form.AddField("time", rs.op_time);
		form.AddField("over", rs.op_over);
		w.www(php_url, form);
	}
	/// <summary>
	/// min位からmax位までの行を取得する。返事はtop(行は\n、項目は\t区切り)とnum
	/// </summary>
	public void rankingInfoGet(int rankingIndex, int min, int max) {
		WWWForm form = makeForm("info");
		form.AddField("r", rankingIndex);
		form.AddField("min", min);
		form.AddField("max", max);
		w.www(php_url, form);
	}
	/// <summary>
	/// 今日の順位報酬をもらえるか。返事のrankresultokが0なら受け取れる
	/// </summary>
	public void rankingCheckResult() {
		w.www(php_url, makeForm("result"));
	}

	public Result checkEnd() {
		// The error test comes first, so a failed request gives NOPHP rather than NONE or OK.
		if (w.wwwIsError()) return Result.NOPHP;
		if (!w.wwwIsEnd()) return Result.NONE;
		// Each finished reply replaces downData, even one whose code is not "ok", so getDownData
		// can still show an ERROR reply.
		downData = new Json(w.wwwGetText());
		if (!downData.getStr("code").Equals("ok")) return Result.ERROR;
		return Result.OK;
	}
	public Json getDownData() {
		return downData;
	}

	private WWWForm makeForm(string mode) {
		// Every request carries the app ID and password, the user id and password from gd.sd, and
		// a mode naming the action: entry, add, info or result.
		WWWForm form = new WWWForm();
		form.AddField("ID", php_id);
		form.AddField("pass", php_pass);
		form.AddField("userid", gd.sd.userID);
		form.AddField("userpass", gd.sd.userPass);
		form.AddField("mode", mode);
		return form;
	}
}
