using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// The player: does Unity's part for the game on the engine stand-in (UnityEngine.Host). It builds a scene, runs frames, feeds
// keys, prints the UI texts that change and the sounds played, and writes the screen to PNG.
//   dotnet run --project player -- [--keys "SCRIPT"] [--platform Android] [--data DIR] [--lang English] [--png FILE] [--scene logo]
// SCRIPT (or standard input, one token per line) is tokens: up down left right select 1 3 7 9 (keyboard; any other KeyCode name,
// e.g. Escape, works too), soft1 soft2 * padup paddown padleft padright padselect (taps on the on-screen pad; the cross pad lights
// the tapped key), KEY:N (hold N frames; a plain key is held 3), wait:N (N frames), click:NAME (a UI Button), type:NAME=TEXT (into
// an InputField), turn (the phone turns: Screen's width and height swap), png:FILE (the screen now). The player ends when the game
// quits or the keys run out.
public static class Player {
	public static int frameCount;
	static int played, opened;
	static bool realTime;
	static Dictionary<Text, string> shown = new Dictionary<Text, string>();
	static Dictionary<InputField, string> shownInput = new Dictionary<InputField, string>();
	static Dictionary<string, KeyCode> keyboard = new Dictionary<string, KeyCode> {
		{"up", KeyCode.UpArrow}, {"down", KeyCode.DownArrow}, {"left", KeyCode.LeftArrow}, {"right", KeyCode.RightArrow},
		{"select", KeyCode.Return}, {"1", KeyCode.Alpha1}, {"3", KeyCode.Alpha3}, {"7", KeyCode.Alpha7}, {"9", KeyCode.Alpha9}};
	static Dictionary<string, int> pad = new Dictionary<string, int> {
		{"soft1", Display.KEY_SOFT1}, {"soft2", Display.KEY_SOFT2}, {"*", Display.KEY_ASTERISK}, {"padup", Display.KEY_UP},
		{"paddown", Display.KEY_DOWN}, {"padleft", Display.KEY_LEFT}, {"padright", Display.KEY_RIGHT}, {"padselect", Display.KEY_SELECT}};

	public static int Main(string[] args) {
		string keys = null, png = Path.Combine(Path.GetTempPath(), "evtedor.png"), scene = "main";
		for(int i = 0; i < args.Length; i += 2) {
			string v = i + 1 < args.Length ? args[i + 1] : null;
			if(v == null) { Console.Error.WriteLine("missing value for " + args[i]); return 2; }
			else if(args[i] == "--keys") keys = v;
			else if(args[i] == "--platform") Host.platform = Enum.Parse<RuntimePlatform>(v);
			else if(args[i] == "--data") Directory.CreateDirectory(Host.dataFolder = Path.GetFullPath(v));
			else if(args[i] == "--lang") Host.language = Enum.Parse<SystemLanguage>(v);
			else if(args[i] == "--png") png = v;
			else if(args[i] == "--scene") scene = v;
			else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
		}
		start(scene);
		if(keys != null) {
			foreach(string t in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries)) if(!Host.quit) feed(t);
		} else {
			realTime = true;
			string line;
			while(!Host.quit && (line = Console.ReadLine()) != null) if(line.Trim() != "") feed(line.Trim());
		}
		if(Host.quit) Console.WriteLine("f" + frameCount + " quit");
		writePng(png);
		return 0;
	}

	// 最初のシーンを作って1フレーム回す
	public static void start(string scene) {
		played = opened = 0;
		Prefabs.registerAll();
		Host.onLoadScene = Scenes.build;
		Scenes.build(scene);
		frames(1);
	}

	public static void feed(string token) {
		Console.WriteLine("f" + frameCount + " " + token);
		int c = token.IndexOf(':');
		string name = c < 0 ? token : token.Substring(0, c), arg = c < 0 ? null : token.Substring(c + 1);
		if(name == "wait") frames(int.Parse(arg));
		else if(name == "png") writePng(arg);
		else if(name == "drag") Scenes.drag(arg);
		else if(name == "turn") (Screen.width, Screen.height) = (Screen.height, Screen.width);
		else if(name == "click" || name == "type") {
			int e = name == "type" ? arg.IndexOf('=') : arg.Length;
			GameObject ob = GameObject.Find(arg.Substring(0, e));
			if(ob == null) { Console.WriteLine("no " + arg.Substring(0, e)); return; }
			if(name == "click" && ob.GetComponent<Toggle>()) ob.GetComponent<Toggle>().isOn = !ob.GetComponent<Toggle>().isOn;
			else if(name == "click") ob.GetComponent<Button>().onClick.Invoke();
			else if(ob.GetComponent<Slider>()) ob.GetComponent<Slider>().value = float.Parse(arg.Substring(e + 1));
			else ob.GetComponent<InputField>().text = arg.Substring(e + 1);
			frames(1);
		}
		else press(name, arg == null ? 3 : int.Parse(arg));
	}

	// 押して hold フレーム後に離す
	public static void press(string name, int hold) {
		KeyCode k;
		if(pad.TryGetValue(name, out int code)) {
			VirtualPad vp = GameObject.Find("VirtualPad").GetComponent<VirtualPad>();
			CrossPad cross = name.StartsWith("pad") ? GameObject.Find("CrossPad").GetComponent<CrossPad>() : null;
			vp.vpadButtonDown(code);
			if(cross) cross.blinkOn(code);
			frames(hold);
			vp.vpadButtonUp(code);
			if(cross) cross.blinkOff(code);
		} else if(keyboard.TryGetValue(name, out k) || !char.IsDigit(name[0]) && Enum.TryParse(name, true, out k)) {
			Host.keyDown(k);
			frames(hold);
			Host.keyUp(k);
		} else {
			Console.WriteLine("unknown key " + name);
			return;
		}
		frames(1);
	}

	public static void frames(int n) {
		for(int i = 0; i < n && !Host.quit; i++) {
			if(realTime) Thread.Sleep(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 40));
			Host.frame();
			frameCount++;
			showTexts("Canvas");
			showTexts("BannerCanvas");
			for(; played < Host.played.Count; played++) Console.WriteLine("f" + frameCount + " sound " + Host.played[played]);
			for(; opened < Host.openedUrls.Count; opened++) Console.WriteLine("f" + frameCount + " url " + Host.openedUrls[opened]);
		}
	}

	// 変わったUIテキストを1行ずつ出す
	static void showTexts(string root) {
		GameObject ob = GameObject.Find(root);
		if(ob == null) return;
		foreach(Text t in ob.GetComponentsInChildren<Text>(false)) {
			if((shown.TryGetValue(t, out string s) ? s : "") == (t.text ?? "")) continue;
			shown[t] = t.text ?? "";
			Console.WriteLine("f" + frameCount + " " + t.gameObject.name + ": " + t.text);
		}
		foreach(InputField t in ob.GetComponentsInChildren<InputField>(false)) {
			if((shownInput.TryGetValue(t, out string s) ? s : "") == (t.text ?? "")) continue;
			shownInput[t] = t.text ?? "";
			Console.WriteLine("f" + frameCount + " " + t.gameObject.name + ": " + t.text);
		}
	}

	public static void writePng(string file) {
		if(PixelDraw.tex == null) return;
		File.WriteAllBytes(file, PixelDraw.tex.EncodeToPNG());
		Console.WriteLine("f" + frameCount + " png " + Path.GetFullPath(file));
	}
}
