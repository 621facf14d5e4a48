/*
 * Turns the running game into a time-stamped log of what a player would see, sent to the print
 * callback. Each Look compares the loaded scene, every enabled non-empty Text (keyed by its
 * hierarchy path), the Game scene's player state and attached block, and the opened URLs with what
 * it printed last time. It prints only the differences. A scene change clears the remembered texts
 * and player state, so everything in the new scene prints afresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>Prints what a person would see: each scene loaded, the texts on screen as they change
	/// (each at most once a second), the player's state, each attach and detach.</summary>
	public class Watcher
	{
		private readonly Dictionary<string, string> shown = new Dictionary<string, string>();
		private readonly Dictionary<string, float> printedAt = new Dictionary<string, float>();
		private readonly Action<string> print;
		private string scene;
		private string playerState;
		private string attached;
		private int urls;

		public Watcher(Action<string> print) { this.print = print; }

		public void Look()
		{
			float now = Time.unscaledTime;
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				shown.Clear();
				playerState = attached = null;
				print(string.Format("[{0,6:F2}s] == scene {1}", now, scene));
			}
			Dictionary<string, string> seen = new Dictionary<string, string>();
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
				if (text.enabled && !string.IsNullOrEmpty(text.text)) seen[PathOf(text.transform)] = text.text;
			foreach (KeyValuePair<string, string> pair in seen)
			{
				if (shown.TryGetValue(pair.Key, out string old) && old == pair.Value) continue;
				// A changed text is held back only while it is still shown with an older value and
				// was printed under a second ago. A text that vanished was dropped from shown
				// below, so it prints at once when it returns.
				if (printedAt.TryGetValue(pair.Key, out float at) && now - at < 1f && shown.ContainsKey(pair.Key)) continue;
				shown[pair.Key] = pair.Value;
				printedAt[pair.Key] = now;
				print(string.Format("[{0,6:F2}s] {1}: {2}", now, pair.Key, pair.Value.Replace("\n", " / ")));
			}
			// The keys are copied first because the loop removes entries from shown.
			foreach (string key in new List<string>(shown.Keys))
				if (!seen.ContainsKey(key)) shown.Remove(key);
			if (scene == "Game" && PlayerController.Instance != null)
			{
				PlayerController player = PlayerController.Instance;
				string state = player.GetState().ToString();
				if (state != playerState) print(string.Format("[{0,6:F2}s] player {1}", now, playerState = state));
				string block = player.attachedBlock != null ? player.attachedBlock.name : null;
				if (block != attached)
				{
					// Going straight from one block to another prints only "attached to" the new
					// block.
					print(string.Format("[{0,6:F2}s] player {1}", now, block != null ? "attached to " + block : "let go of " + attached));
					attached = block;
				}
			}
			// urls counts the entries already printed, so each opened URL prints once, in order.
			for (; urls < Application.OpenedUrls.Count; urls++)
				print(string.Format("[{0,6:F2}s] opened {1}", now, Application.OpenedUrls[urls]));
		}

		private static string PathOf(Transform t)
		{
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
			return "/" + path;
		}
	}
}
