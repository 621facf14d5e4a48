using System;
using StandIn;
using UnityEngine;

namespace Example
{
	/// <summary>Plays the host's part: steps frames, presses and taps as a player would, and has the
	/// watcher print what the player sees after every frame.</summary>
	public static class Host
	{
		public const float FRAME = 1f / 60f;
		public static Action<string> Print = Console.WriteLine;
		private static Watcher watcher;

		/// <summary>Registers every scene and loads the first one.</summary>
		public static void Start(string scene)
		{
			Engine.Reset();
			watcher = new Watcher(line => Print(line));
			Scenes.Register();
			Engine.LoadScene(scene);
			Run(FRAME);
		}

		/// <summary>A line of the scripted play's own, stamped with the time as the watcher's are.</summary>
		public static void Say(string text)
		{
			Print(string.Format("[{0,6:F2}s] {1}", Time.unscaledTime, text));
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FRAME)
			{
				Engine.Step(FRAME);
				watcher.Look();
			}
		}

		/// <summary>Runs until <paramref name="done"/> holds (true) or the time is up (false).</summary>
		public static bool RunUntil(Func<bool> done, float timeout)
		{
			for (float t = 0; t < timeout; t += FRAME)
			{
				if (done()) return true;
				Run(FRAME);
			}
			return done();
		}

		/// <summary>A press anywhere on the world (not on a button), held briefly.</summary>
		public static void Press(float hold = 0.1f)
		{
			InputHook.SetMouse(true, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			Run(hold);
			InputHook.SetMouse(false);
			Run(FRAME);
		}

		/// <summary>Taps the active UI object at <paramref name="path"/> (such as "/Canvas/BtnPlay").</summary>
		public static void Tap(string path)
		{
			GameObject target = GameObject.Find(path);
			if (target == null) throw new InvalidOperationException("Nothing to tap at " + path);
			Print(string.Format("[{0,6:F2}s] tap {1}", Time.unscaledTime, path));
			InputHook.Click(target);
			Run(2 * FRAME);
		}

		public static string Scene { get { return Application.loadedLevelName; } }
	}
}
