// Stand-in for Unity's object and component model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform, coroutines and the inspector attributes. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(b, null)) return !a;
			if (ReferenceEquals(a, null)) return !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// フレームの終わりに消す
		public static void Destroy(Object obj) { if (obj) Host.toDestroy.Add(obj); }
		internal virtual void destroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target) {
			var g = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the tree the target sits in, unlike Unity, which only logs a
			// warning and does nothing when the object is not a root.
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		public static Object Instantiate(Object original, Transform parent) {
			var g = original as GameObject ?? (original as Component)?.gameObject;
			if (!g) return null;
			var map = new Dictionary<object, object>();
			var copy = GameObject.clone(g, map);
			if (parent) copy.transform.SetParent(parent, false);
			foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform))) repoint(c, map);
			copy.activate(true);
			return (Object)map[original];
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		// 複製した部品のフィールドは自分の配列・リスト・イベントを持ち, 元の木の中を指していれば複製の木の中へ向け直す
		static void repoint(Component c, Dictionary<object, object> map) {
			object to(object o) { return o != null && map.TryGetValue(o, out var n) ? n : o; }
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object) f.SetValue(c, to(v));
					else if (v is UnityEngine.Events.UnityEventBase e) f.SetValue(c, e.copy(map));
					else if (v is Array a) {
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++) a.SetValue(to(a.GetValue(i)), i);
						f.SetValue(c, a);
					} else if (v is IList l && v.GetType().IsGenericType) {
						var n = (IList)Activator.CreateInstance(v.GetType());
						foreach (var o in l) n.Add(to(o));
						f.SetValue(c, n);
					}
				}
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene = Host.building == 0, keep;
		bool active = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			// Every GameObject here gets a RectTransform, even outside a UI, unlike Unity, where a
			// plain GameObject gets a Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) activate(value);
		}
		// 木の中で有効になったもの: まだなら Awake, そして OnEnable / 無効になったもの: OnDisable とコルーチン停止
		internal void activate(bool on) {
			if (!inScene || destroyed || (on && !activeInHierarchy)) return;
			foreach (var c in components.ToArray()) {
				if (on && !c.awoken) { c.awoken = true; Host.call(c, "Awake"); }
				if (c is Behaviour b && b.enabled && c.awoken) Host.call(c, on ? "OnEnable" : "OnDisable");
				if (!on && c is MonoBehaviour m) m.StopAllCoroutines();
			}
			foreach (Transform child in transform) if (child.gameObject.activeSelf) child.gameObject.activate(on);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene && activeInHierarchy) {
				c.awoken = true;
				Host.call(c, "Awake");
				if (c is Behaviour b && b.enabled) Host.call(c, "OnEnable");
			}
			return c;
		}
		public T GetComponent<T>() { return transform.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		public static GameObject Find(string name) {
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var g in Host.objects.ToArray()) {
				if (g.name != parts[0] || !g.activeInHierarchy || (name.StartsWith("/") && g.transform.parent != null)) continue;
				if (parts.Length == 1) return g;
				var t = g.transform.Find(parts[1]);
				if (t && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static GameObject clone(GameObject src, Dictionary<object, object> map) {
			var g = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			var t = g.transform as RectTransform; var s = src.transform as RectTransform;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			t.sizeDelta = s.sizeDelta; t.pivot = s.pivot;
			foreach (var c in src.components) {
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// unlike Unity's Instantiate, which copies only serialized fields and leaves the
				// rest at their defaults.
				var k = c.copy();
				k.gameObject = g; k.awoken = false; k.destroyed = false;
				if (k is MonoBehaviour m) m.started = false;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in src.transform) clone(child.gameObject, map).transform.SetParent(t, false);
			return g;
		}

		internal override void destroyNow() {
			if (destroyed) return;
			foreach (Transform child in transform) child.gameObject.destroyNow();
			foreach (var c in components.ToArray()) c.destroyNow();
			destroyed = transform.destroyed = true;
			transform.SetParent(null, false);
			Host.objects.Remove(this);
		}
	}

	public class Component : Object {
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal Component copy() { return (Component)MemberwiseClone(); }

		public T GetComponent<T>() { return gameObject.components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void collect<T>(Transform t, bool includeInactive, List<T> list) {
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t) collect(child, includeInactive, list);
		}

		internal override void destroyNow() {
			// A Transform is left alone here without any message, unlike Unity, which logs an
			// error when asked to destroy a Transform.
			if (destroyed || this is Transform) return;
			if (awoken && gameObject.activeInHierarchy && this is Behaviour b && b.enabled) Host.call(this, "OnDisable");
			if (awoken) Host.call(this, "OnDestroy");
			if (this is MonoBehaviour m) m.StopAllCoroutines();
			gameObject.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Host.call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal void message(string name) {
			if (Host.call(this, name) is IEnumerator e) StartCoroutine(e);
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return new Coroutine(this, routine); }
		public void StopAllCoroutines() { foreach (var c in Host.coroutines.Where(c => c.owner == (object)this).ToArray()) c.finish(); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}

	// yield return null は次のフレーム, WaitForSeconds は Time.time で, Coroutine はその終わりまで, IEnumerator は入れ子で待つ
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float until;
		int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
			Host.coroutines.Add(this);
			advance();
		}
		internal void step() {
			if (done || frame == Time.frameCount) return;
			if (!owner || !owner.gameObject.activeInHierarchy) { finish(); return; }
			if (wait is WaitForSeconds && Time.time < until || wait is Coroutine c && !c.done || wait is CustomYieldInstruction y && y.keepWaiting) return;
			advance();
		}
		void advance() {
			frame = Time.frameCount;
			while (stack.Count > 0) {
				var e = stack.Peek();
				try {
					if (!e.MoveNext()) { stack.Pop(); continue; }
				} catch (Exception ex) { Host.errors.Add(ex); Debug.LogException(ex); break; }
				wait = e.Current;
				if (wait is IEnumerator sub) { stack.Push(sub); continue; }
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			finish();
		}
		internal void finish() { done = true; Host.coroutines.Remove(this); }
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position; Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			// Only the world position and rotation are kept; localScale is left unchanged, unlike
			// Unity, which also adjusts localScale to keep the world scale as close as it can.
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (was != gameObject.activeInHierarchy) gameObject.activate(!was);
		}
		// "a/b" の道筋で子を探す (非アクティブも)
		public Transform Find(string n) {
			Transform t = this;
			foreach (var part in n.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Translate(Vector3 v) { position += rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}

	// UI の配置: アンカーは一点 (中央) として, anchoredPosition は localPosition, offsetMin/Max は sizeDelta と pivot から
	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 offsetMin {
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { var max = offsetMax; sizeDelta = max - value; anchoredPosition = value + Vector2.Scale(sizeDelta, pivot); }
		}
		public Vector2 offsetMax {
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { var min = offsetMin; sizeDelta = value - min; anchoredPosition = min + Vector2.Scale(sizeDelta, pivot); }
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspectorAttribute : Attribute { }
}
