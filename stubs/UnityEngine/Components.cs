// Stand-in for Unity's built-in components: Renderer/SpriteRenderer, Canvas, CanvasGroup, Animator, Camera, AudioSource,
// and the Android Java bridge (there is no Java VM here, so it fails as Unity's does off a phone).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Renderer : Component {
		Material mat;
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
		public bool isPlaying { get; private set; }
		bool paused;
		public void Play() { if (clip) { Host.played.Add(clip.name); isPlaying = true; paused = false; } }
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { isPlaying = false; paused = true; }
		public void UnPause() { if (paused) isPlaying = true; paused = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) Host.played.Add(clip.name); }
	}

	public class AndroidJavaObject {
		public AndroidJavaObject(string className, params object[] args) { throw noJava(className); }
		internal static Exception noJava(string className) { return new Exception("AndroidJavaObject: " + className + ": Java is only there on Android"); }
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
		public void CallStatic(string methodName, params object[] args) { throw AndroidJavaObject.noJava(methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { throw AndroidJavaObject.noJava(methodName); }
		public T GetStatic<T>(string fieldName) { throw AndroidJavaObject.noJava(fieldName); }
	}
}
