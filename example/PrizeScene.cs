/*
 * Builds the Prize scene and then plays through it, narrating each step with Host.Say. Build makes
 * the machine with a kinematic harpoon that carries a spring joint, then a canvas whose buttons
 * are wired to the machine and menu controllers. Play seeds the random generator and grants coins.
 * It then alternates Tilt, which sets the device acceleration read through InputHook, and Inside,
 * which lists where the prizes are, with Shoot. Shoot taps the shoot button and watches the
 * harpoon's joint for a hooked body. Retry and the back button are judged only by their
 * interactable state, so the narration depends on the controllers enabling them.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>Prize: the Prize-O-Matic, a machine full of characters and hats, steered by tilting
	/// the device; its harpoon wins the one it hooks for the coins of earlier runs.</summary>
	public static class PrizeScene
	{
		public static void Build()
		{
			Shared.Setup();
			Make.Camera(7, new Vector3(0, 0, -10));
			GameObject machine = Make.Obj("Prize-O-Matic");
			GameObject harpoon = Make.Obj("Harpoon", machine.transform, new Vector3(0, 4));
			Make.SpriteRenderer(harpoon);
			harpoon.AddComponent<Animator>();
			harpoon.AddComponent<LineRenderer>();
			harpoon.AddComponent<SpringJoint2D>();
			// Kinematic, so physics forces never move the harpoon; the body returned by Make.Body
			// is changed in place.
			Make.Body(harpoon, 0.25f).isKinematic = true;
			harpoon.AddComponent<PrizeHarpoonController>();
			// The buttons below are bound to this instance's methods, so the controller must exist
			// before the canvas is built.
			PrizeOMaticController controller = machine.AddComponent<PrizeOMaticController>();

			Transform canvas = Make.Canvas();
			MenuButtonsController menu = canvas.gameObject.AddComponent<MenuButtonsController>();
			// Back and retry start disabled. Shoot treats the back button becoming interactable as
			// the end of a shot, and reports retry as allowed or refused from its flag.
			Make.Button("BtnBackToGame", canvas, menu.MenuAndSyncClicked).interactable = false;
			Make.Button("BtnRetry", canvas, controller.RetryClicked).interactable = false;
			Make.Button("BtnShare", canvas, controller.SharePrize);
			Make.Text("TextTiltDevice", canvas, "TILT YOUR DEVICE TO SHAKE THE PRIZES!");
			Make.Text("Coins", canvas);
			Make.Button("BtnShoot", canvas, controller.ShootHarpoon);
		}

		public static void Play()
		{
			// A fixed seed makes the prize layout, and so the narrated positions, repeat from run
			// to run.
			Random.InitState(1);
			StoreManager.Instance.AddCoins(250);
			Host.Say("the player's 250 coins from earlier runs (StoreManager.AddCoins, as a saved game would hold them)");
			Host.Run(0.5f);
			Inside();

			Host.Say("tilt right, then left as long: the prizes slide half a column aside, so none hangs under the harpoon");
			// Equal durations right and left bring the tilt back to neutral. The short zero tilt
			// afterwards leaves gravity untilted before the prizes are listed.
			Tilt(new Vector3(1, 0), 0.71f);
			Tilt(new Vector3(-1, 0), 0.71f);
			Tilt(Vector3.zero, 0.1f);
			Inside();
			Shoot();
			PrizeOMaticController round1 = Object.FindObjectOfType<PrizeOMaticController>();
			Host.Tap("/Canvas/BtnRetry");
			// Counts as refilled only when a PrizeOMaticController other than round1 exists, which
			// means the machine was rebuilt. The check gives up after 5 seconds and returns false.
			bool refilled = Host.RunUntil(() => { PrizeOMaticController c = Object.FindObjectOfType<PrizeOMaticController>(); return c != null && c != round1; }, 5);
			Host.Run(0.5f);
			Host.Say(refilled ? "retry: the machine is filled again" : "retry refused: the machine stays as it was");
			Inside();

			Host.Say("tilt right, then left as long: the left column slides under the harpoon");
			Tilt(new Vector3(1, 0), 1f);
			Tilt(new Vector3(-1, 0), 1f);
			Tilt(Vector3.zero, 0.1f);
			Inside();
			Shoot();
			// This retry is judged by whether a HighlightController is still found, not by waiting
			// for a new machine.
			Host.Tap("/Canvas/BtnRetry");
			Host.Say("the highlight stays (retry did nothing): " + (Object.FindObjectOfType<HighlightController>() != null));
			Host.Tap("/Canvas/BtnShare");
			// Last() reads the newest screenshot, so earlier shares don't change the narration; it
			// throws if none was shared.
			Host.Say("shared: " + MobileNative.SharedScreenshots.Last());
			Host.Tap("/Canvas/BtnBackToGame");
			Host.RunUntil(() => Host.Scene == "LoadingSync", 5);
		}

		/// <summary>Shoots, and tells what the harpoon brought: nothing, or the prize it hooked.</summary>
		private static void Shoot()
		{
			// Read before the tap, so the before and after amounts can be compared.
			int coins = Coins();
			Host.Tap("/Canvas/BtnShoot");
			SpringJoint2D rope = GameObject.Find("/Prize-O-Matic/Harpoon").GetComponent<SpringJoint2D>();
			// Stops on whichever comes first, within 2 seconds: a body on the rope (a hook) or an
			// enabled back button (the shot ended empty).
			Host.RunUntil(() => rope.connectedBody != null || Button("BtnBackToGame").interactable, 2);
			string result = "missed: no prize";
			if (rope.connectedBody != null)
			{
				PrizeProperties prize = rope.connectedBody.GetComponentInParent<PrizeProperties>();
				// A bonus prize counts as owned whatever the store says; any other prize is owned
				// only if the store already enables its storeId.
				bool owned = prize.isBonus || StoreManager.Instance.IsItemEnabled(prize.storeId);
				Host.Say(string.Format("hooked {0}, which the player {1}; reeling in", prize.goName, owned ? "has already" : "does not have yet"));
				// The reel-in gets up to 4 more seconds, ending when the back button becomes
				// interactable.
				Host.RunUntil(() => Button("BtnBackToGame").interactable, 4);
				// The fourth argument is used only by the good-prize text, as {3}; string.Format
				// ignores it in the owned-prize text.
				result = string.Format(owned ? "bad prize: {0} was the player's already; the choice stays {1} / {2}" : "good prize: {0} is given (owned {3}) and chosen: {1} / {2}",
					prize.goName, SettingsManager.Instance.currentCharacterName, SettingsManager.Instance.currentGravityHatName, StoreManager.Instance.IsItemEnabled(prize.storeId));
			}
			Host.Say(string.Format("{0}; coins {1} -> {2}; retry {3}", result, coins, Coins(), Button("BtnRetry").interactable ? "allowed" : "refused"));
		}

		private static void Tilt(Vector3 acceleration, float seconds)
		{
			InputHook.Acceleration = acceleration;
			// One frame passes before Physics2D.gravity is read, so the reported gravity follows
			// the new acceleration.
			Host.Run(Host.FRAME);
			Host.Say(string.Format("device tilt ({0:F0}, {1:F0}): gravity in the machine {2}", acceleration.x, acceleration.y, Physics2D.gravity));
			// Subtracting that frame keeps the total equal to seconds.
			Host.Run(seconds - Host.FRAME);
		}

		/// <summary>Each prize in the machine, where it floats (its first body), from the top down.</summary>
		private static void Inside()
		{
			// Each position is the prize's first child Rigidbody2D. Rows come from rounding y /
			// 1.5, so y 3.1 and 2.8 both give row 2 (2.07 and 1.87) and are then ordered left to
			// right by x. Higher rows are listed first.
			var prizes = Object.FindObjectsOfType<PrizeProperties>().Select(p => (p.goName, pos: p.GetComponentInChildren<Rigidbody2D>().position))
				.OrderByDescending(p => Mathf.Round(p.pos.y / 1.5f)).ThenBy(p => p.pos.x).Select(p => string.Format("{0} ({1:F1}, {2:F1})", p.goName, p.pos.x, p.pos.y));
			Host.Say("inside: " + string.Join(", ", prizes));
		}

		private static Button Button(string name) { return GameObject.Find("/Canvas/" + name).GetComponent<Button>(); }

		/// <summary>
		/// The total across devices, the same figure Shoot compares before and after a shot.
		/// </summary>
		private static int Coins() { return StoreManager.Instance.GetAvailableCoinsAcrossDevices(); }
	}
}
