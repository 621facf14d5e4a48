/*
 * Drives each menu scene through the StandIn host the way a player would, then checks what the
 * scene shows, saves and opens. Load starts a scene, Host.Run and Host.RunUntil advance time
 * (RunUntil reports whether its condition came true within the limit), and input arrives through
 * InputHook, Host.Tap and Host.Press. Drag and ScreenPoint turn world positions on the selection
 * rails into mouse positions. Restart and Engine.LoadScene reload a scene, so data written before
 * the reload is read back after it. Counters such as MobileNative.SharedScreenshots are read
 * before an action and compared after it, so only the new entries are checked.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Soomla.Store;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests
{
	/// <summary>The menu scenes as the player goes through them: logo and loading, the transition
	/// screen, storyboard and ending screen, the choice of character and hat, the prize machine, the
	/// trash gallery, the sticker album and the credits.</summary>
	public class MenuTests : SceneTest
	{
		/// <summary>
		/// Prefix for paths inside the message box; "Message" and "BtnOk" are appended to it.
		/// </summary>
		private const string BOX = "/Canvas/MessageBox/Panel/";
		private const string SCREEN = "/TransitionCanvas/Transition";
		/// <summary>
		/// World y at which the selection tests grab the rails; the gallery test drags at y 0
		/// instead.
		/// </summary>
		private const float RAIL_Y = -0.5f;

		private static int Coins() { return StoreManager.Instance.GetAvailableCoinsAcrossDevices(); }

		/// <summary>A finger pressed at world (x, y), moved by dx over the frames, then lifted.</summary>
		private static void Drag(float x, float y, float dx, int frames)
		{
			// The press starts at (x, y), and each of the frames after it moves by dx / frames.
			// For example, Drag(1, RAIL_Y, -1.5f, 30) moves 0.05 per frame and ends at x -0.5,
			// while Drag(1, RAIL_Y, -3, 6) moves 0.5 per frame, which the tests treat as a fling.
			InputHook.SetMouse(true, ScreenPoint(x, y));
			Host.Run(Host.FRAME);
			for (int i = 1; i <= frames; i++)
			{
				InputHook.SetMouse(true, ScreenPoint(x + dx * i / frames, y));
				Host.Run(Host.FRAME);
			}
			// One more frame after the release, so the scene sees the finger lifted before the
			// caller goes on.
			InputHook.SetMouse(false);
			Host.Run(Host.FRAME);
		}

		private static Vector2 ScreenPoint(float x, float y)
		{
			// Viewport coordinates run from 0 to 1, so they are scaled by the screen size:
			// viewport (0.5, 0.5) on an 800 by 600 screen gives (400, 300).
			Vector3 v = Camera.main.WorldToViewportPoint(new Vector3(x, y));
			return new Vector2(v.x * Screen.width, v.y * Screen.height);
		}

		// ---------------- logo, loading, transition, storyboard, ending ----------------

		[Fact]
		public void LogoFadesTheMusicInThenLoadingShowsATipAndMovesOnToTheGame()
		{
			Load("Logo");
			AudioMixer mixer = Object.FindObjectOfType<LogoController>().masterMixer;
			float level;
			// One second in, the music level is expected near -35, and by 2.9 s near -6. The scene
			// is still Logo at that point, and Loading must follow within half a second.
			Host.Run(1);
			Assert.True(mixer.GetFloat("musicVol", out level));
			Assert.InRange(level, -36.5f, -33.5f);
			Host.Run(1.9f);
			mixer.GetFloat("musicVol", out level);
			Assert.InRange(level, -7f, -5f);
			Assert.Equal("Logo", Host.Scene);
			Assert.True(Host.RunUntil(() => Host.Scene == "Loading", 0.5f));
			Assert.Contains(Label("/Canvas/SpaceTips/Tip"), GameConstants.SPACE_TIPS);
			Assert.True(Host.RunUntil(() => Host.Scene == "Game", 2));
			Assert.NotNull(PlayerController.Instance);
		}

		[Fact]
		public void TransitionScreenShowsWhileLeavingAndHidesOnceTheNextSceneIsIn()
		{
			Load("AcroStickerAlbum");
			Assert.False(Shown(SCREEN));
			// Tapping back starts the transition, and the footer reads LOADING at once. The screen
			// stays up after Game has loaded, until the footer has reached "LOADING..", and only
			// then hides.
			Host.Tap("/Canvas/BtnBack");
			Assert.Equal("LOADING", Label(SCREEN + "/Footer/Text"));
			Assert.NotEmpty(Label(SCREEN + "/TransitionMan/BreakingNews"));
			Assert.NotEmpty(Label(SCREEN + "/TransitionMan/RonHeadline"));
			Assert.True(Host.RunUntil(() => Host.Scene == "Game", 1));
			Assert.True(Shown(SCREEN));
			Assert.True(Host.RunUntil(() => Label(SCREEN + "/Footer/Text") == "LOADING..", 1.5f));
			Assert.True(Host.RunUntil(() => !Shown(SCREEN), 1));

			// From the game to a menu scene: shown on the way out, hidden once the gallery is in.
			TransitionManager.Instance.TransitionTo("HallOfTrash");
			// One frame after TransitionTo, so the screen has had a chance to appear.
			Host.Run(Host.FRAME);
			Assert.True(Shown(SCREEN));
			Assert.True(Host.RunUntil(() => Host.Scene == "HallOfTrash", 1));
			Assert.True(Shown(SCREEN));
			Assert.True(Host.RunUntil(() => !Shown(SCREEN), 2.5f));
		}

		[Theory]
		[InlineData("Loading", false)]
		[InlineData("LoadingSync", true)]
		public void OnlyLoadingSyncSavesSettingsStoreAndProgressBeforeTheGame(string scene, bool saved)
		{
			Load("AcroStickerAlbum");
			// Coins, progress and settings are all changed without an explicit save. Restart
			// reloads them, so only a path that saved them (LoadingSync) brings back 30 coins,
			// sticker 2 and the mute flag; after plain Loading the coins are 0.
			StoreManager.Instance.AddCoins(30);
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ACROBATIC_COMPLETED, 2);
			SettingsManager.Instance.muteSfx = true;
			TransitionManager.Instance.TransitionTo(scene);
			Assert.True(Host.RunUntil(() => Host.Scene == "Game", 3));

			Restart("AcroStickerAlbum");
			Assert.Equal(saved ? 30 : 0, Coins());
			Assert.Equal(saved, ProgressManager.Instance.collectedAcrobatics.Contains(2));
			Assert.Equal(saved, SettingsManager.Instance.muteSfx);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void StoryboardScrollsUntilAPressOrJump(bool jump)
		{
			Load("Storyboard");
			RectTransform content = Find<RectTransform>("/Canvas/Content");
			Host.Run(2);
			// Two seconds in, the content sits near y 40, which is about 20 units per second.
			Assert.InRange(content.anchoredPosition.y, 39f, 41f);
			if (jump)
			{
				InputHook.SetButton(GameConstants.INPUT_BTN_JUMP, true);
				Host.Run(0.1f);
				InputHook.SetButton(GameConstants.INPUT_BTN_JUMP, false);
			}
			else Host.Press();
			// The position is taken right after the press or jump. Exact equality two seconds
			// later shows the scrolling has stopped, not just slowed.
			float stopped = content.anchoredPosition.y;
			Host.Run(2);
			Assert.Equal(stopped, content.anchoredPosition.y);
		}

		[Fact]
		public void EndingScreenPausesTheGameUntilANewPress()
		{
			Load("Game");
			Host.Run(0.2f);
			// The mouse is held down before the screen appears, so that press must not dismiss it.
			// Releasing it and waiting 0.5 s leaves Time.time unchanged because timeScale is 0;
			// only the fresh Press closes the screen and restores timeScale to 1.
			InputHook.SetMouse(true);
			Host.Run(Host.FRAME);
			EndingScreenController ending = CanvasManager.Instance.transform.Find("EndingScreen").GetComponent<EndingScreenController>();
			ending.Show();
			Host.Run(0.5f);
			Assert.True(Shown("/Canvas/EndingScreen/Text"));
			Assert.Equal(0f, Time.timeScale);
			float time = Time.time;
			InputHook.SetMouse(false);
			Host.Run(0.5f);
			Assert.Equal(time, Time.time);
			Host.Press();
			Assert.False(Shown("/Canvas/EndingScreen"));
			Assert.Equal(1f, Time.timeScale);
		}

		// ---------------- character and hat selection ----------------

		private static FocusController[] Rail()
		{
			// Every focus item, ordered by world x from left to right, so index 1 is the second
			// item from the left on whichever rail is showing.
			return Object.FindObjectsOfType<FocusController>().OrderBy(f => f.transform.position.x).ToArray();
		}

		private static bool Grey(FocusController item)
		{
			// Jelly-sprite items report their own grayscale flag. Other items count as grey only
			// when every child sprite renderer uses the shared grayscale material.
			UnityJellySprite jelly = item.GetComponent<UnityJellySprite>();
			if (jelly != null) return jelly.grayscale;
			return item.GetComponentsInChildren<SpriteRenderer>().All(r => r.sharedMaterial == CharactersResourceManager.Instance.spriteGrayscaleMaterial);
		}

		/// <summary>The names of the pair on the projector (its sorting layer).</summary>
		private static string[] Projected()
		{
			// Each projected renderer is mapped to its root name with "(Clone)" removed, then
			// deduplicated and sorted. This lets the pair be compared as { hat, character }
			// whatever the scene order.
			return Object.FindObjectsOfType<Renderer>().Where(r => r.sortingLayerName == GameConstants.SORTING_LAYER_PROJECTED)
				.Select(r => r.transform.root.name.Replace("(Clone)", "")).Distinct().OrderBy(n => n).ToArray();
		}

		[Fact]
		public void EveryItemHangsOnItsRailWhichDragsAndFlingsWithinItsBounds()
		{
			Load("ExplorerSelection");
			Host.Run(1);
			Rigidbody2D hanger = Find<Rigidbody2D>("/TV/BodySelector/Hanger");
			FocusController[] men = Rail();
			// The starting rail: only Worker is in colour, and the three unfocused items sit at
			// scale 0.35.
			Assert.Equal(new[] { "Worker", "TinMan", "Jimmy", "Cutie" }, men.Select(f => f.objectName));
			Assert.All(men, m => Assert.Contains(m.transform.Find("Face").GetComponents<HingeJoint2D>(), j => j.connectedBody == hanger));
			Assert.Equal(new[] { false, true, true, true }, men.Select(Grey));
			Assert.Equal(new[] { 0.35f, 0.35f, 0.35f }, men.Skip(1).Select(m => m.transform.localScale.x));

			// Dragging right by 3 leaves the hanger at 0, its bound on that side. A slow drag of
			// -1.5 moves it by exactly -1.5 (to two decimals). A fast drag of -3 in six frames
			// flings it on to -4.5. With items 1.5 apart, -4.5 centres the fourth item, Cutie.
			Drag(1, RAIL_Y, 3, 30);
			Assert.Equal(0f, hanger.position.x);
			Drag(1, RAIL_Y, -1.5f, 30);
			Assert.Equal(-1.5f, hanger.position.x, 2);
			Drag(1, RAIL_Y, -3, 6);
			Host.Run(1.5f);
			Assert.Equal(-4.5f, hanger.position.x);
			Assert.Equal("Cutie", Rail().Single(f => Mathf.Abs(f.transform.position.x) < 0.75f).objectName);

			// Tapping the selector switches from the character rail to the hat rail.
			Host.Tap("/Canvas/Selector");
			Host.Run(0.5f);
			Rigidbody2D hats = Find<Rigidbody2D>("/TV/GravityHatSelector/Hanger");
			FocusController[] rail = Rail();
			Assert.Equal(new[] { "BasicHat", "Senna", "HelmetNasa", "Baboon" }, rail.Select(f => f.objectName));
			// Each hat hangs from the hat hanger through the hinge on its jelly sprite's central
			// point.
			Assert.All(rail, h => Assert.Same(hats, h.GetComponent<UnityJellySprite>().CentralPoint.GameObject.GetComponent<HingeJoint2D>().connectedBody));
			Assert.Equal(new[] { false, true, true, true }, rail.Select(Grey));
		}

		[Fact]
		public void CentredLockedItemIsPublishedAfterHalfASecondShowsItsPriceAndCannotBeBought()
		{
			Load("ExplorerSelection");
			Host.Run(1);
			// Before any drag, the projector shows the default pair.
			Assert.Equal(new[] { "BasicHat", "Worker" }, Projected());
			Drag(1, RAIL_Y, -1.5f, 30);
			// At 0.1 s after the drag, the info and price already show TinMan, but the saved
			// choice is still Worker and the selector cannot be pressed. After 0.6 s more (over
			// half a second in all), the item grows to 0.8, the choice becomes TinMan and the
			// projector follows.
			Host.Run(0.1f);
			Transform tinMan = Rail()[1].transform;
			Assert.Equal("TINMAN", Label("/Canvas/CharacterInfo/Name"));
			Assert.Equal("$2.99", Label("/Canvas/PriceInfo/Value"));
			Assert.True(Shown("/Canvas/BtnBuy") && Shown("/Canvas/BtnInfo") && !Shown("/Canvas/BtnPlay"));
			Assert.Equal("Worker", SettingsManager.Instance.currentCharacterName);
			Assert.False(Find<Button>("/Canvas/Selector").interactable);

			Host.Run(0.6f);
			Assert.Equal(0.8f, tinMan.localScale.x);
			Assert.Equal("TinMan", SettingsManager.Instance.currentCharacterName);
			Assert.True(Find<Button>("/Canvas/Selector").interactable);
			Assert.Equal(new[] { "BasicHat", "TinMan" }, Projected());
			// The first five vertex distances of the summary graph, rounded to two decimals so
			// float noise does not break the equality.
			Assert.Equal(new[] { 0.6f, 0.4f, 0.6f, 0.55f, 0.6f }, Find<UIPolygon>("/Canvas/Summary/Graph").VerticesDistances.Take(5).Select(d => (float)System.Math.Round(d, 2)));

			Host.Tap("/Canvas/BtnInfo");
			Assert.Equal("BUY IT AND GET 50 BONUS COINS!", Label(BOX + "Message"));
			Host.Tap(BOX + "BtnOk");
			// Buying in this test setup fails with a message, and neither the item nor any coins
			// are granted.
			Host.Tap("/Canvas/BtnBuy");
			Assert.Equal("Can't purchase this item now.", Label(BOX + "Message"));
			Assert.False(StoreManager.Instance.IsItemEnabled("tin_man"));
			Assert.Equal(0, Coins());
		}

		[Fact]
		public void SwitchingSidesPutsBackAnUnsavedPreview()
		{
			Load("ExplorerSelection");
			Host.Run(1);
			Drag(1, RAIL_Y, -1.5f, 30);
			Host.Run(1);
			Assert.Equal("TinMan", SettingsManager.Instance.currentCharacterName);

			Transform men = Find<Transform>("/TV/BodySelector/Hanger");
			Host.Tap("/Canvas/Selector");
			// Switching to hats puts the unsaved TinMan preview back to Worker and moves the
			// character hanger back to 0.
			Assert.Equal("Worker", SettingsManager.Instance.currentCharacterName);
			Assert.Equal(0f, men.position.x);
			Assert.True(Shown("/Canvas/GravityHatInfo") && !Shown("/Canvas/CharacterInfo") && !Shown("/TV/BodySelector"));
			Assert.Equal("GravityHats", Find<Image>("/Canvas/Selector").sprite.name);
			Host.Run(1);
			Assert.Equal(new[] { "BasicHat", "Worker" }, Projected());
			Drag(1, RAIL_Y, -1.5f, 30);
			Host.Run(1);
			Assert.Equal("Senna", SettingsManager.Instance.currentGravityHatName);
			Assert.Equal(new[] { "Senna", "Worker" }, Projected());

			// Switching back likewise resets the previewed Senna to BasicHat.
			Host.Tap("/Canvas/Selector");
			Host.Run(1);
			Assert.Equal("BasicHat", SettingsManager.Instance.currentGravityHatName);
			Assert.Equal(new[] { "BasicHat", "Worker" }, Projected());
			Assert.True(Shown("/Canvas/CharacterInfo") && Shown("/Canvas/BtnPlay") && !Shown("/TV/GravityHatSelector"));
			Assert.Equal("Explorers", Find<Image>("/Canvas/Selector").sprite.name);
		}

		[Fact]
		public void BoughtItemUnlocksWithItsBonusCoinsAndIsPlayed()
		{
			Load("ExplorerSelection");
			Host.Run(1);
			Drag(1, RAIL_Y, -3, 6);
			Host.Run(1.5f);
			Assert.Equal("$1.99", Label("/Canvas/PriceInfo/Value"));
			// The store's test hook completes the purchase. Half a second later the item is
			// enabled, the 50 bonus coins are added and a highlight panel clone shows the new
			// character.
			SoomlaStore.CompletePurchaseForTest("cutie");
			Host.Run(0.5f);
			Assert.True(StoreManager.Instance.IsItemEnabled("cutie"));
			Assert.Equal(50, Coins());
			Assert.Equal("CUTIE", Label("/Canvas/HighlightPanel(Clone)/CharacterInfo/Name"));
			Assert.Equal("50", Label("/Canvas/HighlightPanel(Clone)/Coins"));
			Assert.True(Shown("/Canvas/BtnPlay") && !Shown("/Canvas/BtnBuy"));
			// The count is taken before sharing, so Skip(shared).Single() checks that exactly one
			// new share was made.
			int shared = MobileNative.SharedScreenshots.Count;
			Host.Tap("/Canvas/BtnShare");
			Assert.StartsWith("Here's my new character in ", MobileNative.SharedScreenshots.Skip(shared).Single());

			Host.Tap("/Canvas/BtnPlay");
			Assert.True(Host.RunUntil(() => Host.Scene == "Game", 3));
			Assert.Equal("Cutie", SettingsManager.Instance.GetCachedData().currentCharacter);
			Assert.Equal("cutie", PlayerController.Instance.GetCharacterProperties().storeItemId);
		}

		[Fact]
		public void LockedChoiceLeftSelectedIsNeverPlayed()
		{
			Load("ExplorerSelection");
			Host.Run(1);
			Drag(1, RAIL_Y, -1.5f, 30);
			Host.Run(1);
			// TinMan (still locked) stays selected, and the hat is set to Senna (also locked) and
			// saved. After the restart, the stored name is still TinMan, yet the player's
			// character and hat properties both come back with bonus set.
			SettingsManager.Instance.currentGravityHatName = "Senna";
			SettingsManager.Instance.Save();

			Restart("Game");
			Host.Run(0.2f);
			Assert.Equal("TinMan", SettingsManager.Instance.currentCharacterName);
			Assert.True(PlayerController.Instance.GetCharacterProperties().bonus);
			Assert.True(PlayerController.Instance.GetGravityHatProperties().bonus);
		}

		// ---------------- prize machine ----------------

		/// <summary>The machine filled with <paramref name="seed"/>, for a player who bought
		/// <paramref name="bought"/> and holds <paramref name="coins"/> coins.</summary>
		private void Machine(int seed, int coins, params string[] bought)
		{
			// The scene is loaded once so the store exists, and the purchases and coins are saved.
			// Random is then seeded and the scene reloaded, so the machine fills from the saved
			// store in the same way every run with that seed.
			Load("Prize");
			foreach (string item in bought) SoomlaStore.CompletePurchaseForTest(item);
			StoreManager.Instance.AddCoins(coins);
			StoreManager.Instance.Save();
			Random.InitState(seed);
			Engine.LoadScene("Prize");
			Host.Run(0.5f);
		}

		private static IEnumerable<PrizeProperties> Prizes() { return Object.FindObjectsOfType<PrizeProperties>(); }

		[Theory]
		[InlineData(new string[0], new[] { "Worker", "BasicHat", "TinMan", "Senna" }, new[] { "TinMan", "Senna" })]
		[InlineData(new[] { "tin_man" }, new[] { "Worker", "TinMan", "BasicHat", "Jimmy", "Senna" }, new[] { "Jimmy", "Senna" })]
		public void MachineHoldsOwnedItemsAndTheNextBetterOnes(string[] bought, string[] allowed, string[] better)
		{
			Machine(7, 0, bought);
			// Exactly 12 prizes, every one from the allowed list, and every "better" item appears
			// at least once; Subset checks the better set against the names in the machine.
			Assert.Equal(12, Prizes().Count());
			Assert.All(Prizes(), p => Assert.Contains(p.goName, allowed));
			Assert.Subset(new HashSet<string>(Prizes().Select(p => p.goName)), new HashSet<string>(better));
			foreach (PrizeProperties prize in Prizes())
			{
				// Prizes are inert props. Hats have their controller disabled; characters have no
				// limb controllers and a disabled torso hinge, but their face stays active.
				Assert.Equal(GameConstants.TAG_PRIZE, prize.tag);
				if (prize.isGravityHat)
				{
					Assert.False(prize.GetComponent<GravityHatController>().enabled);
					continue;
				}
				Assert.Empty(prize.GetComponentsInChildren<LimbController>(true));
				Assert.False(prize.transform.Find("Torso").GetComponent<HingeJoint2D>().enabled);
				Assert.True(prize.transform.Find("Face").gameObject.activeSelf);
			}
		}

		[Theory]
		[InlineData(7, 250, new string[0], "Senna", true, true)]
		[InlineData(5, 150, new[] { "tin_man" }, "Jimmy", true, false)]
		[InlineData(8, 150, new[] { "tin_man" }, "TinMan", false, false)]
		public void ReeledPrizeIsGivenForItsCoinsUnlessAlreadyOwned(int seed, int coins, string[] bought, string prize, bool good, bool retry)
		{
			Machine(seed, coins, bought);
			SpringJoint2D rope = Find<SpringJoint2D>("/Prize-O-Matic/Harpoon");
			Host.Tap("/Canvas/BtnShoot");
			// The run waits until the harpoon rope holds a body, which is the prize being reeled
			// in.
			Assert.True(Host.RunUntil(() => rope.connectedBody != null, 1));
			PrizeProperties won = rope.connectedBody.GetComponentInParent<PrizeProperties>();
			Assert.Equal(prize, won.goName);
			// Tilting right while reeling leaves gravity at (0, -2). Outside a shot, the next test
			// shows tilt steering it at twice the acceleration.
			InputHook.Acceleration = Vector3.right;
			Host.Run(0.5f);
			Assert.Equal(Vector2.down * 2, Physics2D.gravity);
			Assert.True(Host.RunUntil(() => Find<Button>("/Canvas/BtnBackToGame").interactable, 3));

			Assert.Equal(prize, Prizes().Single().goName);
			Assert.NotNull(Object.FindObjectOfType<HighlightController>());
			// The prize costs COINS_TO_WIN_PRIZE whether or not it was owned; the count of owned
			// items rises by one only for a good (new) prize.
			Assert.Equal(coins - GameConstants.COINS_TO_WIN_PRIZE, Coins());
			Assert.Equal((coins - GameConstants.COINS_TO_WIN_PRIZE).ToString(), Label("/Canvas/Coins"));
			Assert.Equal(bought.Length + (good ? 1 : 0), StoreManager.Instance.enabledCharacters.Count + StoreManager.Instance.enabledGravityHats.Count);
			Assert.True(StoreManager.Instance.IsItemEnabled(won.storeId));
			SettingsManager settings = SettingsManager.Instance;
			SettingsSaveData saved = settings.GetCachedData();
			// In memory, the current choice becomes the prize only when it is new; otherwise it
			// stays Worker.
			Assert.Equal(good ? prize : "Worker", won.isGravityHat ? settings.currentGravityHatName : settings.currentCharacterName);
			// Only a good prize is saved as the choice (nothing was saved before on a new install).
			Assert.Equal(good ? prize : "", won.isGravityHat ? saved.currentGravityHat : saved.currentCharacter);
			Assert.Equal(retry, Find<Button>("/Canvas/BtnRetry").interactable);

			int shared = MobileNative.SharedScreenshots.Count;
			Host.Tap("/Canvas/BtnShare");
			// The share text names the kind of prize: "gravity hat" or "character".
			Assert.StartsWith(string.Format("Here's my new {0} in ", won.isGravityHat ? "gravity hat" : "character"), MobileNative.SharedScreenshots.Skip(shared).Single());
		}

		[Fact]
		public void TiltSteersTheMachineAndAMissEndsWithNoPrize()
		{
			Machine(7, 150);
			// Acceleration (0.6, -0.8) gives gravity (1.2, -1.6), twice the tilt; zero tilt gives
			// zero gravity.
			InputHook.Acceleration = new Vector3(0.6f, -0.8f);
			Host.Run(Host.FRAME);
			Assert.Equal(1.2f, Physics2D.gravity.x, 3);
			Assert.Equal(-1.6f, Physics2D.gravity.y, 3);
			InputHook.Acceleration = Vector3.right;
			Host.Run(2);
			InputHook.Acceleration = Vector3.zero;
			Host.Run(Host.FRAME);
			Assert.Equal(Vector2.zero, Physics2D.gravity);

			PrizeOMaticController machine = Object.FindObjectOfType<PrizeOMaticController>();
			Host.Tap("/Canvas/BtnShoot");
			Assert.True(Host.RunUntil(() => Find<Button>("/Canvas/BtnBackToGame").interactable, 2));
			// A miss leaves the rope empty, and coins and owned items are unchanged.
			Assert.Null(Find<SpringJoint2D>("/Prize-O-Matic/Harpoon").connectedBody);
			Assert.Null(Object.FindObjectOfType<HighlightController>());
			Assert.False(Shown("/Canvas/BtnShare"));
			Assert.Equal(150, Coins());
			Assert.Empty(StoreManager.Instance.enabledCharacters.Concat(StoreManager.Instance.enabledGravityHats));

			Host.Tap("/Canvas/BtnRetry");
			// Retry reloads the scene, so the run waits for a machine instance other than the
			// first one.
			Assert.True(Host.RunUntil(() => { PrizeOMaticController c = Object.FindObjectOfType<PrizeOMaticController>(); return c != null && c != machine; }, 2));
			Host.Run(0.1f);
			Assert.Equal(12, Prizes().Count());

			// A shot that hits the machine itself also ends with no prize.
			Make.Body(Make.Obj("Wall", null, new Vector3(0, 3)), 0.5f).isKinematic = true;
			Host.Tap("/Canvas/BtnShoot");
			Assert.True(Host.RunUntil(() => Find<Button>("/Canvas/BtnBackToGame").interactable, 2));
			Assert.Null(Find<SpringJoint2D>("/Prize-O-Matic/Harpoon").connectedBody);
		}

		// ---------------- trash gallery ----------------

		[Fact]
		public void GalleryShowsCollectedTrashAndUnknownShapes()
		{
			Load("HallOfTrash");
			Dictionary<string, GameObject> targets = TargetsResourceManager.Instance.targetsPrefabs;
			// Two targets are reported as collected, then the gallery is reloaded so it shows
			// them.
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.TRASH_DESTROYED_WITH_GUN, targets["Trash_2"].GetComponent<TargetProperties>());
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.BOMB_EXPLODED, targets["Bomb"].GetComponent<TargetProperties>());
			Engine.LoadScene("HallOfTrash");
			Host.Run(1);

			Rigidbody2D hanger = Find<Rigidbody2D>("/TargetSelector/Hanger");
			HallOfFameFocusController[] items = Object.FindObjectsOfType<HallOfFameFocusController>();
			Assert.Equal(targets.Count, items.Length);
			Assert.All(items, i => Assert.Same(hanger, i.GetComponent<HingeJoint2D>().connectedBody));
			Material shape = TargetsResourceManager.Instance.spriteShapeMaterial;
			// Only the two collected targets use a material other than the unknown-shape material.
			Assert.Equal(new[] { "Bomb", "Trash_2" }, items.Where(i => i.GetComponent<SpriteRenderer>().sharedMaterial != shape).Select(i => i.objectName).OrderBy(n => n));
			int shared = MobileNative.SharedScreenshots.Count;

			// The first centred item, the tin can, with its points shown in yellow.
			Assert.Equal(new[] { "TIN CAN", "A tin can lost in space.", "", "2 pts" }, Panel());
			Assert.Equal(GameConstants.COLOR_YELLOW_WASTE_IN_SPACE, Find<Text>("/Canvas/Panel/Points").color);
			Host.Tap("/Canvas/BtnShare");
			Assert.Equal(shared + 1, MobileNative.SharedScreenshots.Count);

			// A slow drag of -1.5 centres the next item, which is still unknown. Sharing it adds
			// nothing, so the count stays at shared + 1.
			Drag(1, 0, -1.5f, 30);
			Host.Run(1);
			Assert.Equal(new[] { "Unknown", "Unknown", "", "3 pts" }, Panel());
			Host.Tap("/Canvas/BtnShare");
			Assert.Equal(shared + 1, MobileNative.SharedScreenshots.Count);

			// Five drags of -4 push the rail to the far end, where the bomb is. Its points are
			// red, and its share brings the count to shared + 2.
			for (int i = 0; i < 5; i++) Drag(2, 0, -4, 30);
			Host.Run(1);
			Assert.Equal(new[] { "BOMB", "A bomb lost in space.", "HURTS", "-5 pts" }, Panel());
			Assert.Equal(GameConstants.COLOR_RED_WASTE_IN_SPACE, Find<Text>("/Canvas/Panel/Points").color);
			Host.Tap("/Canvas/BtnShare");
			Assert.Equal(shared + 2, MobileNative.SharedScreenshots.Count);
		}

		private static string[] Panel()
		{
			// The four panel labels, always in this order, so each assertion compares against
			// title, description, hurts and points.
			return new[] { "Title", "Description", "Hurts", "Points" }.Select(t => Label("/Canvas/Panel/" + t)).ToArray();
		}

		// ---------------- sticker album ----------------

		[Fact]
		public void AlbumShowsCollectedStickersAndWhereTheOthersUnlock()
		{
			Load("AcroStickerAlbum");
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ACROBATIC_COMPLETED, 1);
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ACROBATIC_COMPLETED, 3);
			// One rank up, then reload. Sticker 2 shows its number and name with no unlock text,
			// while sticker 4 says it unlocks at rank 4.
			ProgressManager.Instance.RankUp();
			Engine.LoadScene("AcroStickerAlbum");
			Host.Run(0.2f);

			foreach (int id in new[] { 1, 3 })
			{
				string sticker = "/Canvas/Album/Sticker" + id + "/";
				Assert.Equal("Sticker" + id, Find<Button>(sticker + "BtnCollected").image.sprite.name);
				Assert.Equal("", Label(sticker + "Number"));
			}
			Assert.False(Shown("/Canvas/Album/Sticker2/BtnCollected"));
			Assert.Equal(new[] { "2", "THE SCARECROW" }, new[] { Label("/Canvas/Album/Sticker2/Number"), Label("/Canvas/Album/Sticker2/Name") });
			Assert.False(Shown("/Canvas/Album/Sticker2/UnlockRank"));
			Assert.Equal("4", Label("/Canvas/Album/Sticker4/Number"));
			Assert.Equal("UNLOCKS AT RANK 4", Label("/Canvas/Album/Sticker4/UnlockRank"));
		}

		// ---------------- credits ----------------

		[Fact]
		public void CreditsRopesFollowTheBodiesTheDialogueRunsAndPressesTurnThePage()
		{
			Load("Credits");
			string[] texts = { "/Canvas/TextJalvizo", "/Canvas/TextTaltavel", "/Canvas/TextHamster" };
			// The dialogue is empty at 4.8 s. The first line appears by 5.2 s and the second
			// replaces it by 8.2 s.
			Host.Run(4.8f);
			Assert.All(texts, t => Assert.Equal("", Label(t)));
			Vector3 before = Find<Transform>("/Jalvizo/Body").position;
			Host.Run(0.4f);
			Assert.Equal(new[] { "How the hell did we get in this situation?", "", "" }, texts.Select(Label));
			Host.Run(3);
			Assert.Equal(new[] { "", "I don't know, probably a bug...", "" }, texts.Select(Label));

			// The body has moved, and each rope's two line ends lie within 0.05 of its joint
			// anchors in world space, so the lines track the moving bodies.
			Assert.NotEqual(before, Find<Transform>("/Jalvizo/Body").position);
			foreach (string name in new[] { "Hook", "Jalvizo", "Taltavel" })
			{
				DistanceJoint2D joint = GameObject.Find("/" + name).GetComponentInChildren<DistanceJoint2D>();
				LineRenderer line = Find<LineRenderer>("/" + name);
				Assert.InRange(Vector3.Distance(joint.transform.TransformPoint(joint.anchor), line.GetPosition(0)), 0, 0.05f);
				Assert.InRange(Vector3.Distance(joint.connectedBody.transform.TransformPoint(joint.connectedAnchor), line.GetPosition(1)), 0, 0.05f);
			}

			// The first press turns to the thanks page; the second leaves for Loading.
			Host.Press();
			Assert.True(Shown("/Canvas/Thanks") && !Shown("/Canvas/Devs"));
			Host.Press();
			Assert.True(Host.RunUntil(() => Host.Scene == "Loading", 1));
		}

		[Theory]
		[InlineData(false, new[] { "twitter://user?screen_name=examplestudio", "http://www.twitter.com/examplestudio" })]
		[InlineData(true, new[] { "twitter://user?screen_name=examplestudio" })]
		public void TwitterFallsBackToTheWebOnlyWhenTheAppDoesNotOpen(bool appOpens, string[] opened)
		{
			Load("Credits");
			Host.Tap("/Canvas/BtnTwitter");
			// Pausing and resuming around the wait stands for the app having opened. Without that
			// pause, the web address is also opened after 1.2 s.
			if (appOpens) Engine.SendApplicationPause(true);
			Host.Run(1.2f);
			if (appOpens) Engine.SendApplicationPause(false);
			Assert.Equal(opened, Application.OpenedUrls);
			Assert.True(Shown("/Canvas/Devs"));
		}
	}
}
