using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the host, with its own saved preferences, reads what the
/// stand-ins print, and fails if a script threw.
/// </summary>
public abstract class Play : IDisposable {
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected Play () {
		Console.SetOut(output);
		UnityEngine.Random.InitState(7);
		Restart();
	}

	/// <summary>A new start of the app on the same saved preferences, on a phone set to English.</summary>
	protected void Restart () {
		Game.Launch(prefs);
		Application.systemLanguage = SystemLanguage.English;
	}

	protected void Do (params string[] commands) {
		foreach (string command in commands) Assert.True(Game.Play(command), command);
	}

	protected static GameObject Find (string name) { return Game.Find(name); }

	/// <summary>Lets the game run until the condition holds, a minute at most.</summary>
	protected static void WaitUntil (Func<bool> condition) {
		for (int i = 0; i < 3600 && !condition(); i++) EngineHost.Frame();
		Assert.True(condition());
	}

	protected void ToMainScene () { Do("click toMainGame", "wait 2"); }

	protected static GameObject[] Active (string tag) { return EngineHost.Objects.Where(go => go.activeInHierarchy && go.CompareTag(tag)).ToArray(); }

	/// <summary>A medal through the checker, and the game run until that spin ends or leaves the scene.</summary>
	protected void Spin () {
		Do("tap 200 300", "enter Checker Medal", "wait 1");
		WaitUntil(() => !SlotController.getSlotRunning() || EngineHost.ActiveScene != "MainScene");
	}

	/// <summary>Makes the slot's next draw the yaku of that index, in every level and mode table.</summary>
	protected static void ForceYaku (int index) {
		var rows = new int[3][];
		for (int i = 0; i < 3; i++) {
			rows[i] = new int[6];
			rows[i][index] = 1000;
		}
		SlotController slot = Find("SlotController").GetComponent<SlotController>();
		Set(slot, "yakuProb", rows);
		Set(slot, "yakuProb_kakuhen", rows);
	}

	protected static string Text (string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

	/// <summary>A private field of a script, as the scene file or the debugger sees it.</summary>
	protected static object Get (object target, string field) {
		Type type = target as Type ?? target.GetType();
		for (Type t = type; t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target is Type ? null : target);
		}
		throw new ArgumentException(field);
	}

	protected static void Set (object target, string field, object value) { Scenes.Set(target, field, value); }

	public void Dispose () {
		Console.SetOut(console);
		File.Delete(prefs);
		Assert.Empty(EngineHost.Exceptions);
	}
}
