// Stand-in for the AppLovin ad mediation SDK: starting it only prints that it started.
// Not the SDK's code; only what the game's scripts call.
using System;

public class AppLovin {
	public static void InitializeSdk () { Console.WriteLine("[ad] AppLovin SDK started"); }
}
