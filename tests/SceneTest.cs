using System;
using System.Collections.Generic;
using System.IO;
using Example;
using StandIn;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh world for each test: empty player prefs in a folder of its own, the scenes
	/// of the example registered, repeatable randomness, and the example's printout kept.</summary>
	public abstract class SceneTest : IDisposable
	{
		protected readonly List<string> Output = new List<string>();
		private readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

		protected SceneTest()
		{
			Environment.SetEnvironmentVariable("STANDIN_PREFS_DIR", prefs);
			PlayerPrefs.Reload();
			Host.Print = Output.Add;
			UnityEngine.Random.InitState(7);
		}

		/// <summary>Starts the world at <paramref name="scene"/>, as the example does.</summary>
		protected void Load(string scene)
		{
			Host.Start(scene);
		}

		/// <summary>Restarts the program: the same saved prefs, read again from the file.</summary>
		protected void Restart(string scene)
		{
			PlayerPrefs.Reload();
			Host.Start(scene);
		}

		protected static T Find<T>(string path) where T : Component
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null, "nothing at " + path);
			return go.GetComponent<T>();
		}

		/// <summary>Whether an active object stands at <paramref name="path"/>.</summary>
		protected static bool Shown(string path)
		{
			return GameObject.Find(path.TrimEnd('/')) != null;
		}

		/// <summary>The text the player reads at <paramref name="path"/>.</summary>
		protected static string Label(string path)
		{
			return Find<UnityEngine.UI.Text>(path).text;
		}

		public void Dispose()
		{
			List<Exception> errors = new List<Exception>(Engine.Errors);
			Engine.Reset();
			if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
			Assert.Empty(errors);
		}
	}
}
