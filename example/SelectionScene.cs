/*
 * Builds the character and gravity-hat selection scene and plays through it: dragging the rails,
 * switching rails and starting a game. Build puts two selectors under the TV, each with a
 * kinematic rail body. It keeps the hat selector inactive so the characters show first, and wires
 * the canvas buttons to the TVController and a SelectorToggle. Play moves a rail with Drag, which
 * turns world x positions at the rail's height into screen points fed through InputHook. It
 * reports state with Rail and Projector, which both use Grey to judge whether an item is locked.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Example
{
	/// <summary>ExplorerSelection: the TV with a rail of characters and one of gravity hats, the
	/// projector that shows the chosen pair, and the canvas to buy or play.</summary>
	public static class SelectionScene
	{
		/// <summary>
		/// The world height at which Drag presses, so every touch lands on a rail.
		/// </summary>
		private const float RAIL_Y = -0.5f;

		public static void Build()
		{
			Shared.Setup();
			Make.Camera(6, new Vector3(0, 3, -10));
			GameObject tv = Make.Obj("TV");
			GameObject hats = Selector(tv.transform, "GravityHatSelector");
			hats.AddComponent<GravityHatSelectorController>();
			// Inactive from the start, so only the character rail is on show until the Selector
			// button switches rails.
			hats.SetActive(false);
			Selector(tv.transform, "BodySelector").AddComponent<BodySelectorController>();
			tv.AddComponent<TVController>();

			Transform hall = Make.Obj("LoungeHall").transform;
			Make.Obj("MonkeyButton", hall).AddComponent<Animator>();
			Make.Obj("MonkeyLight", hall).AddComponent<Animator>();
			GameObject door = Make.Obj("Door", hall, new Vector3(-3, 6));
			Animator doorClips = door.AddComponent<Animator>();
			doorClips.On("OpenDoor", "SetOpen", 0.3f);
			doorClips.On("OpenDoor", "SetClosed", 2f);
			door.AddComponent<DoorController>();
			GameObject projector = Make.Obj("Projector", hall, new Vector3(1.64f, 7));
			GameObject selectedHanger = Make.Obj("SelectedHanger", projector.transform, new Vector3(0, 2));
			selectedHanger.AddComponent<Rigidbody2D>().isKinematic = true;
			selectedHanger.AddComponent<DistanceJoint2D>();
			Make.Obj("ProjectorLight", projector.transform).AddComponent<Animator>();
			projector.AddComponent<ProjectorController>();

			Transform canvas = Make.Canvas();
			SelectorToggle toggle = Make.Image("Selector", canvas).gameObject.AddComponent<SelectorToggle>();
			toggle.explorersSprite = Make.Sprite("Explorers");
			toggle.gravityHatsSprite = Make.Sprite("GravityHats");
			Make.Button("Selector", canvas, toggle.Toggle);
			Make.Ui("Summary/Graph", canvas).AddComponent<UIPolygon>();
			Make.Text("GravityHatInfo/BoostValue", canvas);
			Make.Text("GravityHatInfo/RechargeValue", canvas);
			// Each info component is added after its Text children, so those children already
			// exist beneath it.
			canvas.Find("GravityHatInfo").gameObject.AddComponent<GravityHatInfo>();
			Make.Text("CharacterInfo/Name", canvas);
			Make.Text("CharacterInfo/HealthValue", canvas);
			Make.Text("CharacterInfo/PowerValue", canvas);
			canvas.Find("CharacterInfo").gameObject.AddComponent<CharacterInfo>();
			Make.Text("PriceInfo/Value", canvas);
			canvas.Find("PriceInfo").gameObject.AddComponent<PriceInfo>();
			// The TV controller is fetched again here to bind the play, buy, info and share
			// buttons to its methods.
			TVController tvController = tv.GetComponent<TVController>();
			Make.Button("BtnPlay", canvas, tvController.PlaySelected);
			Make.Button("BtnBuy", canvas, tvController.BuySelected);
			Make.Button("BtnInfo", canvas, tvController.ShowItemInfo);
			Make.Button("BtnShare", canvas, tvController.SharePurchased);
			Shared.AddMessageBox(canvas);
			canvas.gameObject.AddComponent<SelectionCanvasManager>();
		}

		/// <summary>A selector with its rail (Hanger), which a drag moves only in the TV's band.</summary>
		private static GameObject Selector(Transform tv, string name)
		{
			GameObject selector = Make.Obj(name, tv);
			GameObject hanger = Make.Obj("Hanger", selector.transform);
			hanger.AddComponent<Rigidbody2D>().isKinematic = true;
			HangerController rail = hanger.AddComponent<HangerController>();
			// Both rails get the same touch bounds, so the character and hat rails accept drags in
			// the same band.
			rail.touchLowerBound = -3;
			rail.touchUpperBound = 2;
			// Returns the selector, not the Hanger, so callers add their selector controller on
			// the parent object.
			return selector;
		}

		public static void Play()
		{
			Host.Run(1);
			Rail("the character rail");
			Projector();

			Host.Say("drag the rail slowly one place to the left");
			// Starts at x 1 and ends at x -0.5, moving 0.05 per frame over 30 frames.
			Drag(1, -1.5f, 30);
			Host.Run(0.1f);
			Rail("the character rail");
			Projector();
			// The projector is read again after a further 0.6 s, so both the early and the settled
			// state are narrated.
			Host.Run(0.6f);
			Projector();
			// A saved game may own the item now centred: then there is nothing to buy.
			if (GameObject.Find("/Canvas/BtnBuy") != null)
			{
				// Info and buy each open the message box, which is closed with OK before the next
				// tap.
				Host.Tap("/Canvas/BtnInfo");
				Host.Tap("/Canvas/MessageBox/Panel/BtnOk");
				Host.Tap("/Canvas/BtnBuy");
				Host.Tap("/Canvas/MessageBox/Panel/BtnOk");
			}
			Host.Say("TinMan still locked: " + !StoreManager.Instance.IsItemEnabled("tin_man"));

			Host.Say("switch to the gravity hats, leaving the unbought TinMan centred");
			Host.Tap("/Canvas/Selector");
			Host.Run(1);
			Rail("the hat rail");
			Projector();
			Host.Say("drag the hat rail one place to the left");
			Drag(1, -1.5f, 30);
			Host.Run(0.7f);
			Rail("the hat rail");
			Projector();

			Host.Say("back to the characters, leaving the unbought Senna centred: the owned pair comes back");
			// A second tap returns to the characters. The result of Play is then read from the
			// saved data once LoadingSync is reached.
			Host.Tap("/Canvas/Selector");
			Host.Run(1);
			Projector();
			Host.Tap("/Canvas/BtnPlay");
			Host.RunUntil(() => Host.Scene == "LoadingSync", 5);
			// GetCachedData gives the stored choice, unlike the live current names that Projector
			// prints.
			Host.Say(string.Format("saved choice: {0} with {1}", SettingsManager.Instance.GetCachedData().currentCharacter,
				SettingsManager.Instance.GetCachedData().currentGravityHat));
		}

		/// <summary>Presses the rail at x <paramref name="from"/> and moves the finger by
		/// <paramref name="distance"/> over <paramref name="frames"/> frames, then lifts it.</summary>
		private static void Drag(float from, float distance, int frames)
		{
			// The press lands a frame before any motion, so every later position is part of one
			// held drag.
			InputHook.SetMouse(true, ScreenPoint(from));
			Host.Run(Host.FRAME);
			for (int i = 1; i <= frames; i++)
			{
				// Step i is at from + distance·i/frames: with 1, -1.5 and 30, step 1 is at 0.95
				// and step 30 at exactly -0.5.
				InputHook.SetMouse(true, ScreenPoint(from + distance * i / frames));
				Host.Run(Host.FRAME);
			}
			// The release gets its own frame, so the lift is seen before the caller goes on.
			InputHook.SetMouse(false);
			Host.Run(Host.FRAME);
		}

		private static Vector2 ScreenPoint(float worldX)
		{
			// Viewport coordinates run from 0 to 1 and are scaled by the screen size into pixels:
			// viewport x 0.5 on a 1080-wide screen gives 540.
			Vector3 v = Camera.main.WorldToViewportPoint(new Vector3(worldX, RAIL_Y));
			return new Vector2(v.x * Screen.width, v.y * Screen.height);
		}

		/// <summary>Every item on the rail shown: where it hangs, its size, and grey when locked.</summary>
		private static void Rail(string what)
		{
			// FindObjectsOfType skips inactive objects, so only items on the rail currently shown
			// are listed, left to right by x, with localScale.x as the size.
			var items = Object.FindObjectsOfType<FocusController>().OrderBy(f => f.transform.position.x).Select(f =>
				string.Format("{0} x {1:F2} size {2:F2}{3}", f.objectName, f.transform.position.x, f.transform.localScale.x, Grey(f.gameObject) ? " grey" : ""));
			Host.Say(what + ": " + string.Join(" | ", items));
		}

		/// <summary>The pair on the projector (its layer) and its stats graph.</summary>
		private static void Projector()
		{
			// An object counts as projected when any renderer under it uses the projected sorting
			// layer. Distinct over the roots lists each object once, and the "(Clone)" suffix left
			// by instantiation is removed.
			var shown = Object.FindObjectsOfType<Renderer>().Where(r => r.sortingLayerName == GameConstants.SORTING_LAYER_PROJECTED)
				.Select(r => r.transform.root.gameObject).Distinct().Select(go => go.name.Replace("(Clone)", "") + (Grey(go) ? " (grey)" : ""));
			Host.Say(string.Format("projector: {0}; graph {1}; settings: {2} with {3}", string.Join(" + ", shown),
				string.Join(" ", GameObject.Find("/Canvas/Summary/Graph").GetComponent<UIPolygon>().VerticesDistances.Select(d => d.ToString("F2"))),
				SettingsManager.Instance.currentCharacterName, SettingsManager.Instance.currentGravityHatName));
		}

		private static bool Grey(GameObject item)
		{
			UnityJellySprite jelly = item.GetComponent<UnityJellySprite>();
			// A jelly sprite reports grey through its own grayscale flag.
			if (jelly != null) return jelly.grayscale;
			// Any other item is grey when at least one sprite renderer under it uses the
			// Sprites/Grayscale shader.
			return item.GetComponentsInChildren<SpriteRenderer>().Any(r => r.sharedMaterial.shader.name == "Sprites/Grayscale");
		}
	}
}
