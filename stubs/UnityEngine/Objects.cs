// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
// Not Unity's code; only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Every field is copied, private and unserialized ones too, unlike Unity's Instantiate, which
	/// copies only serialized fields; references that point into the copied tree are remapped to
	/// the copies afterwards.
	/// </summary>
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>Unity's equality: a destroyed object equals null.</summary>
		public static bool operator == (Object a, Object b) {
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj) { EngineHost.QueueDestroy(obj); }

		/// <summary>Keeps the object's whole root object across scene loads.</summary>
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject go in EngineHost.Objects) {
				if (!go.activeInHierarchy) continue;
				if (go is T) return (T)(Object)go;
				foreach (Component c in go.components) {
					if (c is T && !c.destroyed) return (T)(Object)c;
				}
			}
			return null;
		}

		/// <summary>Copies an object with its children, components and their field values.</summary>
		public static T Instantiate<T> (T original) where T : Object {
			Component asComponent = original as Component;
			GameObject source = asComponent != null ? asComponent.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values) {
				Component c = o as Component;
				if (c == null || c is Transform) continue;
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						Object mapped;
						if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(c, mapped);
					}
				}
			}
			EngineHost.Activated(copy);
			return (T)map[original];
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				cc.awoken = false;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) mb.started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.Register(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was == activeInHierarchy) return;
			if (value) EngineHost.Activated(this);
			else EngineHost.Deactivated(this);
		}

		public bool CompareTag (string t) { return tag == t; }

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) EngineHost.Awaken(c);
			return c;
		}

		public static GameObject Find (string name) {
			foreach (GameObject go in EngineHost.Objects) {
				// Only the exact name is compared, unlike Unity, where a name containing '/' is
				// read as a path through the hierarchy.
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		/// <summary>Calls the method of that name on every component of this object.</summary>
		public void SendMessage (string methodName, object value = null) {
			if (!Deliver(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver (string methodName, object value) {
			bool found = false;
			if (!activeInHierarchy) return false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && EngineHost.Call(c, methodName, value)) found = true;
			}
			return found;
		}
	}

	public class Component : Object {
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag (string t) { return gameObject.tag == t; }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		/// <summary>Calls the method on this object's components, then on each parent's.</summary>
		public void SendMessageUpwards (string methodName, object value = null) {
			bool found = false;
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject.Deliver(methodName, value)) found = true;
			}
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine (string methodName) {
			MethodInfo m = EngineHost.Find(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 euler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>Rotation does not turn children: a child stands at its parent's position plus its own.</summary>
		public Vector3 position {
			// Parent scale is ignored too, unlike Unity, where a parent's scale stretches its
			// children's offsets.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Read back in 0 to 360.</summary>
		public Vector3 eulerAngles {
			get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
			set { euler = value; }
		}

		static float Wrap (float angle) {
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public void SetParent (Transform newParent, bool worldPositionStays = true) {
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
			if (was && !gameObject.activeInHierarchy) EngineHost.Deactivated(gameObject);
			else if (!was && gameObject.activeInHierarchy) EngineHost.Activated(gameObject);
		}

		/// <summary>
		/// Angles are summed per axis, unlike Unity, which turns the object about its own local
		/// axes.
		/// </summary>
		public void Rotate (float x, float y, float z) { euler += new Vector3(x, y, z); }
		/// <summary>
		/// The move ignores rotation, unlike Unity, which by default moves along the object's local
		/// axes.
		/// </summary>
		public void Translate (float x, float y, float z) { localPosition += new Vector3(x, y, z); }

		public Transform GetChild (int index) { return children[index]; }

		/// <summary>A direct child of that name, or null.</summary>
		public Transform FindChild (string childName) {
			foreach (Transform child in children) {
				if (child.name == childName && !child.destroyed) return child;
			}
			return null;
		}

		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
	}
}
