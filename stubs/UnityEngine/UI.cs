// Stand-in for Unity's UI (uGUI), events, event system, scene manager and analytics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public abstract class UnityEventBase {
		internal List<Delegate> calls = new List<Delegate>();
		// Instantiate の複製へ: 元の木の部品に向いた呼び先は複製の部品へ向け直す
		internal UnityEventBase copy(Dictionary<object, object> map) {
			var e = (UnityEventBase)MemberwiseClone();
			e.calls = calls.Select(d => retarget(d.Target, map) is var t && t != d.Target ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d).ToList();
			return e;
		}
		// 引数付きの呼び出し（クロージャ）は、その中の部品も複製の木へ向け直した写しにする
		static object retarget(object t, Dictionary<object, object> map) {
			if (t == null) return t;
			if (map.TryGetValue(t, out var n)) return n;
			if (!t.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return t;
			var fields = t.GetType().GetFields();
			if (!fields.Any(f => retarget(f.GetValue(t), map) != f.GetValue(t))) return t;
			var c = t.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(t, null);
			foreach (var f in fields) f.SetValue(c, retarget(f.GetValue(t), map));
			return c;
		}
	}
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour {
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }
	}
}

namespace UnityEngine.UI {
	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		Material mat;
		public Material material { get { return mat = mat ?? new Material { name = gameObject.name }; } set { mat = value; } }
		/// <summary>
		/// Does nothing here, unlike Unity, which marks the graphic's layout, vertices and material
		/// for a rebuild.
		/// </summary>
		public void SetAllDirty() { }
	}
	public class Image : Graphic {
		public Sprite sprite;
		public void SetNativeSize() { if (sprite) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
	}
	public class Text : Graphic {
		public string text = "";
	}
	public class Selectable : UIBehaviour { }
	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	// 値が変わると onValueChanged に知らせる
	public class Toggle : Selectable {
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool isOn { get { return on; } set { if (on != value) { on = value; onValueChanged.Invoke(value); } } }
	}
	public class Slider : Selectable {
		float v;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		/// <summary>
		/// The value is not clamped, unlike Unity's Slider, which keeps it between minValue and
		/// maxValue (0 to 1 by default).
		/// </summary>
		public float value { get { return v; } set { if (v != value) { v = value; onValueChanged.Invoke(value); } } }
	}
	public class InputField : Selectable {
		public string text = "";
	}
	public class CanvasScaler : UIBehaviour {
		public float matchWidthOrHeight;
		public float scaleFactor = 1;
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
	public class GraphicRaycaster : UIBehaviour { }
}

namespace UnityEngine.SceneManagement {
	// 次のフレームの初めに, DontDestroyOnLoad でない物を消して Host に場面の名前を渡す (場面は Host が組む)
	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			Host.loadedScene = sceneName;
			Host.nextFrame.Add(() => {
				foreach (var g in Host.objects.ToArray()) if (g.transform.parent == null && !g.keep) Object.Destroy(g);
				Host.destroyPending();
				Host.onLoadScene?.Invoke(sceneName);
			});
		}
	}
}

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }
	public static class Analytics {
		public static List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();
		/// <summary>
		/// Nothing is sent anywhere; the event is only added to sent and Ok is always returned,
		/// unlike Unity, which sends it to the analytics service.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}
