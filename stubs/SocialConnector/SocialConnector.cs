// Stand-in for the SocialConnector plug-in (the phone's share sheet): prints what would be shared.
// Not the plug-in's code; only what the game's scripts call.
using System;

namespace SocialConnector {
	public static class SocialConnector {
		public static void Share (string text, string url) { Console.WriteLine("[share] " + text + " " + url); }
	}
}
