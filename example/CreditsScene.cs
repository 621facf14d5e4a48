using StandIn;
using UnityEngine;

namespace Example
{
	/// <summary>Credits: the two developers and a frozen hamster hang from a hook, one below the
	/// other, and chat; a press turns from the developers' page to the thanks page, another goes back
	/// to the game. A button opens the studio's Twitter profile.</summary>
	public static class CreditsScene
	{
		public const string TWITTER_USER = "examplestudio";

		public static void Build()
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			Rigidbody2D hamster = Hanging("Hamster", new Vector2(1.9f, -2.2f), null);
			Rigidbody2D taltavel = Hanging("Taltavel", new Vector2(1.4f, -0.4f), hamster);
			Rigidbody2D jalvizo = Hanging("Jalvizo", new Vector2(0.8f, 1.6f), taltavel);
			Hanging("Hook", new Vector2(0, 4.5f), jalvizo).isKinematic = true;

			Transform canvas = Make.Canvas();
			Make.Text("TextJalvizo", canvas);
			Make.Text("TextTaltavel", canvas);
			Make.Text("TextHamster", canvas);
			Make.Text("Devs/Text", canvas, "A GAME BY JALVIZO AND TALTAVEL");
			Make.Text("Thanks/Text", canvas, "THANKS FOR PLAYING!");
			CreditsController credits = canvas.gameObject.AddComponent<CreditsController>();
			Make.Button("BtnTwitter", canvas, () => credits.OpenTwitter(TWITTER_USER));
		}

		/// <summary>/name with its rope's line, and the body that holds <paramref name="below"/> on a
		/// rope as long as the gap between them (the hook's body is its fixed point).</summary>
		private static Rigidbody2D Hanging(string name, Vector2 position, Rigidbody2D below)
		{
			GameObject root = Make.Obj(name);
			if (below != null) root.AddComponent<LineRenderer>();
			GameObject body = Make.Obj("Body", root.transform, position);
			Make.SpriteRenderer(body);
			Rigidbody2D rb = body.AddComponent<Rigidbody2D>();
			if (below != null)
			{
				DistanceJoint2D rope = body.AddComponent<DistanceJoint2D>();
				rope.connectedBody = below;
				rope.anchor = Vector2.down * 0.5f;
				rope.connectedAnchor = Vector2.up * 0.5f;
				rope.distance = Vector2.Distance(position + rope.anchor, below.position + rope.connectedAnchor);
			}
			return rb;
		}

		public static void Play()
		{
			Host.Run(Host.FRAME);
			Ropes();
			for (int i = 0; i < 3; i++)
			{
				Host.Run(5);
				Ropes();
			}
			Host.Press();
			Host.Run(1);
			Twitter(false);
			Twitter(true);
			Host.Press();
			Host.RunUntil(() => Host.Scene == "Loading", 5);
		}

		private static void Ropes()
		{
			string line = "ropes:";
			foreach (string name in new[] { "Hook", "Jalvizo", "Taltavel" })
			{
				LineRenderer rope = GameObject.Find("/" + name).GetComponent<LineRenderer>();
				Vector3 a = rope.GetPosition(0), b = rope.GetPosition(1);
				line += string.Format(" {0} ({1:F1},{2:F1})-({3:F1},{4:F1})", name, a.x, a.y, b.x, b.y);
			}
			Host.Say(line);
		}

		/// <summary>Taps the Twitter button; when <paramref name="appOpens"/>, the Twitter app takes
		/// over at once (the game is paused), so no web page follows.</summary>
		private static void Twitter(bool appOpens)
		{
			int opened = Application.OpenedUrls.Count;
			Host.Tap("/Canvas/BtnTwitter");
			if (appOpens)
			{
				Host.Say("(the Twitter app opens: the game is paused)");
				Engine.SendApplicationPause(true);
			}
			Host.Run(1.2f);
			if (appOpens)
			{
				Host.Say("(back in the game)");
				Engine.SendApplicationPause(false);
			}
			Host.Say("opened: " + string.Join(", ", Application.OpenedUrls.GetRange(opened, Application.OpenedUrls.Count - opened)));
		}
	}
}
