// Stand-in for the Unity engine: the frame loop, engine messages, coroutines and scene loading,
// with the calls that let a host (a console program or a test) drive it. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }

	/// <summary>Waits scaled time; the wait starts when it is yielded, so one object may be yielded again.</summary>
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float until;
		internal Coroutine waitFor;
	}

	public static class EngineHost {
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static string pendingScene;

		/// <summary>Raised at the start of every frame; Clear removes its subscribers.</summary>
		public static event Action OnFrame;
		/// <summary>Raised by Clear, so stand-ins can drop their state.</summary>
		public static event Action Cleared;
		public static int FrameCount { get; private set; }
		public static string ActiveScene { get; private set; }
		/// <summary>Exceptions thrown by the game's scripts, logged and survived as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>The live objects, oldest first.</summary>
		public static IEnumerable<GameObject> Objects {
			get {
				foreach (GameObject go in objects.ToArray()) {
					if (!go.destroyed) yield return go;
				}
			}
		}

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }

		/// <summary>Runs build as a scene file loads: every object is awoken once all of them exist.</summary>
		public static void Build (Action build) {
			building++;
			try {
				build();
			} finally {
				building--;
			}
			foreach (GameObject go in Objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) Awaken(c);
			}
		}

		/// <summary>Loads the scene now: the objects not kept are destroyed and the scene is built.</summary>
		public static void LoadScene (string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in Objects) {
				if (!go.transform.root.gameObject.kept && go.transform.parent == null) QueueDestroy(go);
			}
			ProcessDestroyQueue();
			ActiveScene = name;
			Build(build);
		}

		internal static void RequestScene (string name) { pendingScene = name; }

		/// <summary>One frame of 1/60 s: scene load, Start, Update, coroutines, OnGUI, destruction.</summary>
		public static void Frame () {
			FrameCount++;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.unscaledDeltaTime;
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
			if (OnFrame != null) OnFrame();
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.started || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				Call(mb, "Start", null);
			}
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null);
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || !Alive(co.owner)) continue;
				if (co.frame >= FrameCount || Time.time < co.until || (co.waitFor != null && !co.waitFor.done)) continue;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done || !Alive(co.owner));
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "OnGUI", null);
			}
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		/// <summary>Runs frames for that many seconds of real time, whatever the time scale.</summary>
		public static void Run (float seconds) {
			int frames = (int)Math.Round(seconds / Time.frame);
			for (int i = 0; i < frames && !Application.isQuitting; i++) Frame();
		}

		/// <summary>Drops every object, coroutine, scene and setting, as between two tests.</summary>
		public static void Clear () {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			Exceptions.Clear();
			pendingScene = null;
			ActiveScene = null;
			FrameCount = 0;
			Time.time = 0;
			Time.unscaledTime = 0;
			Time.timeScale = 1f;
			Input.Clear();
			Application.isQuitting = false;
			Application.systemLanguage = Application.ReadSystemLanguage();
			OnFrame = null;
			if (Cleared != null) Cleared();
		}

		static List<MonoBehaviour> Behaviours () {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects) {
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed) list.Add(mb);
				}
			}
			return list;
		}

		static bool Alive (MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

		internal static void Register (GameObject go) { objects.Add(go); }

		/// <summary>Awake for the components not awoken yet, then OnEnable, through the active part of the tree.</summary>
		internal static void Activated (GameObject go) {
			if (building > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (!c.awoken) Awaken(c);
				else if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable", null);
			}
			foreach (Transform child in go.transform) Activated(child.gameObject);
		}

		internal static void Awaken (Component c) {
			if (building > 0 || c.awoken) return;
			c.awoken = true;
			if (!(c is Behaviour)) return;
			Call(c, "Awake", null);
			if (((Behaviour)c).enabled && !c.destroyed) Call(c, "OnEnable", null);
		}

		internal static void Deactivated (GameObject go) {
			foreach (Transform child in go.transform) {
				if (child.gameObject.active) Deactivated(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable", null);
			}
		}

		internal static MethodInfo Find (Type type, string name) {
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) {
						m = candidate;
						break;
					}
				}
			}
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message by name if the component has it; an IEnumerator Start runs as a coroutine.</summary>
		internal static bool Call (Component c, string name, object arg) {
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)c, routine);
			} catch (TargetInvocationException e) {
				Exceptions.Add(e.InnerException);
				Console.WriteLine("[exception] " + e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		static void Step (Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Exceptions.Add(e);
				Console.WriteLine("[exception] " + e);
				more = false;
			}
			if (!more) {
				co.done = true;
				return;
			}
			co.frame = FrameCount;
			co.until = 0;
			co.waitFor = null;
			object current = co.routine.Current;
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null) co.until = Time.time + wait.seconds;
			else if (current is Coroutine) co.waitFor = (Coroutine)current;
			else if (current is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)current);
		}

		internal static void QueueDestroy (Object obj) {
			if (!Object.IsNull(obj) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void ProcessDestroyQueue () {
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (Object.IsNull(obj)) continue;
				GameObject go = obj as GameObject;
				if (go != null) {
					DestroyTree(go);
					if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
					objects.Remove(go);
				} else if (obj is Component) {
					Component c = (Component)obj;
					if (c.awoken) Call(c, "OnDestroy", null);
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				} else {
					obj.destroyed = true;
				}
			}
		}

		static void DestroyTree (GameObject go) {
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is Behaviour) Call(c, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>The scene is swapped at the start of the next frame.</summary>
		public static void LoadScene (string sceneName) { EngineHost.RequestScene(sceneName); }
	}
}
