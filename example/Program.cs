using System;
using UnityEngine;

/// <summary>
/// `dotnet run --project example [SCENE]`: the game on a stand-in Android phone, from the studio
/// intro (or SCENE), played by commands on standard input.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		Scenes.RegisterAll();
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
