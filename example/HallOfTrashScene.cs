/*
 * Builds the trash gallery scene and then plays it. Build hangs a kinematic rail from a selector
 * above the middle of a 10-unit-tall view, and adds a canvas with the item texts, a Share button
 * that starts disabled and a Back button. Play first reports three kills as game events so those
 * items count as collected, then reloads the gallery so it reflects that progress. It counts how
 * many items are shown only as shapes, then drags the rail with synthetic mouse input and tries to
 * share at several stops. Finally it goes back and waits for the Loading scene.
 */
using StandIn;
using UnityEngine;

namespace Example
{
	/// <summary>HallOfTrash, the trash gallery: every target hangs from a rail that the player swipes;
	/// the one in the middle shows what it is (collected ones) or Unknown, and can be shared.</summary>
	public static class HallOfTrashScene
	{
		public static void Build()
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			GameObject selector = Make.Obj("TargetSelector", null, new Vector3(0, 1.5f, 0));
			GameObject hanger = Make.Obj("Hanger", selector.transform, new Vector3(0, -1.8f, 0));
			// The rail is kinematic, so physics forces do not move it.
			hanger.AddComponent<Rigidbody2D>().isKinematic = true;
			HangerController rail = hanger.AddComponent<HangerController>();
			// The touch bounds span -3 to 3.
			rail.touchLowerBound = -3;
			rail.touchUpperBound = 3;
			selector.AddComponent<TargetSelectorController>();

			Transform canvas = Make.Canvas();
			Make.Text("Panel/Title", canvas);
			Make.Text("Panel/Description", canvas);
			Make.Text("Panel/Hurts", canvas);
			Make.Text("Panel/Points", canvas);
			// Share starts disabled. Both controllers live on the canvas, and each button is bound
			// to its own controller.
			Make.Button("BtnShare", canvas, canvas.gameObject.AddComponent<HallOfTrashController>().Share).interactable = false;
			Make.Button("BtnBack", canvas, canvas.gameObject.AddComponent<MenuButtonsController>().MenuClicked);
		}

		public static void Play()
		{
			foreach (string name in new[] { "Trash_2", "Trash_4", "Bomb" })
			{
				TargetProperties target = TargetsResourceManager.Instance.targetsPrefabs[name].GetComponent<TargetProperties>();
				bool bomb = name == "Bomb";
				// The bomb is reported as BOMB_EXPLODED, and the two trash items as
				// TRASH_DESTROYED_WITH_GUN.
				ProgressManager.Instance.ReportGameEvent(bomb ? ProgressManager.GameEvent.BOMB_EXPLODED : ProgressManager.GameEvent.TRASH_DESTROYED_WITH_GUN, target);
				Host.Say(string.Format("(in a run, {0} {1}: collected)", target.title, bomb ? "went off" : "was shot down"));
			}
			Host.Say("(the gallery is opened again)");
			// Reloads the gallery so it is rebuilt from the updated progress, then lets it settle
			// for 1.5 s.
			Engine.LoadScene("HallOfTrash");
			Host.Run(1.5f);
			int shaped = 0, items = 0;
			foreach (HallOfFameFocusController item in Object.FindObjectsOfType<HallOfFameFocusController>())
			{
				items++;
				// An item counts as shape-only when its material is the very instance held by
				// TargetsResourceManager.
				if (item.GetComponent<SpriteRenderer>().sharedMaterial == TargetsResourceManager.Instance.spriteShapeMaterial) shaped++;
			}
			Host.Say(string.Format("{0} items hang from the rail; {1} not collected show only their shape", items, shaped));
			Centred();
			Share();
			Swipe(-1.5f, 0.6f, 1.2f);
			Share();
			Swipe(-1.5f, 0.6f, 1.2f);
			// This quick 0.15 s drag is meant to fling the rail on, so it is given 5 s to settle.
			Swipe(-3f, 0.15f, 5f);
			// The distance is chosen so the rail aims for x = -22.5 wherever it is now. With the
			// rail at -4.5, dx is -18.
			Swipe(-1.5f * 15 - GameObject.Find("/TargetSelector/Hanger").transform.position.x, 0.6f, 1.2f);
			Share();
			Host.Tap("/Canvas/BtnBack");
			Host.RunUntil(() => Host.Scene == "Loading", 5);
		}

		/// <summary>Drags the rail by <paramref name="dx"/> world units in <paramref name="seconds"/>
		/// (a quick one flings it on), then waits <paramref name="settle"/> seconds.</summary>
		private static void Swipe(float dx, float seconds, float settle)
		{
			Vector2 from = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			// Converts world units to pixels by screen height over view height. With a 1080-pixel
			// screen and a size of 5, that is 108 pixels per unit, so -1.5 units is -162 pixels.
			float pixels = dx * Screen.height / (2 * Camera.main.orthographicSize);
			Host.Say(string.Format("swipe {0:+0.0;-0.0} units in {1:F2}s", dx, seconds));
			InputHook.SetMouse(true, from);
			Host.Run(Host.FRAME);
			// There is at least one step, so even a zero-length duration still moves the pointer.
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Host.FRAME));
			for (int i = 1; i <= frames; i++)
			{
				InputHook.SetMouse(true, from + Vector2.right * (pixels * i / frames));
				Host.Run(Host.FRAME);
			}
			InputHook.SetMouse(false);
			Host.Run(settle);
			Centred();
		}

		private static void Centred()
		{
			foreach (HallOfFameFocusController item in Object.FindObjectsOfType<HallOfFameFocusController>())
				if (Mathf.Abs(item.transform.position.x) < 0.75f)
					Host.Say(string.Format("in the middle: {0} (rail at x={1:F1})", item.objectName,
						GameObject.Find("/TargetSelector/Hanger").transform.position.x));
		}

		private static void Share()
		{
			// Compares the shared count before and after the tap. If it did not grow, nothing was
			// shared.
			int shared = MobileNative.SharedScreenshots.Count;
			Host.Tap("/Canvas/BtnShare");
			Host.Say(MobileNative.SharedScreenshots.Count > shared
				? "share sheet: " + MobileNative.SharedScreenshots[shared]
				: "(share is not available for this item: nothing shared)");
		}
	}
}
