// Stand-in for Unity's assets: Texture/Texture2D (real Color pixels, row 0 at the bottom; PNG through BigGustave), Sprite,
// TextAsset, AudioClip, Material, and Resources.Load over the files of src/Assets/Resources and the host's prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BigGustave;

namespace UnityEngine {
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(pixels, (y + j) * width + x, r, j * blockWidth, blockWidth);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
		/// <summary>
		/// The mip level is ignored because there is only one pixel array, unlike Unity, which
		/// writes to the given level.
		/// </summary>
		public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, pixels.Length); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
		}
		/// <summary>
		/// Out-of-range coordinates always wrap around. Unity does this only in Repeat wrap mode;
		/// in Clamp mode it uses the edge pixel.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[(y % height + height) % height * width + (x % width + width) % width]; }
		public void Apply() { }   // 画素はこの配列だけで, 送り先の GPU はない

		public bool LoadImage(byte[] data) {
			var png = Png.Open(data);
			width = png.Width; height = png.Height; pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					var p = png.GetPixel(x, y);
					pixels[(height - 1 - y) * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			// Always returns true, whereas Unity returns false for data it can't read as an image.
			return true;
		}
		public byte[] EncodeToPNG() {
			var b = PngBuilder.Create(width, height, true);
			byte c(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					var p = pixels[(height - 1 - y) * width + x];
					b.SetPixel(new Pixel(c(p.r), c(p.g), c(p.b), c(p.a), false), x, y);
				}
			return b.Save();
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// The pivot is dropped, unlike Unity, which keeps it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture.name }; }
	}

	public class TextAsset : Object {
		public byte[] bytes { get; internal set; }
		public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public class AudioClip : Object { }

	public class Material : Object {
		public Texture mainTexture;
		public Color color = Color.white;
		internal Material() { }
	}

	public static class Resources {
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type) {
			Object found = type.IsAssignableFrom(typeof(GameObject)) ? prefab(path) : null;
			found = found ?? files(path).Select(f => asset(f, type)).FirstOrDefault(a => a != null);
			// A path that finds nothing is added to Host.missing and logged, whereas Unity just
			// returns null.
			if (found == null) { Host.missing.Add(path); Debug.Log("missing resource: " + path); }
			return found;
		}
		// フォルダならその中 (下の階層も) の全部, ファイルならそれ一つ
		public static T[] LoadAll<T>(string path) where T : Object {
			var dir = folder(path.Split('/'));
			var list = dir != null ? Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal) : files(path);
			return list.Select(f => asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
		}

		static GameObject prefab(string path) {
			if (!Host.prefabCache.TryGetValue(path, out var g) && Host.prefabs.TryGetValue(path, out var build)) {
				Host.building++;
				try { Host.prefabCache[path] = g = build(); } finally { Host.building--; }
			}
			return g;
		}
		// Resources からの道筋 (拡張子なし, 大文字小文字は問わない)
		static string folder(IEnumerable<string> parts) {
			string dir = Host.resourcesRoot;
			foreach (var p in parts) {
				dir = Directory.Exists(dir) ? Directory.EnumerateDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), p, StringComparison.OrdinalIgnoreCase)) : null;
				if (dir == null) return null;
			}
			return dir;
		}
		static IEnumerable<string> files(string path) {
			var parts = path.Split('/');
			var dir = folder(parts.Take(parts.Length - 1));
			if (dir == null) return new string[0];
			return Directory.EnumerateFiles(dir).Where(f => !f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), parts.Last(), StringComparison.OrdinalIgnoreCase));
		}
		static Object asset(string file, Type type) {
			string ext = Path.GetExtension(file).ToLowerInvariant(), key = file + "|" + (type == typeof(Sprite) ? "s" : "");
			if (!cache.TryGetValue(key, out var a)) {
				string name = Path.GetFileNameWithoutExtension(file);
				if (ext == ".png") {
					var t = new Texture2D(1, 1) { name = name };
					t.LoadImage(File.ReadAllBytes(file));
					a = type == typeof(Sprite) ? Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f)) : t;
				} else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") a = new AudioClip { name = name };
				else a = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
				cache[key] = a;
			}
			return type.IsInstanceOfType(a) ? a : null;
		}
		internal static void clear() { cache.Clear(); }
	}
}
