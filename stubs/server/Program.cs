// Stand-in for the game's server (the PHP scripts under https://server.example/unity/mobile/evtedor/): moving.php moves a save
// between devices, ranking.php keeps the net ranking. It listens on 127.0.0.1 only, keeps what it is sent in memory and answers
// from that. Start: dotnet run --project stubs/server -- PORT; the game reaches it with EVTEDOR_SERVER=http://127.0.0.1:PORT.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public static class Server {
	const string appId = "YOUR_APP_ID", appPass = "YOUR_APP_PASSWORD";
	// the keys the game holds for ranking.php's "ddd" (My.GameData.getCakeK/F/S)
	const string cakeK = "CAKE_K_PLACEHOLDER_0000000000000", cakeF = "CAKE_F_PLACEHOLDER_0000000000000", cakeS = "CAKE_S_PLACEHOLDER_0000000000000";
	const int maxSave = 4 << 20;

	class Upload { public string pass, d; public DateTime time; }
	class User { public string pass, name, resultDay = string.Empty; }
	static HttpListener listener;
	static Random random = new Random();
	static Dictionary<string, Upload> uploads;
	static Dictionary<string, User> users;
	static Dictionary<string, List<string[]>> rankings;

	public static void Main(string[] args) {
		int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("EVTEDOR_PORT") ?? "8765");
		start(port);
		Console.WriteLine("server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	// starts empty
	public static void start(int port) {
		uploads = new Dictionary<string, Upload>();
		users = new Dictionary<string, User>();
		rankings = new Dictionary<string, List<string[]>>();
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(serve) { IsBackground = true }.Start(listener);
	}
	public static void stop() {
		listener.Close();
	}

	static void serve(object l) {
		HttpListener listener = (HttpListener)l;
		while(true) {
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch(Exception) { return; }
			// a game that quit before the answer, or a stop in the middle of one, ends that request only
			try {
				NameValueCollection f = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
				string path = c.Request.Url.AbsolutePath;
				Dictionary<string, object> answer = f["ID"] != appId || f["pass"] != appPass ? error(1)
					: path.EndsWith("/moving.php") ? moving(f) : path.EndsWith("/ranking.php") ? ranking(f) : null;
				if(answer == null) c.Response.StatusCode = 404;
				else c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer)));
				c.Response.Close();
			} catch(Exception e) when(e is HttpListenerException || e is ObjectDisposedException) { }
		}
	}

	static Dictionary<string, object> ok(params object[] kv) {
		Dictionary<string, object> d = new Dictionary<string, object> { { "code", "ok" } };
		for(int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
		return d;
	}
	static Dictionary<string, object> error(int n) {
		return new Dictionary<string, object> { { "code", "error" + n } };
	}
	static string newCode<T>(Dictionary<string, T> used) {
		string s;
		do s = random.Next(10000000, 100000000).ToString(); while(used != null && used.ContainsKey(s));
		return s;
	}

	// moving.php: mode pass (keep d under a new id/pass, or under the sent pair if it is still here), move (give d back), move2 (forget it)
	static Dictionary<string, object> moving(NameValueCollection f) {
		string id = f["moveid"] ?? string.Empty;
		uploads.TryGetValue(id, out Upload u);
		bool pair = u != null && u.pass == f["movepass"];
		if(f["mode"] == "pass") {
			if(f["d"] == null || f["d"].Length > maxSave) return error(2);
			if(!pair) uploads[id = newCode(uploads)] = u = new Upload { pass = newCode<object>(null) };
			u.d = f["d"];
			u.time = DateTime.Now;
			return ok("id", id, "pass", u.pass);
		}
		if(!pair) return error(4);
		if((DateTime.Now - u.time).TotalDays > 7) return error(5);
		if(f["mode"] == "move") return ok("d", u.d);
		if(f["mode"] == "move2" && uploads.Remove(id)) return ok();
		return error(3);
	}

	// ranking.php: mode entry (name -> user id/pass), add (a score), info (lines of ranks min..max), result (the day's rank reward, once)
	static Dictionary<string, object> ranking(NameValueCollection f) {
		if(f["mode"] == "entry") {
			string id = newCode(users);
			users[id] = new User { pass = newCode<object>(null), name = f["n"] };
			return ok("id", id, "pass", users[id].pass);
		}
		string userid = f["userid"] ?? string.Empty, today = DateTime.Now.ToString("yyyy/MM/dd");
		if(!users.TryGetValue(userid, out User u) || u.pass != f["userpass"]) return error(4);
		if(f["mode"] == "result") {
			int done = u.resultDay == today ? 1 : 0;
			u.resultDay = today;
			return ok("rankresultok", done);
		}
		if(!rankings.TryGetValue(f["r"] ?? "0", out List<string[]> list)) rankings[f["r"] ?? "0"] = list = new List<string[]>();
		if(f["mode"] == "add") {
			// NAME, USERID, UPDAY, UPNUM, BASESCORE, SCORE, F, LV, KILL, TIME, REPLAY (RankingWindowLine.DataPara)
			string[] old = list.Find(l => l[1] == userid);
			list.Remove(old);
			string[] line = { u.name, userid, today, string.Empty + (old == null ? 1 : int.Parse(old[3]) + 1), f["base"], f["score"],
				f["f"], f["lv"], f["kill"], f["time"], f["over"] };
			int score = int.Parse(line[5]), rank = list.Count(l => int.Parse(l[5]) >= score) + 1;
			list.Insert(rank - 1, line);
			string ddd = userid + "\t" + rank + "\t" + list.Count + "\t";
			return ok("rank", rank, "num", list.Count, "ddd", ango(ddd + hash(ddd, cakeS), cakeK, cakeF));
		}
		if(f["mode"] == "info") {
			int min = Math.Max(1, int.Parse(f["min"])), max = int.Parse(f["max"]);
			return ok("top", string.Join("\n", list.Skip(min - 1).Take(max - min + 1).Select(l => string.Join("\t", l))), "num", list.Count);
		}
		return error(3);
	}

	// the game's MyWork.ango / MyWork.hash
	static string ango(string text, string key, string iv) {
		PaddedBufferedBlockCipher c = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
		c.Init(true, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(key)), Encoding.UTF8.GetBytes(iv)));
		return Convert.ToBase64String(c.DoFinal(Encoding.UTF8.GetBytes(text)));
	}
	static string hash(string text, string salt) {
		return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(text + salt))).ToLower();
	}
}
