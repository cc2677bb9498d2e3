// Stand-in for Unity Analytics: a custom event is printed instead of sent.
// Not Unity's code; only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }

	public static class Analytics {
		public static AnalyticsResult CustomEvent (string customEventName, IDictionary<string, object> eventData) {
			List<string> pairs = new List<string>();
			if (eventData != null) {
				foreach (KeyValuePair<string, object> pair in eventData)
					pairs.Add(pair.Key + "=" + pair.Value);
			}
			Console.WriteLine("[analytics] " + customEventName + (pairs.Count > 0 ? " " + string.Join(", ", pairs) : ""));
			return AnalyticsResult.Ok;
		}
	}
}
