// The host's part: what Unity does for the game's scripts. It starts the game, plays commands
// (click, tap, drag, key, enter, rest, wait) and says what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
	/// <summary>
	/// A new start of the app: the engine and the game's static state are fresh, the saved
	/// preferences in prefsPath are kept. The objects kept across scenes are made, then "Start" loads.
	/// </summary>
	public static void Launch (string prefsPath = "playerprefs.prefs") {
		EngineHost.Clear();
		ResetStatics();
		PlayerPrefs.FilePath = prefsPath;
		Scenes.Register();
		EngineHost.Build(Scenes.Kept);
		EngineHost.LoadScene("Start");
		EngineHost.Frame();
	}

	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>Static fields of the game's classes start as in a new process: as first read, arrays and lists copied.</summary>
	static void ResetStatics () {
		if (initialStatics == null) {
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameController).Assembly.GetTypes()) {
				if (type.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics) field.Key.SetValue(null, Copy(field.Value));
	}

	static object Copy (object value) {
		if (value is Array) return ((Array)value).Clone();
		if (value is IList) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	/// <summary>Plays one command line; false when it is not understood.</summary>
	public static bool Play (string line) {
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		switch (a[0]) {
		case "click": return a.Length == 2 && Click(a[1]);
		case "tap": return a.Length == 3 && Tap(F(a[1]), F(a[2]));
		case "drag": return a.Length == 5 && Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
		case "key": return a.Length == 2 && Key(a[1]);
		case "enter": return a.Length == 3 && Enter(a[1], a[2]);
		case "rest": return a.Length == 2 && Rest(a[1]);
		case "wait": if (a.Length == 2) { Wait(F(a[1])); return true; } return false;
		}
		return false;
	}

	static float F (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Wait (float seconds) { EngineHost.Run(seconds); }

	/// <summary>Clicks the active, interactable button of that name.</summary>
	public static bool Click (string name) {
		GameObject go = Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		if (!Clickable(button)) {
			Console.WriteLine("no button " + name + " to click");
			return false;
		}
		button.onClick.Invoke();
		EngineHost.Frame();
		return true;
	}

	static bool Clickable (Button button) { return button != null && button.interactable && button.enabled; }

	/// <summary>A touch that begins and ends at that pixel (y from the bottom, as Unity counts).</summary>
	public static bool Tap (float x, float y) {
		Touch(x, y, TouchPhase.Began);
		Touch(x, y, TouchPhase.Ended);
		UnityEngine.Input.SetTouches();
		EngineHost.Frame();
		return true;
	}

	public static bool Drag (float x1, float y1, float x2, float y2) {
		Touch(x1, y1, TouchPhase.Began);
		for (int i = 1; i <= 10; i++) {
			Touch(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, i == 10 ? TouchPhase.Ended : TouchPhase.Moved);
		}
		UnityEngine.Input.SetTouches();
		EngineHost.Frame();
		return true;
	}

	static void Touch (float x, float y, TouchPhase phase) {
		UnityEngine.Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
		EngineHost.Frame();
	}

	public static bool Key (string key) {
		KeyCode code;
		if (!Enum.TryParse(key, out code)) return false;
		UnityEngine.Input.PressKey(code);
		EngineHost.Frame();
		return true;
	}

	/// <summary>Physics: the first active object with that tag enters the trigger.</summary>
	public static bool Enter (string trigger, string tag) {
		GameObject target = Find(trigger);
		GameObject other = EngineHost.Objects.FirstOrDefault(go => go.activeInHierarchy && go.CompareTag(tag));
		if (target == null || other == null) {
			Console.WriteLine("nothing to enter " + trigger + " with " + tag);
			return false;
		}
		target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
		EngineHost.Frame();
		return true;
	}

	/// <summary>That object's rigidbody comes to rest.</summary>
	public static bool Rest (string name) {
		GameObject go = Find(name);
		if (go == null || go.GetComponent<Rigidbody>() == null) return false;
		go.GetComponent<Rigidbody>().Sleep();
		EngineHost.Frame();
		return true;
	}

	/// <summary>The first active object of that name.</summary>
	public static GameObject Find (string name) { return GameObject.Find(name); }

	/// <summary>What the screen shows: the scene, each active text, an active logo, the music playing, the lamps, the reels' payline, the field, the buttons.</summary>
	public static string Screen () {
		var sb = new StringBuilder("== " + EngineHost.ActiveScene + "\n");
		foreach (GameObject go in EngineHost.Objects.Where(o => o.activeInHierarchy)) {
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(go.name + ": " + text.text.Replace("\n", " / ") + "\n");
			RawImage logo = go.GetComponent<RawImage>();
			if (logo != null && logo.texture != null) sb.Append("logo: " + logo.texture.name + "\n");
			AudioSource source = go.GetComponent<AudioSource>();
			if (source != null && source.loop && source.isPlaying && source.clip != null) sb.Append("music: " + source.clip.name + "\n");
			var lamps = go.transform.Cast<Transform>().Select(t => t.GetComponent<Renderer>()).Where(r => r != null && r.material != null).ToList();
			if (lamps.Count > 0) sb.Append(go.name + ": " + string.Join(" ", lamps.Select(r => r.material.name)) + "\n");
		}
		if (EngineHost.ActiveScene == "MainScene") {
			if (Find("Reel1").transform.Cast<Transform>().Any()) sb.Append("reels: " + string.Join(" ", Enumerable.Range(1, 3).Select(i => Find("Reel" + i).transform
				.Cast<Transform>().OrderBy(t => Math.Abs(t.localPosition.y)).First().GetComponent<SpriteRenderer>().sprite.name)) + "\n");
			Func<string, int> count = tag => EngineHost.Objects.Count(o => o.activeInHierarchy && o.CompareTag(tag));
			sb.Append("field: " + count("Medal") + " medals, " + count("Ball") + " balls, " + count("SPBall") + " SP balls\n");
		}
		var buttons = EngineHost.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>()).Where(Clickable);
		sb.Append("buttons: " + string.Join(" ", buttons.Select(b => b.name).Distinct()) + "\n");
		return sb.ToString();
	}
}
