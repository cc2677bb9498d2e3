/*
 * Stores values through PlayerPrefs. Ints pass straight through, while lists and objects are
 * stored as JsonUtility strings under the key, with lists inside a one-field wrapper. The getters
 * return the caller's default when the key holds no string, and nothing is flushed to disk until
 * Save calls PlayerPrefs.Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PlayerPrefs with lists and classes kept as JsonUtility text.
/// </summary>
public static class SaveData {

	// JsonUtility needs an object at the top level, so a list is wrapped.
	[Serializable]
	private class ListWrapper<T> {
		/// <summary>
		/// The stored text has the shape {"list":[...]}, and GetList reads the same field back.
		/// </summary>
		public List<T> list;
	}

	public static void SetInt (string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static int GetInt (string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetList<T> (string key, List<T> list) {
		ListWrapper<T> wrapper = new ListWrapper<T>();
		wrapper.list = list;
		PlayerPrefs.SetString(key, JsonUtility.ToJson(wrapper));
	}

	public static List<T> GetList<T> (string key, List<T> defaultValue) {
		string json = PlayerPrefs.GetString(key, "");
		// A key with no stored string returns the given default object itself, not a copy.
		if (json == "") {
			return defaultValue;
		}
		return JsonUtility.FromJson<ListWrapper<T>>(json).list;
	}

	public static void SetClass<T> (string key, T obj) {
		PlayerPrefs.SetString(key, JsonUtility.ToJson(obj));
	}

	public static T GetClass<T> (string key, T defaultValue) {
		string json = PlayerPrefs.GetString(key, "");
		if (json == "") {
			return defaultValue;
		}
		// FromJson builds a new T from the text, so the default is ignored once anything was
		// saved.
		return JsonUtility.FromJson<T>(json);
	}

	public static void Save () {
		PlayerPrefs.Save();
	}
}
