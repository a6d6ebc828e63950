// The start: sets the data folder, registers the scene builders, builds the "Init" scene and runs the
// engine stand-in's frame loop until Application.Quit or the time limit.
using System;
using System.IO;
using UnityEngine;

public static class Program {

	public static int Main (string[] args) {
		string data = Path.Combine (Directory.GetCurrentDirectory (), "Data");
		float limit = 30f;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args [i]) {
			case "--data":
				data = Path.GetFullPath (args [i + 1]);
				break;
			case "--time":
				limit = float.Parse (args [i + 1], System.Globalization.CultureInfo.InvariantCulture);
				break;
			default:
				Console.Error.WriteLine ("usage: dotnet run --project host [--data FOLDER] [--time GAME_SECONDS]");
				return 2;
			}
		}
		Directory.CreateDirectory (data);
		Engine.Logged += (type, message) => Console.WriteLine ("[{0,7:0.00}] {1}: {2}", Time.realtimeSinceStartup, type, message);
		Engine.SceneLoaded += name => Console.WriteLine ("[{0,7:0.00}] Scene loaded: {1}", Time.realtimeSinceStartup, name);
		Scenes.Start (data);
		Engine.Run (limit);
		if (!Engine.quitRequested) {
			Console.WriteLine ("[{0,7:0.00}] Time limit reached, quitting", Time.realtimeSinceStartup);
			Application.Quit ();
		}
		return 0;
	}
}
