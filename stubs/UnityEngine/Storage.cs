// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file, and JsonUtility over public fields.
// Not Unity's code; only what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {
	public static class PlayerPrefs {
		// What the file holds: ints and strings apart, as a key keeps the type it was set with.
		class Stored {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		// Settable; tests point it to their own file. Relative paths are taken from the current directory.
		public static string FilePath = "playerprefs.prefs";

		static Stored values;
		static string loadedFrom;

		static PlayerPrefs () { EngineHost.Cleared += () => { values = null; loadedFrom = null; }; }

		// The file is read on the first access after a clear or a change of FilePath.
		static Stored Values () {
			if (values == null || loadedFrom != FilePath) {
				loadedFrom = FilePath;
				values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath)) : null;
				if (values == null)
					values = new Stored();
			}
			return values;
		}

		public static int GetInt (string key, int defaultValue = 0) {
			int value;
			return Values().ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values().strings.Remove(key);
			Values().ints[key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			string value;
			return Values().strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			Values().ints.Remove(key);
			Values().strings[key] = value;
		}

		public static void Save () {
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values(), new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public static class JsonUtility {
		// Public fields only, as the engine's own serializer does; properties are left out.
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver {
				Modifiers = {
					info => {
						if (info.Kind != JsonTypeInfoKind.Object)
							return;
						for (int i = info.Properties.Count - 1; i >= 0; i--) {
							if (info.Properties[i].AttributeProvider is PropertyInfo)
								info.Properties.RemoveAt(i);
						}
					}
				}
			}
		};

		public static string ToJson (object obj) {
			if (obj == null)
				return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T> (string json) {
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
