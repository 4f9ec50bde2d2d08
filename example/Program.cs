using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// `dotnet run --project example [SCENE [WIDTH HEIGHT DPI]]`: the game on a stand-in Android phone
/// (a 1280x720 screen at 320 dpi unless given), from the studio intro (or SCENE), played by
/// commands on standard input.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		Scenes.RegisterAll();
		if (args.Length >= 4) {
			Engine.SetScreen(int.Parse(args[1]), int.Parse(args[2]), float.Parse(args[3], CultureInfo.InvariantCulture));
		}
		Engine.LoadScene(args.Length > 0 ? args[0] : "IntroScene");
		Commands commands = new Commands();
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Piped commands are echoed, so the output reads as a session.
			if (Console.IsInputRedirected) {
				Engine.Print("> " + line);
			}
			if (!commands.Execute(line)) {
				break;
			}
		}
	}
}
