// Stand-in for the Unity player loop: the host (player/ or a test) drives frames, input, screen, platform and assets through this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static string resourcesRoot = findResources();
		public static string dataFolder = newDataFolder();
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage language = SystemLanguage.Japanese;
		public static Vector3 mousePosition;
		public static string loadedScene;
		public static Action<string> onLoadScene;
		public static List<string> openedUrls = new List<string>();
		public static bool quit;
		public static List<string> played = new List<string>();
		public static List<string> missing = new List<string>();
		public static List<Exception> errors = new List<Exception>();   // exceptions thrown by scripts (Unity logs them and goes on)

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Action> nextFrame = new List<Action>();
		internal static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		internal static int building;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

		// 実行ファイルの上, 今のフォルダの上, 最後に stubs を組んだチェックアウトの src/Assets/Resources
		static string findResources() {
			string built = typeof(Host).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "checkout").Value;
			foreach (var start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory, built })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent) {
					string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
					if (Directory.Exists(p)) return p;
				}
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}
		static string newDataFolder() {
			string p = Path.Combine(Path.GetTempPath(), "evtedor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(p);
			return p;
		}

		public static void keyDown(KeyCode k) { pressed.Add(k); }
		public static void keyUp(KeyCode k) { released.Add(k); }
		public static void registerPrefab(string path, Func<GameObject> build) { prefabs[path] = build; prefabCache.Remove(path); }

		// 1 フレーム: 入力, Start, Update, コルーチン, LateUpdate, Destroy, 時計
		public static void frame() {
			down = pressed; up = released; pressed = new HashSet<KeyCode>(); released = new HashSet<KeyCode>();
			held.UnionWith(down); held.ExceptWith(up);
			// deltaTime is fixed at 1/targetFrameRate, or 1/40 s when no rate is set, whereas
			// Unity measures the real time of each frame.
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 40);
			var actions = nextFrame.ToArray(); nextFrame.Clear();
			foreach (var a in actions) a();
			var live = behaviours();
			foreach (var b in live) if (!b.started && b.isActiveAndEnabled) { b.started = true; b.message("Start"); }
			foreach (var b in live) if (b.started && b.isActiveAndEnabled) b.message("Update");
			foreach (var c in coroutines.ToArray()) c.step();
			foreach (var b in live) if (b.started && b.isActiveAndEnabled) b.message("LateUpdate");
			destroyPending();
			// Time.time only adds up these fixed steps, so 40 frames at the default rate bring it
			// to about 1.
			Time.time += Time.deltaTime; Time.frameCount++;
		}
		static List<MonoBehaviour> behaviours() {
			return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}
		internal static void destroyPending() {
			while (toDestroy.Count > 0) {
				var list = toDestroy.ToArray(); toDestroy.Clear();
				foreach (var o in list) o.destroyNow();
			}
		}

		public static void reset() {
			foreach (var o in objects.ToArray()) o.destroyed = true;
			objects.Clear(); coroutines.Clear(); toDestroy.Clear(); nextFrame.Clear(); prefabCache.Clear(); Resources.clear();
			PlayerPrefs.cache = null;
			held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); released.Clear();
			Analytics.Analytics.sent.Clear();
			quit = false; loadedScene = null; openedUrls.Clear(); played.Clear(); missing.Clear(); errors.Clear();
			Time.time = 0; Time.frameCount = 0;
		}

		// Unity のメッセージ (Awake, Start, Update...) を名前で呼ぶ
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static object call(object target, string name) {
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out var m)) {
				for (var t = target.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, null); }
			catch (TargetInvocationException e) { errors.Add(e.InnerException); Debug.LogException(e.InnerException); return null; }
		}
	}
}
