using System;
using System.Collections.Generic;

namespace Example
{
	/// <summary>Starts at a scene (the logo scene when none is named) and plays it with scripted
	/// input, printing what a person would see: dotnet run --project example -- [SCENE]</summary>
	public static class Program
	{
		/// <summary>Each scene's scripted play, used when the program starts there.</summary>
		public static readonly Dictionary<string, Action> Plays = new Dictionary<string, Action> {
			{ "Logo", LogoScene.Play },
			{ "Loading", LoadingScene.Play },
			{ "LoadingSync", LoadingScene.Play },
			{ "Game", GameScene.Play },
			{ "ExplorerSelection", SelectionScene.Play },
			{ "Prize", PrizeScene.Play },
			{ "HallOfTrash", HallOfTrashScene.Play },
			{ "AcroStickerAlbum", StickerAlbumScene.Play },
			{ "Credits", CreditsScene.Play },
			{ "Storyboard", StoryboardScene.Play },
			{ "Settings", SettingsScene.Play },
		};

		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : "Logo";
			if (!Plays.ContainsKey(scene))
			{
				Console.Error.WriteLine("Scenes: " + string.Join(", ", Plays.Keys));
				return 2;
			}
			// Without a folder for the player prefs, each run starts as a first install.
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STANDIN_PREFS_DIR")))
				Environment.SetEnvironmentVariable("STANDIN_PREFS_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N")));
			// The same scripted play gives the same run each time.
			UnityEngine.Random.InitState(5);
			Host.Start(scene);
			Plays[scene]();
			return StandIn.Engine.Errors.Count == 0 ? 0 : 1;
		}
	}
}
