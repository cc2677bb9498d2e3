// Starts the game and plays the commands read from standard input, one a line.
using System;
using UnityEngine;

public static class Program {
	public static void Main () {
		Game.Launch();
		Console.Write(Game.Screen());
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			if (!Game.Play(line)) Console.WriteLine("commands: click NAME, tap X Y, drag X1 Y1 X2 Y2, key Escape, enter TRIGGER TAG, rest NAME, wait SECONDS");
			Console.Write(Game.Screen());
		}
	}
}
