// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs, Debug and their enums.
// What a phone or the Unity player would supply comes from Host (frames, keys, platform, language, data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum KeyCode {
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		X = 120, Z = 122,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 40;
		public static int frameCount { get; internal set; }
	}

	// キーは Host.keyDown/keyUp で押され, 次のフレームで GetKeyDown / GetKey / GetKeyUp になる
	public static class Input {
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key) || Host.down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Host.up.Contains(key); }
		public static bool anyKey { get { return Host.held.Count > 0 || Host.down.Count > 0; } }
		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		// Unity の既定の軸: 矢印キー
		public static float GetAxis(string axisName) {
			switch (axisName) {
				// Gives only -1, 0 or 1, straight from the arrow keys, unlike Unity's default
				// axis, which also reads A/D and W/S and eases toward the value over a few frames.
				case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
				case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
				default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
		}
	}

	public static class Screen {
		public static int width = 640, height = 850;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static SystemLanguage systemLanguage { get { return Host.language; } }
		public static string persistentDataPath { get { return Host.dataFolder; } }
		public static NetworkReachability internetReachability =   // 始めはこの機械の回線から; Host が変えてよい
			NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		/// <summary>
		/// Only records the URL, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
		public static void Quit() { Host.quit = true; }
	}

	// Host.dataFolder/PlayerPrefs.json に一つの表として置く
	public static class PlayerPrefs {
		internal static Dictionary<string, object> cache;
		static string file { get { return Path.Combine(Host.dataFolder, "PlayerPrefs.json"); } }
		static Dictionary<string, object> prefs {
			get { return cache = cache ?? (File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>()); }
		}
		/// <summary>
		/// Each Set writes the whole file at once, unlike Unity, which writes to disk on Save or on
		/// quit.
		/// </summary>
		static void set(string key, object value) { prefs[key] = value; Save(); }
		static T get<T>(string key, T defaultValue) { return prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

		public static void SetString(string key, string value) { set(key, value); }
		public static string GetString(string key) { return get(key, ""); }
		public static void SetInt(string key, int value) { set(key, (long)value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return (int)get(key, (long)defaultValue); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void Save() { Directory.CreateDirectory(Host.dataFolder); File.WriteAllText(file, JsonConvert.SerializeObject(prefs)); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}
}
