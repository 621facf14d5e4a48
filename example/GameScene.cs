/*
 * Builds the falling run's scene in code and then plays one run through it as a player would.
 * Build puts the view pieces under the camera: the follow and shake scripts, the attack indicator,
 * the Earth, the voodoo doll and the backdrop layers. It then adds the root-level managers, and
 * lastly the canvas with every panel the run and its end can show. Play assumes Build has run. It
 * steps the game in 0.2 s slices, pressing or tapping by looking at the tracker's targets and the
 * HUD, and logs what happens until the player is wasted. It then walks the high score, objectives,
 * rank and end screens by their absolute "/Canvas/..." paths, which must match the names Build
 * gives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>The run: the player falls through rows of rocks, harpoons them, shoots trash and is
	/// wasted in the end; then the high score, objectives and end screens.</summary>
	public static class GameScene
	{
		public static void Build()
		{
			Shared.Setup();
			// The orthographic size of 16 gives a view 32 units tall. The camera sits at z -10, so
			// everything placed at z 0 or further is in front of it.
			Camera camera = Make.Camera(16, new Vector3(0, 0, -10));
			CameraFollowInGame follow = camera.gameObject.AddComponent<CameraFollowInGame>();
			// The follow limits are x ±1000 and y ±100000. The vertical range is a hundred times
			// wider, so the long fall is never clamped.
			follow.minXAndY = new Vector2(-1000, -100000);
			follow.maxXAndY = new Vector2(1000, 100000);
			camera.gameObject.AddComponent<CameraShake>();
			// The order of this array matters: index 0 is Enemy, 1 is Trash and 2 is Victim.
			camera.gameObject.AddComponent<ObjectTracker>().attackIndicators = new[] { Make.Sprite("Enemy"), Make.Sprite("Trash"), Make.Sprite("Victim") };
			// The indicator is a child of the camera, so it stays in view however far the camera
			// travels.
			GameObject indicator = Make.Obj("AttackIndicator", camera.transform);
			indicator.AddComponent<Animator>();
			// The indicator starts as the enemy kind, as ObjectTracker assumes.
			Make.SpriteRenderer(Make.Obj("Ring", indicator.transform), "Highlight").sprite = camera.GetComponent<ObjectTracker>().attackIndicators[0];
			Make.SpriteRenderer(Make.Obj("Arrows", indicator.transform), "Highlight").sprite = camera.GetComponent<ObjectTracker>().attackIndicators[0];
			// The Earth is a camera child at local y -30 and z 20. With a half-height of 16, that
			// puts it 14 units below the bottom edge of the view and behind the play plane.
			GameObject earth = Make.Obj("Earth", camera.transform, new Vector3(0, -30, 20));
			earth.AddComponent<EarthRotation>();
			GameObject doll = Make.Obj("VoodooDoll", camera.transform, new Vector3(-10, 13, 10));
			// The four limbs are made as children before the VoodooDoll component is added, so
			// they already exist when it is attached.
			foreach (string limb in new[] { "ArmLeft", "ArmRight", "LegLeft", "LegRight" })
			{
				GameObject part = Make.Obj(limb, doll.transform);
				Make.SpriteRenderer(part, "Highlight");
				part.AddComponent<VoodooLimbController>();
			}
			doll.AddComponent<VoodooDoll>();

			// The backdrop rides with the camera and drifts against its travel; meteors fall to the Earth.
			Make.SpriteRenderer(Make.Obj("Background", camera.transform, new Vector3(0, 0, 60)), "Background").gameObject.AddComponent<ParallaxScroller>().scrollSpeed = 0.05f;
			BackgroundRocksParallax rocks = Make.Obj<BackgroundRocksParallax>("BackgroundRocks", camera.transform);
			rocks.transform.localPosition = new Vector3(0, 0, 40);
			rocks.scrollSpeed = 0.5f;
			rocks.scale = 0.5f;
			rocks.sortingOrder = -10;
			rocks.gridSize = 3;
			Make.Obj<StarFieldWarp>("StarField", camera.transform).starsCount = 20;
			// The shower is parented to the Earth, so its meteors move with the Earth and the
			// camera.
			Make.Obj<MeteorShower>("MeteorShower", earth.transform);
			// The managers and the player spawn are root objects, not camera children, so they do
			// not move with the view.
			Make.Obj<PoolManager>("PoolManager");
			Make.Obj<PlayerController>("PlayerSpawn");
			Make.Obj<GameController>("GameController");
			Make.Obj<SpawnManager>("SpawnManager");
			Make.Obj<AcrobaticsReader>("AcrobaticsReader").acrobaticGhostMaterial = new Material(Shader.Find("Sprites/Ghost"));

			// CanvasManager is added only after every panel below exists under the canvas.
			Transform canvas = Make.Canvas();
			Hud(canvas);
			Highscore(canvas);
			Objectives(canvas);
			End(canvas);
			GameObject gift = Make.Ui("Gift", canvas);
			Make.Text("Title", gift.transform, "FREE GIFT!");
			Make.Text("Coins", gift.transform);
			// CanvasManager.Instance is read when the button is clicked, not now, so it does not
			// matter that the manager is added later in Build.
			Make.Button("BtnOk", gift.transform, () => CanvasManager.Instance.CloseGift());
			RankUpgrade(canvas);
			GameObject ending = Make.Ui("EndingScreen", canvas);
			Make.Text("Text", ending.transform, "YOU CLEANED UP SPACE. THE END");
			ending.AddComponent<EndingScreenController>();
			// The ending screen starts hidden.
			ending.SetActive(false);
			Shared.AddMessageBox(canvas);
			canvas.gameObject.AddComponent<CanvasManager>();
		}

		/// <summary>
		/// Builds the HUD panel. Each path creates any missing parents and reuses the ones that
		/// already exist, so several calls can share one parent.
		/// </summary>
		private static void Hud(Transform canvas)
		{
			Transform hud = Make.Ui("HUD", canvas).transform;
			Make.Text("Score", hud);
			Make.Text("Coins", hud);
			// Multiplier is made first with its Animator, so the Current, Max and MaxDescription
			// texts below become its children.
			Make.Ui("Multiplier", hud).AddComponent<Animator>();
			Make.Text("Multiplier/Current", hud);
			Make.Text("Multiplier/Max", hud);
			Make.Text("Multiplier/MaxDescription", hud, "MAX");
			Make.Text("Depth", hud).gameObject.AddComponent<DepthHudController>();
			Make.Text("TapText", hud, "TAP!").gameObject.AddComponent<TapTextController>();
			GameObject storm = Make.Ui("TrashStormIndicator", hud);
			Make.Text("TrashSign", storm.transform, "TRASH STORM!");
			Make.Text("TntSign", storm.transform, "TNT STORM!");
			Make.Text("PuppiesSign", storm.transform, "PUPPIES STORM!");
			Make.Text("ToxicSign", storm.transform, "TOXIC STORM!");
			// All four storm signs start hidden, and TrashStormIndicator is added after them.
			foreach (Transform sign in storm.transform) sign.gameObject.SetActive(false);
			storm.AddComponent<TrashStormIndicator>();
			// Makes Objective1 to Objective3, each an image holding a Description and a Progress
			// text.
			for (int i = 1; i <= 3; i++)
			{
				Image notify = Make.Image("Objective" + i, hud);
				Make.Text("Description", notify.transform);
				Make.Text("Progress", notify.transform);
				notify.gameObject.AddComponent<ObjectiveNotifyController>().completedSprite = Make.Sprite("ObjectiveCompleted");
			}
			Transform power = Make.Ui("PowerIndicator", hud).transform;
			// Makes four wing states with 7 bullets each, 28 images in all, at paths such as
			// BoostIndicator/LeftWing/On/Bullet3.
			foreach (string wing in new[] { "LeftWing/Off", "LeftWing/On", "RightWing/Off", "RightWing/On" })
				for (int i = 0; i < 7; i++) Make.Image("BoostIndicator/" + wing + "/Bullet" + i, power);
			// PlayerController.Instance is resolved when the button is clicked.
			Make.Button("BoostIndicator/BtnStartBoost", power, () => PlayerController.Instance.StartBoostMode());
			Make.Text("BoostIndicator/TextStartBoost", power, "START BOOST!");
			Make.Image("BoostIndicator/Charge", power);
			Make.Text("BoostIndicator/ReadyTag", power, "BOOST READY");
			// Both start hidden. GameObject.Find only returns active objects, so Play treats
			// finding ReadyTag as the sign that the boost is ready.
			power.Find("BoostIndicator/TextStartBoost").gameObject.SetActive(false);
			power.Find("BoostIndicator/ReadyTag").gameObject.SetActive(false);
			Make.Image("PowerUpIcon", power);
			power.gameObject.AddComponent<PowerIndicator>();
			Make.Text("NoAmmo", hud).gameObject.AddComponent<NoAmmoTextController>();
			hud.gameObject.AddComponent<HudController>();
		}

		/// <summary>
		/// Builds the high score panel with a name field, three animated lights and an OK button.
		/// </summary>
		private static void Highscore(Transform canvas)
		{
			GameObject panel = Make.Ui("Highscore", canvas);
			Make.Text("Background/Title", panel.transform, "NEW HIGH SCORE!");
			Make.Text("Background/Score", panel.transform);
			Make.Ui("Background/PlayerName", panel.transform).AddComponent<InputField>();
			for (int i = 1; i <= 3; i++) Make.Image("Lights/Light" + i, panel.transform).gameObject.AddComponent<Animator>();
			// The controller must exist before the button line, because BtnOk is bound to this
			// instance's Close method.
			HighscoreController controller = panel.AddComponent<HighscoreController>();
			Make.Button("Background/BtnOk", panel.transform, controller.Close);
		}

		/// <summary>The panel's clips end back in Idle, whose behaviour moves the panel on.</summary>
		private static void Objectives(Transform canvas)
		{
			GameObject panel = Make.Ui("Objectives", canvas);
			Make.Text("Title", panel.transform, "OBJECTIVES");
			for (int i = 1; i <= 3; i++)
			{
				Make.Text("Objective" + i + "/Description", panel.transform);
				Make.Text("Objective" + i + "/Progress", panel.transform);
				Make.Text("Objective" + i + "/Done", panel.transform, "DONE!");
			}
			// The SetComplete and MoveUp clips each last 0.5 s and then play Idle.
			Animator animator = panel.AddComponent<Animator>();
			animator.OnEnter("Idle", new Idle());
			animator.On("SetComplete", 0.5f, a => a.Play("Idle"));
			animator.On("MoveUp", 0.5f, a => a.Play("Idle"));
			ObjectivesPanel objectives = panel.AddComponent<ObjectivesPanel>();
			Make.Button("BtnContinue", panel.transform, objectives.Continue);
		}

		/// <summary>
		/// Builds the end screen: the leaderboard with its three tabs, the stats watch, the gift,
		/// prize and ads buttons, and the menu buttons.
		/// </summary>
		private static void End(Transform canvas)
		{
			Transform end = Make.Ui("End", canvas).transform;
			Transform board = Make.Ui("Leaderboard", end).transform;
			foreach (string table in new[] { "Local", "Social", "Global" })
			{
				Make.Ui(table + "/ScrollView/Viewport/Content", board);
				// Only the Local table has no NoConnection and Loading indicators.
				if (table == "Local") continue;
				Make.Text(table + "/NoConnectionIcon", board, "NO CONNECTION");
				Make.Text(table + "/LoadingIcon", board, "LOADING...");
			}
			// Social and Global start hidden, so Local is the table shown first.
			board.Find("Social").gameObject.SetActive(false);
			board.Find("Global").gameObject.SetActive(false);
			LeaderboardController leaderboard = board.gameObject.AddComponent<LeaderboardController>();
			string[] tabs = { "LOCAL", "FRIENDS", "WORLD" };
			for (int i = 0; i < 3; i++)
			{
				// The for loop's i is one variable shared by all iterations. Without this copy,
				// every tab button would pass 3 once the loop ended.
				int tab = i;
				Button button = Make.Button("Front/Btn" + (i == 0 ? "Local" : i == 1 ? "Social" : "Global"), board, () => leaderboard.SwitchLeaderboard(tab));
				// The tab labels are matched by index. Local starts yellow as the selected tab,
				// and the other two start gray.
				Make.Text("Text", button.transform, tabs[i]).color = i == 0 ? Color.yellow : Color.gray;
			}

			GameObject stats = Make.Ui("Stats", end);
			GameObject watch = Make.Ui("Watch", stats.transform);
			watch.AddComponent<Animator>().On("Exit", "HideStats", 0.5f);
			WatchController controller = watch.AddComponent<WatchController>();
			// panels and titles are parallel arrays, so the same index names a panel and gives its
			// title.
			string[] panels = { "Distance", "WasteDestroyed", "HitsReceived", "JumpDistance", "RocksHarpooned", "TimePlayed" };
			string[] titles = { "DISTANCE", "WASTE DESTROYED", "HITS RECEIVED", "JUMP DISTANCE", "ROCKS HARPOONED", "TIME PLAYED" };
			GameObject menu = Make.Ui("PanelMenu", watch.transform);
			for (int i = 0; i < panels.Length; i++)
			{
				// panel is declared inside the loop body, so each pair of closures captures its
				// own panel and no copy is needed.
				GameObject panel = Make.Ui("Panel" + panels[i], watch.transform);
				Make.Text("Title", panel.transform, titles[i]);
				Make.Text("Best", panel.transform);
				Make.Text("Global", panel.transform);
				Make.Text("Run", panel.transform);
				Label(Make.Button("Btn" + panels[i], menu.transform, () => controller.GoToPanel(panel)), titles[i]);
				Label(Make.Button("BtnBack", panel.transform, () => controller.GoToPanel(menu)), "BACK");
			}
			Label(Make.Button("BtnClose", stats.transform, controller.HideArm), "CLOSE");
			// The stats area starts hidden until BtnStats calls ShowStats.
			stats.SetActive(false);
			Label(Make.Button("BtnStats", end, controller.ShowStats), "STATS");

			// Gift and ads pass a null click action. Their listener is added once the controller
			// component exists on the button itself.
			Button gift = Shared.LabelledButton("BtnGift", end, null, "EnabledLabel/Text", "DisabledLabel/Text", "DisabledLabel/Label");
			gift.transform.Find("EnabledLabel/Text").GetComponent<Text>().text = "FREE GIFT!";
			gift.transform.Find("DisabledLabel/Label").GetComponent<Text>().text = "NEXT GIFT IN";
			gift.onClick.AddListener(gift.gameObject.AddComponent<GiftButtonController>().RedeemGift);
			Button prize = Shared.LabelledButton("BtnPrize", end, () => TransitionManager.Instance.TransitionTo("Prize"), "EnabledLabel/Text", "DisabledLabel/Text");
			prize.transform.Find("EnabledLabel/Text").GetComponent<Text>().text = "WIN A PRIZE!";
			prize.gameObject.AddComponent<PrizeButtonController>();
			Button ads = Shared.LabelledButton("BtnAds", end, null, "EnabledLabel/Text", "DisabledLabel/Text");
			ads.transform.Find("EnabledLabel/Text").GetComponent<Text>().text = "WATCH A VIDEO";
			ads.transform.Find("DisabledLabel/Text").GetComponent<Text>().text = "NO VIDEO";
			ads.onClick.AddListener(ads.gameObject.AddComponent<AdsButtonController>().WatchAds);
			// All three buttons start with EnabledLabel hidden.
			foreach (Button button in new[] { gift, prize, ads }) button.transform.Find("EnabledLabel").gameObject.SetActive(false);

			MenuButtonsController buttons = Make.Ui("Menu", end).AddComponent<MenuButtonsController>();
			Label(Make.Button("BtnPlay", buttons.transform, buttons.MenuClicked), "PLAY AGAIN");
			Label(Make.Button("BtnMenuSync", buttons.transform, buttons.MenuAndSyncClicked), "SYNC");
			Label(Make.Button("BtnExplorers", buttons.transform, buttons.ExplorerSelectionClicked), "EXPLORERS");
			Label(Make.Button("BtnHallOfTrash", buttons.transform, buttons.HallOfTrashClicked), "HALL OF TRASH");
			Label(Make.Button("BtnStickers", buttons.transform, buttons.StickerAlbumClicked), "STICKERS");
			Label(Make.Button("BtnSettings", buttons.transform, () => TransitionManager.Instance.TransitionTo("Settings")), "SETTINGS");
		}

		/// <summary>
		/// Gives a button a child text named Text.
		/// </summary>
		private static void Label(Button button, string text)
		{
			Make.Text("Text", button.transform, text);
		}

		/// <summary>
		/// Builds the rank-up panel with its hidden review prompt. The panel starts hidden.
		/// </summary>
		private static void RankUpgrade(Transform canvas)
		{
			GameObject panel = Make.Ui("RankUpgrade", canvas);
			Make.Text("Title", panel.transform, "NEW RANK!");
			Make.Text("RankText", panel.transform);
			Make.Image("NewRankIcon", panel.transform);
			Make.Text("Multiplier/Current", panel.transform);
			Make.Text("Coins", panel.transform);
			for (int i = 1; i <= 3; i++) Make.Image("Target_" + i, panel.transform);
			GameObject ask = Make.Ui("AskReviewPanel", panel.transform);
			Make.Text("Text", ask.transform, "DO YOU LIKE THE GAME? RATE IT!");
			AskReviewController review = ask.AddComponent<AskReviewController>();
			Make.Button("BtnOk", ask.transform, review.OkClicked);
			Make.Button("BtnNotNow", ask.transform, review.NotNowClicked);
			Make.Button("BtnNever", ask.transform, review.NeverClicked);
			ask.SetActive(false);
			RankUpgradeController controller = panel.AddComponent<RankUpgradeController>();
			// The array holds one sprite for each rank from 0 through MAX_RANK inclusive, so it
			// has MAX_RANK + 1 entries named Rank0 onward.
			controller.rankSprites = new Sprite[GameConstants.MAX_RANK + 1];
			for (int i = 0; i < controller.rankSprites.Length; i++) controller.rankSprites[i] = Make.Sprite("Rank" + i);
			panel.SetActive(false);
		}

		/// <summary>
		/// This absolute path follows the hierarchy Hud builds: Canvas → HUD → PowerIndicator →
		/// BoostIndicator.
		/// </summary>
		private const string BOOST = "/Canvas/HUD/PowerIndicator/BoostIndicator";

		/// <summary>Seconds the scripted player plays before it stops pressing.</summary>
		private const float PLAY_TIME = 30;

		/// <summary>A run played by pressing as a player would: harpoon the highlighted rock, hold
		/// on until the next one lights up, shoot marked targets, start the boost when it is ready.
		/// After a while the player stops pressing and the run ends by itself. Then the end screens.</summary>
		public static void Play()
		{
			PlayerController player = PlayerController.Instance;
			ObjectTracker tracker = Object.FindObjectOfType<ObjectTracker>();
			Host.Run(Host.FRAME);
			Transform rock = null;
			// Picks the rock with the highest y, which is the first one the falling player
			// reaches. Play expects at least one tagged rock to exist.
			foreach (GameObject block in GameObject.FindGameObjectsWithTag(GameConstants.TAG_BLOCK))
				if (rock == null || block.transform.position.y > rock.position.y) rock = block.transform;
			Say("the first rock, {0}, waits at {1}, under the player at {2}", rock.name, rock.position, player.transform.position);
			// status starts at 0, so the first status line is logged on the first pass of the
			// loop.
			float start = Time.time, releasedAt = 0, shotAt = 0, status = 0;
			int comets = 0;
			// This is a private copy of the limbs. A limb is removed once it floats, so each break
			// is reported only once.
			List<LimbController> limbs = new List<LimbController>(player.GetBody().GetComponentsInChildren<LimbController>());
			bool boosting = false, pressing = true;
			while (player.GetState() != PlayerController.PlayerState.WASTED)
			{
				// After PLAY_TIME (30 s) no more presses are made. The loop keeps stepping until
				// the run ends on its own.
				if (pressing && Time.time - start > PLAY_TIME)
				{
					pressing = false;
					Say("the player stops pressing");
				}
				if (pressing && GameObject.Find(BOOST + "/ReadyTag") != null) Host.Tap(BOOST + "/BtnStartBoost");
				bool attached = player.attachedBlock != null;
				// releasedAt is refreshed on every pass while the player holds a rock. After
				// letting go, it holds the time of the last held pass, and the 0.6 s wait below
				// counts from there.
				if (attached) releasedAt = Time.time;
				if (pressing)
				{
					// Shooting takes priority over harpooning. Presses are spaced 0.5 s apart
					// while bullets remain and 3 s apart when there are none. For example, with no
					// ammo and a shot at 10 s, the next shot comes no earlier than 13 s.
					if (tracker.targetToShoot != null && Time.time - shotAt > (player.GetBullets() > 0 ? 0.5f : 3f))
					{
						shotAt = Time.time;
						Host.Press();
					}
					else if (tracker.blockToHarpoon != null && (attached ? Passed(player) : Time.time - releasedAt > 0.6f || InPath(player, tracker.blockToHarpoon)))
						Host.Press();
				}
				// Each step lasts 0.2 s, or less if the player is wasted first.
				Host.RunUntil(() => player.GetState() == PlayerController.PlayerState.WASTED, 0.2f);
				CometController[] active = Object.FindObjectsOfType<CometController>();
				// lowest starts at 0, so the reported depth is -min(0, y). A comet at y -350 is
				// reported as depth 350. Only a rise in the comet count is logged.
				float lowest = 0;
				foreach (CometController comet in active) lowest = Mathf.Min(lowest, comet.transform.position.y);
				if (active.Length > comets) Say("a comet lies in wait at depth {0:F0}", -lowest);
				comets = active.Length;
				if (player.IsInBoostMode() != boosting)
					Say((boosting = player.IsInBoostMode()) ? "boost: diving for {0} s" : "the boost ran out", player.GetGravityHatProperties().boostDuration);
				// Loops over a copy, because removing from the list during a foreach over it would
				// throw.
				foreach (LimbController limb in limbs.ToArray())
					if (limb.floating && limbs.Remove(limb)) Say("{0} broke off", limb.name);
				if (Time.time >= status)
				{
					// The status line is logged every 5 s. Full ammo is 2 + gunAmmo, which is 5
					// for a character with 3. A Charge x scale of 0.5 prints as 50 %.
					status = Time.time + 5;
					Say("ammo {0}/{1}, boost charge {2:P0}, limbs {3}, rocks {4}, targets {5}", player.GetBullets(), 2 + player.GetCharacterProperties().gunAmmo,
						GameObject.Find(BOOST + "/Charge").transform.localScale.x, limbs.Count,
						GameObject.FindGameObjectsWithTag(GameConstants.TAG_BLOCK).Length, GameObject.FindGameObjectsWithTag(GameConstants.TAG_TARGET).Length);
				}
			}
			GameController game = GameController.Instance;
			// Converts the player's position into camera space. It counts as lost when it is below
			// the view by more than the highlight's maximum distance.
			if (Camera.main.transform.InverseTransformPoint(player.transform.position).y < -game.GetGameCameraOrthoSize() - game.GetBlockHighlightMaxDistance())
				Say("the player is lost below the view");
			// Waits up to 5 s for the HUD to go away.
			Host.RunUntil(() => GameObject.Find("/Canvas/HUD") == null, 5);
			// Find only sees active objects, so this branch runs only when the high score panel is
			// showing.
			if (GameObject.Find("/Canvas/Highscore") != null)
			{
				Host.Run(1);
				GameObject.Find("/Canvas/Highscore/Background/PlayerName").GetComponent<InputField>().text = "ACE";
				Say("type the name ACE");
				Host.Tap("/Canvas/Highscore/Background/BtnOk");
			}
			Host.Run(1);
			// If the objectives are not all complete, it continues from the panel. Otherwise it
			// waits up to 5 s for the rank-up panel, presses once and answers "not now" if the
			// review prompt appears.
			if (!ProgressManager.Instance.AreActiveObjectivesCompleted()) Host.Tap("/Canvas/Objectives/BtnContinue");
			else if (Host.RunUntil(() => GameObject.Find("/Canvas/RankUpgrade") != null, 5))
			{
				Host.Run(1);
				Host.Press();
				if (GameObject.Find("/Canvas/RankUpgrade/AskReviewPanel") != null) Host.Tap("/Canvas/RankUpgrade/AskReviewPanel/BtnNotNow");
			}
			Host.RunUntil(() => GameObject.Find("/Canvas/End") != null, 5);
			Host.Run(1);
			// Visits the Social and Global tabs, then returns to Local.
			foreach (string tab in new[] { "Social", "Global", "Local" }) Host.Tap("/Canvas/End/Leaderboard/Front/Btn" + tab);
			Host.Tap("/Canvas/End/BtnStats");
			Host.Tap("/Canvas/End/Stats/Watch/PanelMenu/BtnDistance");
			Host.Tap("/Canvas/End/Stats/Watch/PanelDistance/BtnBack");
			Host.Tap("/Canvas/End/Stats/Watch/PanelMenu/BtnRocksHarpooned");
			Host.Tap("/Canvas/End/Stats/BtnClose");
			Host.Run(1);
			Say("the stats watch is {0}, time scale {1}", GameObject.Find("/Canvas/End/Stats") == null ? "put away" : "still out", Time.timeScale);
			Host.Tap("/Canvas/End/BtnGift");
			Host.Tap("/Canvas/End/BtnPrize");
			Host.Tap("/Canvas/End/BtnAds");
			Say("the gift, prize and ads buttons can be pressed: {0}, {1}, {2}", GameObject.Find("/Canvas/End/BtnGift").GetComponent<Button>().interactable,
				GameObject.Find("/Canvas/End/BtnPrize").GetComponent<Button>().interactable, GameObject.Find("/Canvas/End/BtnAds").GetComponent<Button>().interactable);
			Host.Run(1);
		}

		/// <summary>The player has fallen past the rock it holds.</summary>
		private static bool Passed(PlayerController player)
		{
			return player.attachedBlock.transform.position.y > player.GetBody().transform.Find("Torso").position.y + 2;
		}

		/// <summary>The rock lies just under the falling player (holding it keeps it from hurting).</summary>
		private static bool InPath(PlayerController player, GameObject block)
		{
			Vector3 offset = block.transform.position - player.GetBody().transform.Find("Torso").position;
			return Mathf.Abs(offset.x) < 3 && offset.y < 0 && offset.y > -8;
		}

		/// <summary>
		/// Formats the message and passes it to Host.Say.
		/// </summary>
		private static void Say(string format, params object[] args)
		{
			Host.Say(string.Format(format, args));
		}
	}
}
