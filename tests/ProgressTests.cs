/*
 * Drives the Game scene through the test host and checks what the player sees and keeps: the HUD's
 * score and multiplier, poses, flips and boosted hazards, objectives and rank-ups, the high-score
 * name prompt, leaderboards, the stats watch, the gift and prize buttons, and what a restart reads
 * back. Helpers start runs (Play reaches a rank through saved rank-ups and a reload), end them
 * (Waste strikes the player with a comet), and read UI by hierarchy paths built from the
 * constants. All state goes through singletons that are re-read on each access, so they follow the
 * scene after every reload. The order of steps matters: objectives are completed before Waste to
 * get a rank-up, Waste comes before the Highscore or Objectives panels are read, and Name,
 * Continue or a press comes before the End screen.
 */
using System;
using System.Globalization;
using System.Linq;
using ChartboostSDK;
using Example;
using Soomla.Store;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Event = ProgressManager.GameEvent;
using Object = UnityEngine.Object;
using State = PlayerController.PlayerState;

namespace Tests
{
	/// <summary>The Game scene's score, progress and end of the run: the HUD and its combos, poses and
	/// flybys, the objectives and ranks, the high score, leaderboards, watch, gift, prize and menu
	/// buttons of the end screen, and what is saved for the next start.</summary>
	public class ProgressTests : SceneTest, IDisposable
	{
		/// <summary>
		/// Every path ends in a slash so a child name can be appended; ASK, BOARD and WATCH are
		/// built on RANK and END, so moving a parent panel means changing one constant.
		/// </summary>
		private const string HUD = "/Canvas/HUD/";
		private const string HIGH = "/Canvas/Highscore/Background/";
		private const string OBJECTIVES = "/Canvas/Objectives/";
		private const string RANK = "/Canvas/RankUpgrade/";
		private const string ASK = RANK + "AskReviewPanel/";
		private const string END = "/Canvas/End/";
		private const string BOARD = END + "Leaderboard/";
		private const string WATCH = END + "Stats/Watch/";

		/// <summary>
		/// xUnit builds a new instance for each test, so Clear runs before every test and again in
		/// Dispose; no online player or Facebook account carries over from one test to the next.
		/// </summary>
		public ProgressTests() { Clear(); }

		public new void Dispose()
		{
			Clear();
			base.Dispose();
		}

		private static void Clear()
		{
			// Tests that need the game server call BringOnlineForTest themselves, before loading
			// the scene.
			GameSparksCloudManager.TakeOfflineForTest();
			FacebookManager.SetUpAccountForTest(null, null, null);
		}

		private static int Coins() { return StoreManager.Instance.GetAvailableCoinsAcrossDevices(); }
		/// <summary>
		/// Read through Instance on each call, so after Engine.LoadScene or Restart these return
		/// the new scene's objects.
		/// </summary>
		private static ProgressManager Progress { get { return ProgressManager.Instance; } }
		private static GameData Data { get { return GameData.Instance; } }
		private static PlayerController Player { get { return PlayerController.Instance; } }
		/// <summary>
		/// The torso is looked up by its child name under the player's body; Pose and Place rely on
		/// the same child names.
		/// </summary>
		private static Transform Torso { get { return Player.GetBody().transform.Find("Torso"); } }

		/// <summary>A run at <paramref name="rank"/>, reached as rank-ups reach it (saved).</summary>
		private void Play(int rank = 0)
		{
			Load("Game");
			// Rank 0 is the state after Load, so no reload is needed.
			if (rank == 0) return;
			for (int i = 0; i < rank; i++) Progress.RankUp();
			// The rank-ups are saved, so the scene is reloaded for it to start at that rank; one
			// frame lets it start before the caller acts. For example, Play(1) gives a run whose
			// multiplier can reach x3.
			Engine.LoadScene("Game");
			Host.Run(Host.FRAME);
		}

		/// <summary>A comet strikes the player, as LimbController reports it; the HUD goes with the run.</summary>
		private static void Waste()
		{
			Player.StruckByComet();
			// The HUD must hide within three seconds of the strike, or the test fails here.
			Assert.True(Host.RunUntil(() => !Shown("/Canvas/HUD"), 3));
		}

		/// <summary>The rank-up screen once the objectives have been stamped complete.</summary>
		private static void RankUpScreen()
		{
			Assert.True(Host.RunUntil(() => Shown(RANK), 2));
			// One more frame runs after the screen appears, before the caller reads its labels.
			Host.Run(Host.FRAME);
		}

		private static void Name(string name)
		{
			// The field is set directly, not typed, so an empty string can be submitted to test
			// the fallback name.
			Find<InputField>(HIGH + "PlayerName").text = name;
			Host.Tap(HIGH + "BtnOk");
		}

		private static void Continue()
		{
			Host.Tap(OBJECTIVES + "BtnContinue");
			// No wait here: the End screen must show in the same step as the tap.
			Assert.True(Shown(END));
		}

		/// <summary>Every active objective reaches its target, as if its events had all come.</summary>
		private static void Complete()
		{
			// Only the values change, not the events; the rank-up tests show that objectives set
			// this way count as complete when the run ends.
			foreach (ObjectiveDef objective in Progress.GetActiveObjectivesMap().Values) objective.currentValue = objective.targetValue;
		}

		/// <summary>A pooled block or target put at <paramref name="position"/> (a comet is made: its
		/// pool belongs to the comet section's spawner).</summary>
		private static GameObject Place(string name, Vector3 position)
		{
			// Comets come from GameResourceManager's prefabs; every other name is taken from the
			// pool by its pool key.
			GameObject go = name == "Comet" ? Object.Instantiate(GameResourceManager.Instance.otherPrefabs[name]) : PoolManager.Instance.SpawnObject(name);
			go.transform.position = position;
			BlockPositionController block = go.GetComponent<BlockPositionController>();
			// Objects with a BlockPositionController also get their end position set to the same
			// point.
			if (block != null) block.endPosition = position;
			return go;
		}

		/// <summary>Holds a pose: the torso's turn and each limb's turn relative to it.</summary>
		private static void Pose(float body, float leftArm, float rightArm, float leftLeg, float rightLeg, float seconds = 0.1f)
		{
			Transform b = Player.GetBody().transform;
			// With seconds equal to Host.FRAME the loop runs once: t = 0 passes, then t = FRAME
			// fails the FRAME - 1e-4 bound. The small tolerance keeps float sums from adding an
			// extra frame.
			for (float t = 0; t < seconds - 1e-4f; t += Host.FRAME)
			{
				// Angles are set again every frame because physics would otherwise move the limbs;
				// each limb's world angle is the body angle plus its own.
				Turn(b.Find("Torso"), body);
				Turn(b.Find("ArmLeft"), body + leftArm);
				Turn(b.Find("ArmRight"), body + rightArm);
				Turn(b.Find("LegLeft"), body + leftLeg);
				Turn(b.Find("LegRight"), body + rightLeg);
				Host.Run(Host.FRAME);
			}
		}

		private static void Turn(Transform part, float angle)
		{
			part.rotation = Quaternion.Euler(0, 0, angle);
			// Clearing the angular velocity stops the rigidbody from turning the part away during
			// the frame that follows.
			part.GetComponent<Rigidbody2D>().angularVelocity = 0;
		}

		/// <summary>The text of the score balloon on screen.</summary>
		private static string Balloon()
		{
			// Single throws if there is no ScoreFollow or more than one, so this also checks that
			// exactly one balloon exists.
			return Object.FindObjectsOfType<ScoreFollow>().Single().GetComponentInChildren<Text>().text;
		}

		/// <summary>Where a balloon over <paramref name="point"/> sits on the canvas.</summary>
		private static Vector2 OnCanvas(Vector3 point)
		{
			Vector3 v = Camera.main.WorldToViewportPoint(point);
			Vector2 size = Find<RectTransform>("/Canvas").sizeDelta;
			// Viewport 0..1 is mapped onto a canvas centred on the origin: on an 800-wide canvas,
			// viewport x 0.75 gives 0.75 * 800 - 400 = 200.
			return new Vector2(v.x * size.x - size.x / 2, v.y * size.y - size.y / 2);
		}

		/// <summary>The rows of a leaderboard: position, name, score and a star on the player's.</summary>
		private static string[] Rows(string table)
		{
			Transform content = GameObject.Find(BOARD + table + "/ScrollView/Viewport/Content").transform;
			// Each row reads as "position name score", plus " *" when its highlight is on, for
			// example "1 BOB 70 *".
			return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Select(r => string.Format("{0} {1} {2}{3}",
				r.Find("Position").GetComponent<Text>().text, r.Find("Name").GetComponent<Text>().text, r.Find("Score").GetComponent<Text>().text,
				r.Find("Highlight").GetComponent<Image>().enabled ? " *" : "")).ToArray();
		}

		/// <summary>The name of each row's picture (null: none).</summary>
		private static string[] Images(string table)
		{
			Transform content = GameObject.Find(BOARD + table + "/ScrollView/Viewport/Content").transform;
			return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).Find("Image").GetComponent<Image>().sprite).Select(s => s == null ? null : s.name).ToArray();
		}

		// ---------------- score ----------------

		[Fact]
		public void HudShowsScoreCoinsDepthAndMultiplierAndTheDepthStopsOnceWasted()
		{
			Load("Game");
			string[] hud = { "Score", "Coins", "Depth", "Multiplier/Current", "Multiplier/Max" };
			// A new run shows zeros, a current multiplier of x1 and a maximum of x2.
			Assert.Equal(new[] { "0", "0", "0", "x1", "x2" }, hud.Select(h => Label(HUD + h)));
			// AddToScore returns the points added after the multiplier. At x1, 7 gives 7; after
			// three goodies the multiplier is x2, so the next 7 gives 14 and the total becomes 21.
			Assert.Equal(7, Data.AddToScore(7));
			Data.AddToCoins(3);
			for (int i = 0; i < 3; i++) ComboManager.Instance.ReportGoodie();
			Assert.Equal(14, Data.AddToScore(7));
			Host.Run(1);
			Assert.Equal(GameConstants.COLOR_MULTIPLIER[1], Find<Text>(HUD + "Multiplier/Max").color);

			// The depth is the deepest point reached, until the player is wasted.
			Player.StruckByComet();
			// Depth is read one frame after the strike; the player then falls more than one unit,
			// yet the HUD still shows that depth.
			Host.Run(Host.FRAME);
			int depth = Data.GetDepth();
			float y = Player.transform.position.y;
			Host.Run(1);
			Assert.True(Player.transform.position.y < y - 1);
			Assert.InRange(depth, 1, 20);
			Assert.Equal(new[] { "21", "3", depth.ToString(), "x2", "x2" }, hud.Select(h => Label(HUD + h)));
		}

		[Fact]
		public void CombosRaiseTheMultiplierUpToTheRanksMaximumAndAHitDropsIt()
		{
			Play(1);
			// At rank 1, eleven goodies take the multiplier to x3 and no higher, since x3 is also
			// the shown maximum.
			for (int i = 0; i < 11; i++) ComboManager.Instance.ReportGoodie();
			Assert.Equal(3, Data.GetMultiplier());
			Assert.Equal(new[] { "x3", "x3" }, new[] { Label(HUD + "Multiplier/Current"), Label(HUD + "Multiplier/Max") });

			// A rock placed on the left leg hits the player within the next two frames.
			Place("Rock", Player.GetBody().transform.Find("LegLeft").position);
			Host.Run(2 * Host.FRAME);
			Assert.Equal("x1", Label(HUD + "Multiplier/Current"));
			Assert.Equal(Color.gray, Find<Text>(HUD + "Multiplier/Max").color);
			// The hit also clears the goodies gathered towards the next step.
			ComboManager.Instance.ReportGoodie();
			// A single goodie after the hit leaves the multiplier at x1, so the hit also cleared
			// the count towards the next step.
			Assert.Equal(1, Data.GetMultiplier());

			// The impact balloon stays over the point of the hit and goes back to its pool once faded.
			BalloonController balloon = Find<BalloonController>(HUD + "ImpactBalloon");
			Assert.NotEmpty(balloon.GetComponentInChildren<Text>().text);
			Vector2 start = ((RectTransform)balloon.transform).anchoredPosition;
			Host.Run(0.5f);
			Vector2 now = ((RectTransform)balloon.transform).anchoredPosition;
			// Over 0.5 s the balloon moves more than 20 canvas units up while staying within 8
			// units of its seek point, and by 1.1 s it is back in its pool, so inactive.
			Assert.True(now.y - start.y > 20, "it rises on the screen as the camera falls");
			Assert.InRange((now - OnCanvas(balloon.pointToSeek)).magnitude, 0, 8);
			Host.Run(0.6f);
			Assert.False(balloon.gameObject.activeSelf);
		}

		[Fact]
		public void PosesScoreOncePerChangeUpToTheRankAndFlipsScoreOnTheNextGrab()
		{
			Play(1);
			// The star scores 100, and the ghost shows the pose with its left arm at 90 degrees.
			Pose(0, 90, -90, 45, -45); // THE STAR
			Assert.Equal(100, Data.GetScore());
			ScoreFollow balloon = Find<ScoreFollow>(HUD + "ScoreBalloon");
			Assert.Equal("THE STAR\n+100", balloon.GetComponentInChildren<Text>().text);
			Assert.InRange((((RectTransform)balloon.transform).anchoredPosition - OnCanvas(balloon.pointToSeek)).magnitude, 0, 8);
			GhostHighlight ghost = Object.FindObjectsOfType<GhostHighlight>().Single();
			Assert.Equal(90f, ghost.transform.Find("ArmLeft").eulerAngles.z, 1);

			// Holding the star longer, then going neutral and back to the star, adds nothing; the
			// runner is not scored at rank 1.
			Pose(0, 90, -90, 45, -45, 0.3f);
			Pose(0, 0, 0, 0, 0);
			Pose(0, 90, -90, 45, -45);
			Pose(0, 45, -45, -45, 45); // THE RUNNER, from rank 2
			Assert.Equal(100, Data.GetScore());
			// The scarecrow adds 150 (100 to 250); the star scores again for 100 (350) because a
			// different pose came between them.
			Pose(0, 90, -90, 0, 0); // THE SCARECROW
			Assert.Equal(250, Data.GetScore());
			Pose(0, 90, -90, 45, -45);
			Assert.Equal(350, Data.GetScore());
			Assert.Equal(new[] { 1, 2 }, Progress.collectedAcrobatics.OrderBy(i => i));
			Assert.Equal(2, Data.GetMultiplier());
			Host.Run(1.1f);
			Assert.Empty(Object.FindObjectsOfType<GhostHighlight>());
			Assert.False(balloon.gameObject.activeSelf);

			// Sixteen frames of 30 degrees turn the torso 480 degrees; no points are added until
			// the press and grab, which bank the flip for 200 (550) and advance objective 4.
			for (int i = 1; i <= 16; i++) Pose(i * 30, 0, 0, 0, 0, Host.FRAME);
			Assert.Equal(350, Data.GetScore());
			Host.Press();
			Assert.True(Host.RunUntil(() => Data.GetScore() > 350, 3));
			Host.Run(Host.FRAME);
			Assert.NotNull(Player.attachedBlock);
			Assert.Equal(550, Data.GetScore());
			Assert.Equal("1 FLIP COMPLETED\n+200", Balloon());
			Assert.Equal(1, Progress.GetActiveObjectivesMap()[4].currentValue);
		}

		[Fact]
		public void BoostingThroughACometABlackHoleAndAFreezerScores()
		{
			Load("Game");
			Host.Run(0.1f);
			// Ten seconds of stepping gives the airtime that the next grab banks as boost charge.
			Engine.Step(10);
			Host.Run(Host.FRAME);
			// Ten seconds afloat, banked by the next grab, charge the boost.
			Place("Rock", Torso.position + new Vector3(2.5f, -5));
			Host.Run(Host.FRAME);
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 1));
			Host.Tap(HUD + "PowerIndicator/BoostIndicator/BtnStartBoost");
			Assert.True(Player.IsInBoostMode());

			// In boost mode the comet adds 500, the black hole 100 (600) and the freezer 250
			// (850); the freezer is used up and the player stays alive.
			Place("Comet", Player.transform.position);
			Host.Run(0.1f);
			Assert.Equal(500, Data.GetScore());
			Assert.Equal("COMET SURFER!\n+500", Balloon());
			Place("BlackHole", Torso.position);
			Host.Run(0.1f);
			Assert.Equal(600, Data.GetScore());
			GameObject freezer = Place("Freezer", Torso.position);
			Host.Run(0.1f);
			Assert.Equal(850, Data.GetScore());
			Assert.False(freezer.activeSelf);
			Assert.Equal(State.ALIVE, Player.GetState());
			Assert.Equal(2, Data.GetMultiplier());
		}

		[Theory]
		[InlineData("Comet", State.WASTED)]
		[InlineData("BlackHole", State.WHIRLING_INTO_BLACK_HOLE)]
		[InlineData("Freezer", State.FROZEN)]
		public void WithoutTheBoostTheyHurtInsteadOfScoring(string name, State state)
		{
			// Without the boost each hazard puts the player into its own state within three frames
			// and adds no score.
			Load("Game");
			Host.Run(0.1f);
			Place(name, Torso.position);
			Host.Run(3 * Host.FRAME);
			Assert.Equal(state, Player.GetState());
			Assert.Equal(0, Data.GetScore());
		}

		// ---------------- objectives and ranks ----------------

		[Fact]
		public void EventsOfTheRunAdvanceTheObjectivesAndPopUpTheirProgress()
		{
			Load("Game");
			Host.Run(0.1f);
			// The trash is placed so that one press both harpoons the rock below and shoots the
			// trash.
			Place("Trash_2", Player.transform.position + new Vector3(3, -4));
			Host.Run(Host.FRAME);
			// One press harpoons the rock below and shoots the trash.
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 1));
			Assert.Equal(new[] { "1", "1" }, new[] { Label(HUD + "Objective2/Progress"), Label(HUD + "Objective3/Progress") });
			// Target 2 is collected, the score rises by 2, and objectives 2 and 3 each show 1.
			Assert.Equal(new[] { 2 }, Progress.collectedTargets);
			Assert.Equal(2, Data.GetScore());
			RectTransform popUp = Find<RectTransform>(HUD + "Objective3");
			// The pop-up slides down to -100 within a second and back up to 50 within the next 3.5
			// s.
			Assert.True(Host.RunUntil(() => popUp.anchoredPosition.y <= -100, 1));
			Assert.True(Host.RunUntil(() => popUp.anchoredPosition.y >= 50, 3.5f));

			// Twelve coins leave objective 1 at its target of 10: it is capped, shows the
			// completed sprite and hides its progress.
			for (int i = 0; i < 12; i++) Progress.ReportGameEvent(Event.COLLECTED_COIN);
			Assert.Equal(10, Progress.GetActiveObjectivesMap()[1].currentValue);
			Assert.Equal("ObjectiveCompleted", Find<Image>(HUD + "Objective1").sprite.name);
			Assert.False(Shown(HUD + "Objective1/Progress"));
		}

		[Fact]
		public void RunObjectivesStartAgainEachRunWhileTotalsAndCompletedOnesAreKept()
		{
			Load("Game");
			for (int i = 0; i < 10; i++) Progress.ReportGameEvent(Event.COLLECTED_COIN);
			for (int i = 0; i < 3; i++) Progress.ReportGameEvent(Event.TRASH_DESTROYED_WITH_GUN);
			for (int i = 0; i < 4; i++) Progress.ReportGameEvent(Event.ROCK_GRABBED);
			Waste();
			Assert.Equal(new[] { "10/10", "3/10", "4/10" }, new[] { 1, 2, 3 }.Select(i => Label(OBJECTIVES + "Objective" + i + "/Progress")));
			Assert.True(Shown(OBJECTIVES + "Objective1/Done") && !Shown(OBJECTIVES + "Objective2/Done"));

			Restart("Game");
			// After a restart the coin objective keeps its completed 10, the trash total keeps 3,
			// and the rock count starts from 0 again.
			Assert.Equal(new[] { 10, 3, 0 }, new[] { 1, 2, 3 }.Select(i => Progress.GetActiveObjectivesMap()[i].currentValue));
			Assert.Equal(new[] { "10", "3", "0" }, new[] { 1, 2, 3 }.Select(i => Label(HUD + "Objective" + i + "/Progress")));
		}

		[Fact]
		public void CompletedObjectivesRankThePlayerUpAtTheEndOfTheRunWithCoins()
		{
			Load("Game");
			Complete();
			Waste();
			Assert.Equal(new[] { "10/10", "10/10", "10/10" }, new[] { 1, 2, 3 }.Select(i => Label(OBJECTIVES + "Objective" + i + "/Progress")));
			RankUpScreen();
			// The rank-up screen pauses time, and its five coins are already credited while the
			// rank stays 0 until the press.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(new[] { "ROOKIE SWEEPER", "x3", "5" }, new[] { "RankText", "Multiplier/Current", "Coins" }.Select(t => Label(RANK + t)));
			Assert.Equal(5, Coins());
			Assert.Equal(0, Progress.rank);

			Host.Press();
			Assert.False(Shown(RANK) || Shown(ASK));
			Assert.True(Host.RunUntil(() => Shown(END), 2));
			// The press saves rank 1 and resumes time; the ending screen only appears at the last
			// ranks.
			Assert.Equal(1, Progress.rank);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Shown("/Canvas/EndingScreen"));
		}

		[Theory]
		[InlineData("BtnOk", true)]
		[InlineData("BtnNotNow", true)]
		[InlineData("BtnNever", false)]
		public void AReviewIsAskedEveryThreeRanksUntilTheAnswerIsNever(string answer, bool askedAgain)
		{
			Play(1);
			Complete();
			Waste();
			RankUpScreen();
			Host.Press();
			// The rank-up from 1 to 2 asks for a review over the rank panel, and any answer closes
			// both; only OK opens the store page.
			Assert.True(Shown(ASK) && Shown(RANK));
			Host.Tap(ASK + answer);
			Assert.False(Shown(RANK));
			Host.Run(0.1f);
			Assert.Equal(2, Progress.rank);
			Assert.Equal(answer == "BtnOk" ? new[] { "market://details?id=" + GameConstants.GOOGLE_PLAY_APP_NAME } : new string[0], Application.OpenedUrls);

			// Two more saved rank-ups reach 4, so the next run's rank-up to 5 asks again unless
			// the answer was Never.
			Progress.RankUp();
			Progress.RankUp();
			Restart("Game");
			Complete();
			Waste();
			RankUpScreen();
			Host.Press();
			Assert.Equal(askedAgain, Shown(ASK));
		}

		[Theory]
		[InlineData(GameConstants.MAX_RANK - 1, "LORD OF WASTE", 150)]
		[InlineData(GameConstants.MAX_RANK, "MASTER OF THE UNIVERSE", 160)]
		public void TheLastRankShowsTheEndingAfterItsObjectives(int rank, string title, int coins)
		{
			Play(rank);
			Complete();
			Waste();
			RankUpScreen();
			Assert.Equal(new[] { title, coins.ToString() }, new[] { Label(RANK + "RankText"), Label(RANK + "Coins") });
			Assert.Equal(coins, Coins());
			Host.Press();
			// At both of the last two ranks the press opens the ending screen over the End screen,
			// stays at MAX_RANK and keeps time paused until a second press.
			Assert.True(Host.RunUntil(() => Shown("/Canvas/EndingScreen"), 2));
			Assert.True(Shown(END));
			Assert.Equal(GameConstants.MAX_RANK, Progress.rank);
			Assert.Equal(0f, Time.timeScale);
			Host.Press();
			Assert.False(Shown("/Canvas/EndingScreen"));
			Assert.Equal(1f, Time.timeScale);
		}

		// ---------------- end of the run ----------------

		[Fact]
		public void AHighScoreAsksForANameAndTheFirstNameTypedBecomesTheOnlineName()
		{
			GameSparksCloudManager.Player device = new GameSparksCloudManager.Player { id = "p1", generatedName = "SWEEPER-1" };
			GameSparksCloudManager.BringOnlineForTest(device);
			Load("Game");
			Data.AddToScore(50);
			Waste();
			Assert.False(Shown(OBJECTIVES));
			Assert.Equal("50", Label(HIGH + "Score"));
			// For a generated name of "SWEEPER-1" the field is pre-filled with "SWEEPER".
			Assert.Equal("SWEEPER", Find<InputField>(HIGH + "PlayerName").text);
			Name("ACE");
			Assert.True(Shown(OBJECTIVES) && !Shown("/Canvas/Highscore"));
			// The first name typed becomes the online name and the server display name, and the
			// score of 50 is submitted.
			Assert.Equal(new object[] { "ACE", "ACE", 50L }, new object[] { SettingsManager.Instance.onlineName, device.displayName, device.score });

			Engine.LoadScene("Game");
			Host.Run(Host.FRAME);
			Data.AddToScore(70);
			Waste();
			Assert.Equal("ACE", Find<InputField>(HIGH + "PlayerName").text);
			Name("BOB");
			// A later name goes only into the local table; the online name stays ACE while the
			// server score rises to 70.
			Assert.Equal(new object[] { "ACE", "ACE", 70L }, new object[] { SettingsManager.Instance.onlineName, device.displayName, device.score });
			Continue();
			Assert.Equal(new[] { "1 BOB 70 *", "2 ACE 50" }, Rows("Local"));
		}

		[Theory]
		[InlineData(0, 0, "", null)]
		[InlineData(100, 10, "", null)]
		[InlineData(30, 0, "", "SWEEPER")]
		[InlineData(30, 0, "ZED", "ZED")]
		public void AnEmptyNameFallsBackAndOnlyScoresThatEnterTheTableAskForOne(long score, int entries, string online, string saved)
		{
			Load("Game");
			// Cases: a score of 0 never enters; 100 does not enter a table of ten 100s; 30 enters
			// an empty table, and an empty name then saves "SWEEPER", or the online name when
			// there is one, which stays unchanged.
			for (int i = 0; i < entries; i++) LeaderboardManager.Instance.AddLocalScore("OLD", 100);
			SettingsManager.Instance.onlineName = online;
			Data.AddToScore(score);
			Waste();
			Assert.Equal(saved != null, Shown("/Canvas/Highscore"));
			if (saved != null)
			{
				Name("");
				Assert.Equal(saved, LeaderboardManager.Instance.GetLocalLeaderboard()[0].name);
				Assert.Equal(online, SettingsManager.Instance.onlineName);
			}
			Assert.True(Shown(OBJECTIVES));
		}

		[Fact]
		public void OfflineTheEndScreenShowsTheLocalTableAndWhatIsNotYetAvailable()
		{
			Load("Game");
			Data.AddToCoins(30);
			Data.AddToScore(40);
			Waste();
			Name("ACE");
			// The press passes the objectives panel to reach the End screen.
			Host.Press();
			Assert.True(Shown(END));
			Assert.Equal(new[] { "1 ACE 40 *" }, Rows("Local"));
			Assert.Equal(30, Coins());
			foreach (string table in new[] { "Social", "Global" })
			{
				Host.Tap(BOARD + "Front/Btn" + table);
				Assert.False(Shown(BOARD + "Local"));
				// Offline, the Social and Global tables show the no-connection icon, no loading
				// icon and no rows, and their button becomes the highlighted one.
				Assert.True(Shown(BOARD + table + "/NoConnectionIcon") && !Shown(BOARD + table + "/LoadingIcon"));
				Assert.Empty(Rows(table));
				Assert.Equal(new[] { Color.gray, Color.yellow }, new[] { "Local", table }.Select(t => Find<Text>(BOARD + "Front/Btn" + t + "/Text").color));
			}

			Assert.Equal("3h:59m", Label(END + "BtnGift/DisabledLabel/Text"));
			// The prize label counts the coins still missing: 30 coins gives "70 COINS", and 85 in
			// the gift test gives "15 COINS".
			Assert.Equal("70 COINS", Label(END + "BtnPrize/DisabledLabel/Text"));
			Assert.True(Shown(END + "BtnAds/DisabledLabel") && !Shown(END + "BtnAds/EnabledLabel"));
			int videos = Chartboost.RewardedVideosShown.Count;
			foreach (string button in new[] { "BtnGift", "BtnPrize", "BtnAds" })
			{
				Assert.False(Find<Button>(END + button).interactable);
				// Tapping the disabled buttons must show no video, add no coins, change no scene
				// and open no gift.
				Host.Tap(END + button);
			}
			Host.Run(1);
			Assert.Equal(videos, Chartboost.RewardedVideosShown.Count);
			Assert.Equal(30, Coins());
			Assert.Equal("Game", Host.Scene);
			Assert.False(Shown("/Canvas/Gift"));
		}

		[Fact]
		public void OnlineTheFriendsAndWorldTablesComeFromTheGameServer()
		{
			GameSparksCloudManager.Player device = new GameSparksCloudManager.Player { id = "p1", generatedName = "SWEEPER-1", facebookId = "fb-1" };
			GameSparksCloudManager.BringOnlineForTest(device,
				new GameSparksCloudManager.Player { id = "p2", displayName = "Ann Lee", score = 90, photoId = 3, facebookId = "fb-2" });
			FacebookManager.SetUpAccountForTest("fb-1", "Robin", "token-1");
			FacebookManager.Instance.Connect((result, token) => { });
			Load("Game");
			// Set after loading so the End screen finds a carrier connection.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			Data.AddToScore(60);
			Waste();
			Name("ACE");
			Continue();

			Host.Tap(BOARD + "Front/BtnGlobal");
			Assert.False(Shown(BOARD + "Global/NoConnectionIcon") || Shown(BOARD + "Global/LoadingIcon"));
			// The server's "Ann Lee" shows as "Ann"; pictures follow photoId, so the player
			// without one shows Photo0.
			Assert.Equal(new[] { "1 Ann 90", "2 ACE 60 *" }, Rows("Global"));
			Assert.Equal(new[] { "Photo3", "Photo0" }, Images("Global"));
			Host.Tap(BOARD + "Front/BtnSocial");
			Assert.False(Shown(BOARD + "Social/NoConnectionIcon") || Shown(BOARD + "Social/LoadingIcon"));
			Assert.Equal(new[] { null, "Profile fb-1" }, Images("Social"));
		}

		[Fact]
		public void TheWatchShowsTheBestTheLastRunAndTheTotalOfEachStat()
		{
			int depth = 0;
			// Two runs, with 3 and 2 rocks; each run has jumps of rocks * 4.4 and 2.
			foreach (int rocks in new[] { 3, 2 })
			{
				if (depth == 0) Load("Game");
				else
				{
					Engine.LoadScene("Game");
					Host.Run(Host.FRAME);
				}
				for (int i = 0; i < rocks; i++) Progress.ReportGameEvent(Event.ROCK_GRABBED);
				Progress.ReportGameEvent(Event.JUMP_COMPLETED, rocks * 4.4f);
				Progress.ReportGameEvent(Event.JUMP_COMPLETED, 2f);
				Host.Run(1);
				Waste();
				// Both runs fall to the same depth, so Distance shows best = run = depth and total
				// = 2 * depth.
				depth = Data.GetDepth();
				Continue();
			}
			Assert.InRange(depth, 1, 20);
			Host.Tap(END + "BtnStats");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(new[] { "3", "2", "5" }, Stat("RocksHarpooned"));
			// The jump stat keeps the longest jump of a run and sums all jumps: best 13.2 shows
			// "13m", the last run's 8.8 shows "9m", and 13.2 + 2 + 8.8 + 2 = 26 shows "26m".
			Assert.Equal(new[] { "13m", "9m", "26m" }, Stat("JumpDistance"));
			Assert.Equal(new[] { depth + "m", depth + "m", 2 * depth + "m" }, Stat("Distance"));
			Host.Tap(END + "Stats/BtnClose");
			Host.Run(0.6f);
			Assert.False(Shown(END + "Stats"));
			Assert.Equal(1f, Time.timeScale);
		}

		/// <summary>Opens a stat's panel on the watch and goes back: best, run and total.</summary>
		private static string[] Stat(string panel)
		{
			// Each panel is opened from the watch menu and closed with its back button, so the
			// next call starts from the menu again.
			Host.Tap(WATCH + "PanelMenu/Btn" + panel);
			string[] values = new[] { "Best", "Run", "Global" }.Select(v => Label(WATCH + "Panel" + panel + "/" + v)).ToArray();
			Host.Tap(WATCH + "Panel" + panel + "/BtnBack");
			return values;
		}

		[Theory]
		[InlineData(5, true)]
		[InlineData(-1, false)]
		public void TheGiftIsRedeemedOnceDueAndItsTimerHiddenWhenTheClockWentBack(double hoursAgo, bool due)
		{
			Load("Game");
			StoreManager.Instance.AddCoins(85);
			StoreManager.Instance.Save();
			// The saved time of the last gift (or of the first start).
			PlayerPrefs.SetString("store.lastGiftTime", DateTime.UtcNow.AddHours(-hoursAgo).Ticks.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
			Restart("Game");
			Waste();
			Continue();
			Button gift = Find<Button>(END + "BtnGift"), prize = Find<Button>(END + "BtnPrize");
			Assert.Equal(due, gift.interactable);
			Assert.Equal(due, Shown(END + "BtnGift/EnabledLabel"));
			// In both cases no timer shows: when due the button is enabled, and when the clock
			// went back the timer is hidden.
			Assert.False(Shown(END + "BtnGift/DisabledLabel/Text") || Shown(END + "BtnGift/DisabledLabel/Label"));
			Assert.Equal("15 COINS", Label(END + "BtnPrize/DisabledLabel/Text"));
			Host.Tap(END + "BtnGift");
			Assert.Equal(due ? 85 + GameConstants.GIFT_COINS : 85, Coins());
			Assert.Equal(due, Shown("/Canvas/Gift"));
			Assert.True(Shown(END));
			if (!due) return;

			Assert.Equal(GameConstants.GIFT_COINS.ToString(), Label("/Canvas/Gift/Coins"));
			Host.Press();
			Assert.False(Shown("/Canvas/Gift"));
			Host.Run(1.1f);
			Assert.False(gift.interactable);
			// After the gift the timer restarts at 3h:59m, and the gift's coins make the prize
			// button enabled.
			Assert.Equal("3h:59m", Label(END + "BtnGift/DisabledLabel/Text"));
			Assert.True(prize.interactable && Shown(END + "BtnPrize/EnabledLabel"));
		}

		[Fact]
		public void MenuButtonsGoWhereTheySay()
		{
			Load("Game");
			Waste();
			Continue();
			Host.Tap(END + "Menu/BtnMenuSync");
			// The sync button must reach the LoadingSync scene within two seconds.
			Assert.True(Host.RunUntil(() => Host.Scene == "LoadingSync", 2));
		}

		// ---------------- what lasts ----------------

		[Fact]
		public void WhatThePlayerEarnedIsReadBackAfterARestart()
		{
			Load("Game");
			// Each earned item comes through its own path: a purchase, a target, an acrobatic, a
			// rock, coins, a score, a rank-up and a name.
			SoomlaStore.CompletePurchaseForTest("senna");
			Progress.ReportGameEvent(Event.TRASH_DESTROYED_WITH_GUN, TargetsResourceManager.Instance.targetsPrefabs["Trash_2"].GetComponent<TargetProperties>());
			Progress.ReportGameEvent(Event.ACROBATIC_COMPLETED, 1);
			Progress.ReportGameEvent(Event.ROCK_GRABBED);
			Data.AddToCoins(12);
			Data.AddToScore(40);
			Complete();
			Waste();
			Name("ACE");
			RankUpScreen();
			Host.Press();
			Assert.True(Host.RunUntil(() => Shown(END), 2));

			Restart("Game");
			Assert.Equal(1, Progress.rank);
			Assert.Equal(new[] { 2 }, Progress.collectedTargets);
			Assert.Equal(new[] { 1 }, Progress.collectedAcrobatics);
			StatData rocks = StatsManager.Instance.GetStatsMap()[StatData.Metric.ROCKS_GRABBED];
			// After the restart the rock stat keeps best 1 and total 1 while the run value starts
			// at 0.
			Assert.Equal(new[] { 1L, 0L, 1L }, new[] { rocks.best, rocks.run, rocks.global });
			// The 12 coins of the run plus the rank-up's 5.
			Assert.Equal(17, Coins());
			Assert.True(StoreManager.Instance.IsItemEnabled("senna"));
			Assert.Equal("ACE", SettingsManager.Instance.onlineName);
			Assert.Equal("ACE 40", string.Join(" ", LeaderboardManager.Instance.GetLocalLeaderboard().Select(h => h.name + " " + h.score)));
			// The saved rank 1 shows through the HUD: a maximum of x3 and the objective text of
			// that rank.
			Assert.Equal("x3", Label(HUD + "Multiplier/Max"));
			Assert.Equal("DO 1 FLIPS IN A RUN", Label(HUD + "Objective1/Description"));
		}
	}
}
