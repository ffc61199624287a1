// Stand-in for Unity's built-in components: Renderer/SpriteRenderer, Canvas, CanvasGroup, Animator, Camera, AudioSource,
// and the Android Java bridge (there is no Java VM here, so it fails as Unity's does off a phone).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Renderer : Component {
		Material mat;
		/// <summary>
		/// Builds an empty Material named after the GameObject. Unity instead copies the renderer's
		/// shared material and names the copy after it with " (Instance)".
		/// </summary>
		public Material material { get { return mat = mat ?? new Material { name = gameObject.name }; } set { mat = value; } }
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class Canvas : Behaviour {
		public Camera worldCamera;
	}
	public class CanvasGroup : Component {
		public float alpha = 1;
	}
	public class Animator : Behaviour {
		internal HashSet<string> triggers = new HashSet<string>();   // 遷移が使うまで立っている
		public void SetTrigger(string name) { triggers.Add(name); }
	}
	public class Camera : Behaviour {
		// "MainCamera" の札のついた有効なカメラ
		public static Camera main {
			get { return Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}
	}

	// 鳴らしたものは Host.played に名前で残る
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public void Play() { if (clip) Host.played.Add(clip.name); }
		/// <summary>
		/// Pause and UnPause do nothing here, whereas Unity pauses and resumes playback.
		/// </summary>
		public void Pause() { }
		public void UnPause() { }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) Host.played.Add(clip.name); }
	}

	// Java はない。Android では、ゲームが呼ぶ端末の部品だけ代役が答える：UnityPlayer.currentActivity と、ゲームのプラグイン
	// torladex.sakura.ne.jp.mylibrary.MyWork の画面の明るさ（渡された値を持つ。-1 は端末の設定のまま）。ほかは失敗する
	public class AndroidJavaObject {
		internal string className;
		public AndroidJavaObject(string className, params object[] args) {
			if (Application.platform != RuntimePlatform.Android) throw noJava(className);
			this.className = className;
		}
		internal static Exception noJava(string className) { return new Exception("AndroidJavaObject: " + className + ": Java is only there on Android"); }
	}
	public class AndroidJavaClass : AndroidJavaObject {
		static float brightness = -1;
		public AndroidJavaClass(string className) : base(className) { }
		public void CallStatic(string methodName, params object[] args) {
			if (methodName == "setScreenBrightness") brightness = (float)args[1];
			else if (methodName == "setScreenBrightnessDefault") brightness = -1;
			else throw noJava(className + "." + methodName);
		}
		public T CallStatic<T>(string methodName, params object[] args) {
			if (methodName == "getScreenBrightness") return (T)(object)brightness;
			throw noJava(className + "." + methodName);
		}
		public T GetStatic<T>(string fieldName) {
			if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw noJava(className + "." + fieldName);
		}
	}
}
