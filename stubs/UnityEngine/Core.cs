// Stand-in for the Unity engine: vectors, maths, random draws, logging, time, input, screen and application.
// Not Unity's code; only what the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString () { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			t = t < 0 ? 0 : t > 1 ? 1 : t;
			return a + (b - a) * t;
		}
		public static float Pow (float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState (int seed) { random = new System.Random(seed); }
		/// <summary>0 to 1, both ends included.</summary>
		public static float value { get { return (float)(random.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }
		/// <summary>min to max with max left out; max itself when the range is empty.</summary>
		public static int Range (int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range (float min, float max) { return min + (max - min) * value; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine("[log] " + message); }
		public static void LogError (object message) { Console.WriteLine("[error] " + message); }
	}

	public static class Time {
		/// <summary>The fixed frame of the stand-in, in seconds.</summary>
		public const float frame = 1f / 60f;
		public static float timeScale = 1f;
		/// <summary>
		/// This is a fixed 1/60 s times timeScale, unlike Unity, where it is the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime { get { return frame * timeScale; } }
		public static float unscaledDeltaTime { get { return frame; } }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains(key); }
		/// <summary>Host only: the touches seen from the next frame on.</summary>
		public static void SetTouches (params Touch[] now) { touches.Clear(); touches.AddRange(now); }
		/// <summary>Host only: the key counts as pressed during the next frame.</summary>
		public static void PressKey (KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame () { keysDown.Clear(); }
		internal static void Clear () { touches.Clear(); keysDown.Clear(); }
	}

	public static class Screen {
		/// <summary>
		/// These are fixed values, unlike Unity, whose read-only Screen.width and height report the
		/// actual display.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	/// <summary>
	/// There are only two values, unlike Unity's many, so a French system reads English here but
	/// French in Unity.
	/// </summary>
	public enum SystemLanguage { English, Japanese }

	public static class Application {
		/// <summary>The phone's language: Japanese when the system's is, else English; read again at each start.</summary>
		public static SystemLanguage systemLanguage = ReadSystemLanguage();
		internal static SystemLanguage ReadSystemLanguage () {
			return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
		}
		public static bool isQuitting { get; internal set; }
		/// <summary>
		/// Prints and sets a flag that stops EngineHost.Run, unlike Unity, where Quit ends the
		/// running player.
		/// </summary>
		public static void Quit () {
			Console.WriteLine("[app] quit");
			isQuitting = true;
		}
		/// <summary>
		/// Prints the link instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine("[url] " + url); }
	}
}
