/*
 * Drives whole runs of the Game scene through the test host and checks what the player would see.
 * Each test calls Begin to load the scene and reseed Random, places pooled objects beside the
 * player's hat with Place or Touch, advances time with Host.Run, Host.RunUntil or Engine.Step, and
 * then asserts on singletons, tagged objects, joints and HUD labels. Presses go through Host.Press
 * or Tap, and the HUD is read through the Label, Shown and Find helpers of SceneTest. Every
 * property below is looked up again on each access, so a value read after a restart or a despawn
 * reflects the current scene.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using State = PlayerController.PlayerState;
using Phase = GameController.GameState;

namespace Tests
{
	/// <summary>The run in the Game scene as the player plays it: the start and the spawners, the
	/// harpoon and the blocks it holds, the gun and the targets, the boost and the power-ups, hits on
	/// the limbs, the coins, and the camera with the background that follows the fall.</summary>
	public class RunTests : SceneTest
	{
		/// <summary>
		/// Scene paths of HUD objects are built by appending a child's name to these prefixes, so
		/// POWER gives paths such as "/Canvas/HUD/PowerIndicator/BoostIndicator/Charge".
		/// </summary>
		private const string HUD = "/Canvas/HUD/";
		private const string POWER = HUD + "PowerIndicator/BoostIndicator/";

		private static PlayerController Player { get { return PlayerController.Instance; } }
		/// <summary>
		/// Calls FindObjectOfType on every access instead of caching the tracker, so each read
		/// reflects the scene as it is at that moment.
		/// </summary>
		private static ObjectTracker Tracker { get { return Object.FindObjectOfType<ObjectTracker>(); } }
		/// <summary>
		/// The hat is the player's root transform position, and every offset given to Place is
		/// measured from it.
		/// </summary>
		private static Vector3 Hat { get { return Player.transform.position; } }
		private static Phase Now { get { return GameController.Instance.GetCurrentState(); } }
		/// <summary>
		/// Transform.Find returns null for a missing child, so a limb name the body lacks throws a
		/// NullReferenceException here rather than making the test fail with a clear message.
		/// </summary>
		private static LimbController Limb(string name) { return Player.GetBody().transform.Find(name).GetComponent<LimbController>(); }
		private static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

		/// <summary>A run as the program starts it (at a rank reached by rank-ups), with randomness of
		/// the test's own from then on. A still run floats the player in place (no gravity) for
		/// situations a long fall through the rows would not leave alone.</summary>
		private void Begin(bool still = false, int rank = 0)
		{
			// Rank-ups only take effect once the scene is loaded again, so the scene is restarted
			// after raising the rank.
			Load("Game");
			if (rank > 0)
			{
				for (int i = 0; i < rank; i++) ProgressManager.Instance.RankUp();
				Restart("Game");
			}
			// Reseeding after the load leaves the spawns made during loading to the program's own
			// randomness, while every draw after this point repeats from run to run.
			Random.InitState(7);
			// This sets the global 2D gravity, so it applies to every body in the scene, not only
			// to the player.
			if (still) Physics2D.gravity = Vector2.zero;
		}

		/// <summary>A pooled object put at rest at <paramref name="position"/> as the spawners put theirs.</summary>
		private static GameObject Place(string name, Vector3 position)
		{
			GameObject go = PoolManager.Instance.SpawnObject(name);
			go.transform.position = position;
			// Clears any velocity the pooled object kept from its last use, so the object starts
			// at rest.
			go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			// IBlock is an interface, so it is looked up through the typeof overload and cast;
			// objects that are not blocks give null and are skipped.
			IBlock block = go.GetComponent(typeof(IBlock)) as IBlock;
			if (block != null) block.Reset();
			CoinFollowPlayer coin = go.GetComponent<CoinFollowPlayer>();
			if (coin != null) coin.Reset();
			return go;
		}

		/// <summary>The same, beside the player's hat.</summary>
		private static GameObject Place(string name, float dx, float dy) { return Place(name, Hat + new Vector3(dx, dy)); }

		/// <summary>
		/// Passes Host.FRAME as the press argument; the tests call this where a short press is
		/// needed between steps.
		/// </summary>
		private static void Tap() { Host.Press(Host.FRAME); }

		/// <summary>Runs until each object has gone back to its pool (which may hand it out again).</summary>
		private static bool RunUntilGone(float timeout, params GameObject[] objects)
		{
			// The set keeps every object once it has been seen inactive. A pooled object that is
			// handed out again later still counts as gone, so reuse cannot make the wait time out.
			HashSet<GameObject> gone = new HashSet<GameObject>();
			return Host.RunUntil(() => { gone.UnionWith(objects.Where(o => !o.activeSelf)); return gone.Count == objects.Length; }, timeout);
		}

		// ---------------- the start of a run and the spawners ----------------

		[Fact]
		public void TheRunStartsInFreeFallOverTheFirstRockAndTargetsComeOnceTheFirstGrabHolds()
		{
			// Plain start: gravity is on and the rank is 0.
			Begin();
			Assert.Equal(Phase.FREE_FALL, Now);
			GameObject[] blocks = Tagged(GameConstants.TAG_BLOCK);
			// The block nearest the hat is found by squared distance, which avoids a square root
			// and gives the same order.
			GameObject first = blocks.OrderBy(b => (b.transform.position - Hat).sqrMagnitude).First();
			// The first rock sits exactly 2 units left of the hat and 7 units below it.
			Assert.Equal(new Vector3(-2, -7), first.transform.position - Hat);
			Assert.Contains(first.name, SpawnManager.Instance.spongeRockBlockNames);
			// The default spawner's first row: five blocks, a column apart, a row under the first rock.
			float[] row = blocks.Where(b => b != first).Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
			Assert.Equal(5, row.Length);
			// Each remaining block's y must lie within -19 ± 3.6, that is between -22.6 and -15.4;
			// the 3.6 is the allowed spread around the row.
			Assert.All(blocks.Where(b => b != first), b => Assert.InRange(b.transform.position.y, -19 - 3.6f, -19 + 3.6f));
			// Zipping the sorted xs with themselves shifted by one gives neighbouring gaps, and
			// each gap must be 12 ± 7.2, that is between 4.8 and 19.2.
			Assert.All(row.Skip(1).Zip(row, (a, b) => a - b), gap => Assert.InRange(gap, 12 - 7.2f, 12 + 7.2f));

			Host.Run(1);
			// One second of free fall with no grab yet brings no targets.
			Assert.Empty(Tagged(GameConstants.TAG_TARGET));
			Host.Press();
			// The grab must land within 0.3 seconds of the press.
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 0.3f));
			Assert.Same(first, Player.attachedBlock.gameObject);
			Assert.Equal(Phase.ENABLING_VISION, Now);
			// The vision phase must give way to play within 1.1 seconds.
			Assert.True(Host.RunUntil(() => Now == Phase.PLAYING, 1.1f));
			Assert.True(Host.RunUntil(() => Tagged(GameConstants.TAG_TARGET).Length > 0, 1.5f));
			// At rank 0 only the first trash comes, out of sight below the player.
			GameObject target = Tagged(GameConstants.TAG_TARGET).Single();
			Assert.Equal("Trash_1", target.name);
			// The first target appears between 20 and 38 units from the hat.
			Assert.InRange((target.transform.position - Hat).magnitude, 20, 38);
			Assert.True(target.transform.position.y < Hat.y);
		}

		[Fact]
		public void SpawnersDrawOnlyWhatTheRankHasUnlockedAndMoreRocksAtHigherRanks()
		{
			Begin();
			// Three thousand draws are enough for every unlocked kind to show up as a key; a kind
			// that is never drawn is simply absent from the dictionary.
			Dictionary<string, int> blocks = Draws(SpawnManager.Instance.GetBlockGenerator().GetNextBlockName);
			Assert.Equal(new[] { "Rock", "RockEater", "RockExploder", "RockRoper", "RockSmall", "RockSpinner", "RockSpringy", "Sponge" }, blocks.Keys.OrderBy(n => n));
			TargetGenerator targets = Object.FindObjectOfType<TargetGenerator>();
			Assert.Equal(new[] { "Trash_1" }, Draws(() => targets.GetNextTargetName(false)).Keys);
			// A hundred calls all return null, so no trash storm is available at rank 0.
			Assert.All(Enumerable.Range(0, 100), i => Assert.Null(targets.GetNextTrashStorm()));

			// Begin reloads the scene, so the generators used below are fresh ones at rank 6.
			Begin(rank: 6);
			Dictionary<string, int> later = Draws(SpawnManager.Instance.GetBlockGenerator().GetNextBlockName);
			Assert.Contains("Freezer", later.Keys);
			Assert.Contains("BlackHole", later.Keys);
			// Compares raw counts out of the same 3000 draws: the rank-6 rock count must exceed
			// the rank-0 count by more than 30%, so for example 400 rocks at rank 0 needs more
			// than 520 at rank 6.
			Assert.True(later["Rock"] > blocks["Rock"] * 1.3f, "rocks grow more frequent with the rank");
			// The generator is looked up again because the earlier reference belongs to the scene
			// that was unloaded.
			targets = Object.FindObjectOfType<TargetGenerator>();
			Dictionary<string, int> drawn = Draws(() => targets.GetNextTargetName(false));
			Assert.Equal(new[] { "Bomb", "Trash_1", "Trash_2", "Trash_3", "Trash_4", "Trash_5", "Trash_6", "Trash_7" }, drawn.Keys.OrderBy(n => n));
		}

		private static Dictionary<string, int> Draws(System.Func<string> draw)
		{
			// Counts how many times each name comes up in 3000 calls of the draw function.
			return Enumerable.Range(0, 3000).Select(i => draw()).GroupBy(n => n).ToDictionary(g => g.Key, g => g.Count());
		}

		[Fact]
		public void WhatIsLeftFarAboveGoesBackToItsPoolButAHeldBlockStaysUntilLetGo()
		{
			Begin();
			GameObject first = Tagged(GameConstants.TAG_BLOCK).OrderBy(b => (b.transform.position - Hat).sqrMagnitude).First();
			GameObject[] row = Tagged(GameConstants.TAG_BLOCK).Where(b => b != first).ToArray();
			// Half a second of fall comes before the press, as in the start test.
			Host.Run(0.5f);
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 0.3f));
			Assert.Same(first, Player.attachedBlock.gameObject);
			// The rope holds: the row and the held block are left far above as by a long fall.
			foreach (GameObject block in row.Append(first)) block.GetComponent<BlockPositionController>().endPosition += Vector2.up * 60;
			// The unheld row must be despawned within a second.
			Assert.True(Host.RunUntil(() => row.All(b => !b.activeSelf), 1));
			Assert.True(first.activeSelf);
			// Bombs: the spawner hands out none at rank 0, so a freed copy stays in its pool.
			GameObject trash = Place("Bomb", 0, 40), coin = Place("Coin", 0, 40), low = Place("Bomb", 0, -10);
			Host.Press();
			// The release press alone frees the held block, which was already far above.
			Assert.False(first.activeSelf);
			Assert.False(trash.activeSelf || coin.activeSelf);
			Assert.True(low.activeSelf);
			// Back in its pool, a copy is handed out again.
			Assert.Same(trash, PoolManager.Instance.SpawnObject("Bomb"));
		}

		// ---------------- the harpoon and the blocks ----------------

		[Fact]
		public void APressHarpoonsTheHighlightedBlockWithASpringRopeAndTheNextPressLetsGo()
		{
			Begin();
			GameObject rock = Place("Rock", 2, -3);
			// One frame lets the tracker choose the block to harpoon; the next frame lets the
			// block swap in its highlighted sprite.
			Host.Run(Host.FRAME);
			Assert.Same(rock, Tracker.blockToHarpoon);
			BlockDefaultController block = rock.GetComponent<BlockDefaultController>();
			Host.Run(Host.FRAME);
			Assert.Same(block.highlightedSprite, rock.GetComponent<SpriteRenderer>().sprite);
			// The right arm carries the gun, so the rope joints are added to that limb.
			LimbController gun = Limb("ArmRight");
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 0.3f));
			Assert.Same(block, Player.attachedBlock);
			// No free harpoon object is left once the rope is attached.
			Assert.Null(GameObject.Find("/Harpoon"));
			SpringJoint2D spring = gun.GetComponent<SpringJoint2D>();
			DistanceJoint2D limit = gun.GetComponent<DistanceJoint2D>();
			Assert.Same(rock.GetComponent<Rigidbody2D>(), spring.connectedBody);
			// Frequency and damping are compared exactly as a pair.
			Assert.Equal(new[] { 2f, 0.25f }, new[] { spring.frequency, spring.dampingRatio });
			Assert.InRange(spring.distance, 2, 4);
			Assert.True(limit.maxDistanceOnly);
			// The distance joint has the same length as the spring but only caps the distance, so
			// the spring can pull closer while the rope cannot stretch past its length.
			Assert.Equal(spring.distance, limit.distance);
			LineRenderer line = rock.GetComponentInChildren<LineRenderer>();
			Assert.True(line.enabled);
			// The rope line starts at the gun anchor, turned into world space.
			Assert.Equal(gun.transform.TransformPoint(gun.gunAnchor), line.GetPosition(0));
			Assert.NotSame(block.highlightedSprite, rock.GetComponent<SpriteRenderer>().sprite);
			// The third objective counts grabs, and this one makes it "1".
			Assert.Equal("1", Label(HUD + "Objective3/Progress"));
			// The rope holds the player within its length of the rock.
			Host.Run(2);
			// 0.05 units of slack are allowed past the rope length after two seconds on the rope.
			Assert.InRange(Vector2.Distance(gun.transform.TransformPoint(gun.gunAnchor), rock.transform.TransformPoint(limit.connectedAnchor)), 0, limit.distance + 0.05f);

			Host.Press();
			Assert.Null(Player.attachedBlock);
			// Letting go removes both joints from the arm, not just their connection.
			Assert.Null(gun.GetComponent<SpringJoint2D>());
			Assert.Null(gun.GetComponent<DistanceJoint2D>());
			Assert.False(line.enabled);
			// The released rock is no longer offered as the next block to harpoon.
			Assert.NotSame(rock, Tracker.blockToHarpoon);
		}

		[Theory]
		[InlineData("RockEater")]
		[InlineData("RockSpringy")]
		[InlineData("RockSpinner")]
		[InlineData("RockExploder")]
		[InlineData("RockRoper")]
		public void EachRockKindHoldsThePlayerItsOwnWay(string kind)
		{
			// A still run keeps the placed block and the player from drifting apart while each
			// rock kind acts.
			Begin(still: true);
			GameObject block = Place(kind, 2, -2.5f);
			Host.Run(Host.FRAME);
			LimbController gun = Limb("ArmRight");
			// The gun-to-block distance is taken before the press; the roper case uses it to work
			// out how many rope pieces there should be.
			float gap = (gun.transform.position - block.transform.position).magnitude;
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 0.3f));
			Assert.Same(block, Player.attachedBlock.gameObject);
			SpringJoint2D spring = gun.GetComponent<SpringJoint2D>();
			DistanceJoint2D rope = gun.GetComponent<DistanceJoint2D>();
			switch (kind)
			{
				case "RockEater":
					float length = spring.distance;
					Host.Run(1);
					// An eater shortens the spring by about 2 units in one second, checked to one
					// decimal place.
					Assert.Equal(length - 2, spring.distance, 1);
					break;
				case "RockSpringy":
					// The springy rock swaps in a softer spring, 1 Hz with almost no damping, and
					// uses no distance joint at all.
					Assert.Equal(new[] { 1f, 0.01f }, new[] { spring.frequency, spring.dampingRatio });
					Assert.Null(rope);
					break;
				case "RockSpinner":
					Assert.Null(spring);
					Assert.Same(block.GetComponent<Rigidbody2D>(), rope.connectedBody);
					// The spinner uses a distance joint alone, held at a fixed length instead of a
					// cap.
					Assert.False(rope.maxDistanceOnly);
					break;
				case "RockExploder":
					// The exploder still holds after 1.8 seconds and must let go within the next
					// 0.3.
					Host.Run(1.8f);
					Assert.NotNull(Player.attachedBlock);
					Assert.True(Host.RunUntil(() => Player.attachedBlock == null, 0.3f));
					Host.Run(0.1f);
					// It lets go by itself and flings the player away from it.
					Vector2 away = (Hat - block.transform.position).normalized;
					// The fling is measured as the central body's velocity along the direction
					// away from the block, and that component must exceed 5.
					Assert.True(Vector2.Dot(Player.GetComponent<UnityJellySprite>().CentralPoint.Body2D.velocity, away) > 5);
					Assert.Null(gun.GetComponent<SpringJoint2D>());
					break;
				case "RockRoper":
					// A chain of hinged rope pieces, a piece's width apart, from the block to the gun.
					Assert.Null(spring ?? (Joint2D)rope);
					HingeJoint2D[] links = Object.FindObjectsOfType<HingeJoint2D>().Where(j => j.name.StartsWith("RopePiece")).ToArray();
					// Pieces are 0.5 units wide, so for example a gap of 3.2 needs ceil(6.4) = 7
					// pieces.
					int pieces = Mathf.CeilToInt(gap / 0.5f);
					// A piece may carry more than one hinge, so pieces are counted as distinct
					// game objects.
					Assert.Equal(pieces, links.Select(j => j.gameObject).Distinct().Count());
					// Exactly one hinge ties the chain to the block, and exactly one ties it to
					// the gun at the gun's anchor.
					Assert.Single(links, j => j.connectedBody == block.GetComponent<Rigidbody2D>());
					Assert.Equal(gun.gunAnchor, links.Single(j => j.connectedBody == gun.GetComponent<Rigidbody2D>()).connectedAnchor);
					break;
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AHarpoonIsCalledBackOnceItsBlockIsOutOfReachOrGone(bool outOfReach)
		{
			Begin(still: true);
			GameObject block = Place("Rock", 5, -5);
			Host.Run(Host.FRAME);
			// The mouse is held for one frame and then released, which leaves the harpoon in
			// flight, as the Find below shows.
			InputHook.SetMouse(true);
			Host.Run(Host.FRAME);
			InputHook.SetMouse(false);
			GameObject harpoon = GameObject.Find("/Harpoon");
			Assert.NotNull(harpoon);
			// Moving the block 60 units sideways puts it out of reach; despawning it makes it
			// gone.
			if (outOfReach) block.transform.position += new Vector3(60, 0);
			else PoolManager.Instance.DespawnObject(block);
			Host.Run(0.3f);
			// After 0.3 seconds a harpoon chasing a block that went out of reach is still out,
			// while one whose block is gone has already been called back.
			Assert.Equal(outOfReach, harpoon.activeSelf);
			Assert.True(Host.RunUntil(() => !harpoon.activeSelf, 1));
			float reach = (harpoon.transform.position - Limb("ArmRight").transform.position).magnitude;
			// A harpoon called back for reach has travelled between the maximum harpoon distance
			// and 2 units past it from the gun arm.
			if (outOfReach) Assert.InRange(reach, GameController.Instance.GetMaxHarpoonDistance(), GameController.Instance.GetMaxHarpoonDistance() + 2);
			Assert.Null(Player.attachedBlock);
			// The harpoon is free again: the next press fires it.
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 0.3f));
		}

		[Fact]
		public void AHarpoonedFreezerLocksThePlayerInIceThatTheFifthTapBreaks()
		{
			Begin();
			GameObject freezer = Place("Freezer", 2, -2.5f);
			Host.Run(Host.FRAME);
			Host.Press();
			// Harpooning the freezer freezes the player within 0.3 seconds, and the freezer itself
			// is despawned.
			Assert.True(Host.RunUntil(() => Player.GetState() == State.FROZEN, 0.3f));
			Assert.False(freezer.activeSelf);
			PlayerIceController ice = Object.FindObjectOfType<PlayerIceController>();
			// While frozen, the player is parented to the ice, so it moves with the ice.
			Assert.Same(ice.transform, Player.transform.parent);
			Assert.True(Shown(HUD + "TapText"));
			int bullets = Player.GetBullets();
			// Four taps leave the player frozen; only the fifth breaks the ice.
			for (int i = 0; i < 4; i++) Tap();
			Assert.Equal(State.FROZEN, Player.GetState());
			Assert.True(ice.GetComponent<SpriteRenderer>().color.g < 1, "each tap flashes the ice");
			Tap();
			Assert.Equal(State.ALIVE, Player.GetState());
			Assert.False(ice.gameObject.activeSelf);
			Assert.Null(Player.transform.parent);
			Assert.False(Shown(HUD + "TapText"));
			// After the ice breaks, every body on the player is dynamic again.
			Assert.All(Player.GetBody().GetComponentsInChildren<Rigidbody2D>(), b => Assert.False(b.isKinematic));
			// The taps on the ice spend no bullets.
			Assert.Equal(bullets, Player.GetBullets());
			Assert.Null(Player.attachedBlock);
		}

		[Fact]
		public void ABlackHolePullsThePlayerInAndSwallowsItWhichEndsTheRun()
		{
			Begin(still: true);
			GameObject hole = Place("BlackHole", 6, -2);
			// Half a second with no gravity is enough to show the hole's pull as a velocity
			// component above 1 toward the hole.
			Host.Run(0.5f);
			Vector2 velocity = Player.GetComponent<UnityJellySprite>().CentralPoint.Body2D.velocity;
			Assert.True(Vector2.Dot(velocity, (hole.transform.position - Hat).normalized) > 1);
			Assert.True(Host.RunUntil(() => Player.GetState() == State.WHIRLING_INTO_BLACK_HOLE, 4));
			Assert.True(Host.RunUntil(() => Now == Phase.WASTED, 1.5f));
			Assert.Equal(State.WASTED, Player.GetState());
			// Being swallowed shrinks the player to zero width.
			Assert.Equal(0f, Player.transform.localScale.x);
			// The player ends within half a unit of the hole's centre.
			Assert.InRange((Hat - hole.transform.position).magnitude, 0, 0.5f);
			Assert.True(Host.RunUntil(() => !Shown("/Canvas/HUD"), 2.5f));
		}

		// ---------------- the gun and the targets ----------------

		[Fact]
		public void APressShootsTheMarkedTargetWithAHomingBulletThatScoresTrashAndCostsForAnimalsAndToxics()
		{
			Begin(still: true);
			// The attack indicator is a child of the main camera and follows the marked target.
			Transform indicator = Camera.main.transform.Find("AttackIndicator");
			int bullets = Player.GetBullets();
			// Each tuple gives the target to place, the whole score label expected after it is
			// shot, and the ring sprite name; the score carries over from one target to the next.
			foreach (var (name, score, sign) in new[] { ("Trash_2", "2", "Trash"), ("TargetDog", "-8", "Victim"), ("Trash_Toxic_2", "-16", "Enemy") })
			{
				GameObject target = Place(name, 8, -6);
				Host.Run(Host.FRAME);
				Assert.Same(target, Tracker.targetToShoot);
				Assert.True(indicator.gameObject.activeSelf);
				Assert.Equal((Vector2)target.transform.position, (Vector2)indicator.position);
				// The ring sprite tells trash, animals and toxics apart.
				Assert.Equal(sign, indicator.Find("Ring").GetComponent<SpriteRenderer>().sprite.name);
				// It moves off after the shot; the bullet follows it.
				target.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 8);
				Host.Press();
				// The prefix decrement lowers the expected count before the comparison, so each
				// shot must cost exactly one bullet.
				Assert.Equal(--bullets, Player.GetBullets());
				Assert.True(Host.RunUntil(() => !target.activeSelf, 0.5f));
				Assert.Equal(score, Label(HUD + "Score"));
				Host.Run(Host.FRAME);
				Assert.False(indicator.gameObject.activeSelf);
				// No bullet is left in the scene once the target is gone.
				Assert.Null(GameObject.Find("/Bullet"));
			}
		}

		[Fact]
		public void AShotBombPushesWhatIsNearAwayAndShakesTheCamera()
		{
			Begin(still: true);
			// The first press of a still run only starts play; the test waits for the PLAYING
			// phase before placing the bomb.
			Host.Press();
			Assert.True(Host.RunUntil(() => Now == Phase.PLAYING, 1.5f));
			// The trash sits 3 units right of the bomb, so the blast should push it toward +x.
			GameObject bomb = Place("Bomb", 4, -2), trash = Place("Trash_1", 7, -2);
			Host.Run(Host.FRAME);
			Host.Press();
			// The shot goes to the bomb; nothing is harpooned.
			Assert.Null(Player.attachedBlock);
			Assert.True(Host.RunUntil(() => !bomb.activeSelf, 0.3f));
			CameraShake shake = Camera.main.GetComponent<CameraShake>();
			Assert.True(shake.shake > 0 && shake.shakeAmount > 0);
			Assert.Equal(Phase.EXPLODING_BOMB, Now);
			Assert.True(trash.GetComponent<Rigidbody2D>().velocity.x > 5);
			// Shooting a bomb scores nothing, even though the nearby trash is pushed.
			Assert.Equal("0", Label(HUD + "Score"));
			// The bomb phase ends within 0.6 seconds, and the shake has stopped by then.
			Assert.True(Host.RunUntil(() => Now == Phase.PLAYING, 0.6f));
			Assert.True(shake.shake <= 0);
		}

		[Fact]
		public void AShotZapperHitsEveryTargetNearIt()
		{
			Begin(still: true);
			GameObject zapper = Place("Zapper", 4, -2);
			// Measured from the zapper at (4, -2), the near targets are about 12.8 and 18.4 units
			// away and the far one about 26.7, so the zap reaches at least 18.4 but less than
			// 26.7.
			GameObject[] near = { Place("Trash_1", 12, -12), Place("Trash_2", -10, -14) };
			GameObject far = Place("Trash_3", 30, 4);
			Host.Run(Host.FRAME);
			Assert.Same(zapper, Tracker.targetToShoot);
			Host.Press();
			Assert.True(Host.RunUntil(() => !zapper.activeSelf, 0.3f));
			Assert.All(near, t => Assert.False(t.activeSelf));
			Assert.True(far.activeSelf);
			// The score is Trash_1 worth 1 plus Trash_2 worth 2, the values the other tests show.
			Assert.Equal("3", Label(HUD + "Score"));

			// A zapper caught in the sweep zaps its own reach too, and each target is taken once.
			GameObject first = Place("Zapper", 4, -2), second = Place("Zapper", 4, -17);
			near = new[] { Place("Trash_Toxic_1", 12, -10), Place("Trash_Toxic_2", -6, 6),
				Place("Trash_1", 4, -32), Place("Trash_2", -8, -28), Place("Trash_1", 14, -30), Place("Trash_2", -4, -34) };
			Host.Run(Host.FRAME);
			Host.Press();
			Assert.True(Host.RunUntil(() => !first.activeSelf && !second.activeSelf, 0.3f));
			Assert.All(near, t => Assert.False(t.activeSelf));
			Assert.True(far.activeSelf);
			// Four trash and two toxics, each taken once, as the multiplier climbs.
			Assert.Equal("-10", Label(HUD + "Score"));
		}

		[Theory]
		[InlineData("Rock", 2)]
		[InlineData("Sponge", 2)]
		[InlineData("Coin", 1)]
		public void BulletsBreakRocksAndSpongesOnTheSecondHitAndPopCoinsForNothing(string name, int hits)
		{
			Begin(still: true);
			// Both objects are on the same line as the hat with the thing nearer, so the shots hit
			// the thing before the trash.
			GameObject trash = Place("Trash_1", 10, -1.2f), thing = Place(name, 5, -1.2f);
			for (int i = 1; i <= hits; i++)
			{
				Host.Run(Host.FRAME);
				Tap();
				Host.Run(0.2f);
				// The thing stays active on every hit but the last.
				Assert.Equal(i < hits, thing.activeSelf);
				if (i < hits) Assert.True(thing.GetComponent<SpriteRenderer>().color.g < 1, "a hit flashes it red");
			}
			Assert.True(trash.activeSelf);
			// A coin popped by a bullet adds nothing to the coin count.
			Assert.Equal(new[] { "0", "0" }, new[] { Label(HUD + "Score"), Label(HUD + "Coins") });
			// With the thing gone, the next tap reaches the trash.
			Tap();
			Assert.True(Host.RunUntil(() => !trash.activeSelf, 0.3f));
		}

		[Fact]
		public void AmmoRunsOutWithANoAmmoSignAndTheHatRechargesIt()
		{
			Begin(still: true);
			Transform wing = GameObject.Find(POWER + "LeftWing/On").transform;
			// Counts the active children of the wing's On object, one per bullet shown.
			System.Func<int> shown = () => wing.Cast<Transform>().Count(b => b.gameObject.activeSelf);
			Assert.Equal(5, shown());
			for (int i = 0; i < 5; i++)
			{
				GameObject trash = Place("Trash_1", 5, -2);
				Host.Run(Host.FRAME);
				Tap();
				Assert.True(Host.RunUntil(() => !trash.activeSelf, 0.3f));
			}
			Assert.Equal(0, Player.GetBullets());
			Assert.Equal(0, shown());
			GameObject last = Place("Trash_1", 5, -2);
			Host.Run(Host.FRAME);
			Tap();
			// The shot is refused and the no-ammo label shows; it hides again within 0.3 seconds,
			// and the target stays.
			Assert.Equal("NO AMMO!", Label(HUD + "NoAmmo"));
			Host.Run(0.3f);
			Assert.False(Shown(HUD + "NoAmmo"));
			Assert.True(last.activeSelf);
			// The basic hat brings a bullet back every 2.5 seconds.
			Assert.True(Host.RunUntil(() => Player.GetBullets() == 1, 2.5f));
			Host.Run(Host.FRAME);
			Assert.Equal(1, shown());
			// After the first bullet comes back, 2.4 more seconds leave it at one and 0.2 more
			// bring the second, so refills come 2.5 seconds apart.
			Host.Run(2.4f);
			Assert.Equal(1, Player.GetBullets());
			Host.Run(0.2f);
			Assert.Equal(2, Player.GetBullets());
		}

		// ---------------- the boost and the power-ups ----------------

		[Fact]
		public void FloatingChargesTheBoostWhoseButtonDivesForTheHatsDurationSmashingWhatItMeets()
		{
			Begin(still: true);
			Transform charge = GameObject.Find(POWER + "Charge").transform;
			// Four seconds afloat, banked by the next grab: part of the charge.
			Engine.Step(4);
			Host.Press();
			Assert.True(Host.RunUntil(() => Player.attachedBlock != null, 0.3f));
			Host.Run(1);
			// The charge bar is scaled on x, and four seconds afloat fill it to between 0.2 and
			// 0.4.
			Assert.InRange(charge.localScale.x, 0.2f, 0.4f);
			Assert.False(Shown(POWER + "ReadyTag") || Find<Button>(POWER + "BtnStartBoost").interactable);
			Host.Press();
			// Six more seconds adrift, then a grab on a sponge placed for it, bank the rest of the
			// charge.
			Engine.Step(6);
			Place("Sponge", 3, -3);
			Host.Press();
			Assert.True(Host.RunUntil(() => Shown(POWER + "ReadyTag"), 0.3f));
			Assert.True(Shown(POWER + "TextStartBoost"));

			// Starting the boost drops any held block.
			Host.Tap(POWER + "BtnStartBoost");
			Assert.True(Player.IsInBoostMode());
			Assert.Null(Player.attachedBlock);
			Assert.InRange(Player.GetBoostTimeLeft(), 2.9f, 3);
			Assert.True(Shown("/Player/Boost") && Shown("/Player/Trail"));
			// The basic hat's three seconds give 0.2 + 0.5 × 3 / 10 = 0.35 as the boost particles'
			// lifetime, checked to three places; the ten-second power-up gives 0.7.
			Assert.Equal(0.2f + 0.5f * 3 / 10, GameObject.Find("/Player/Boost").GetComponent<ParticleSystem>().startLifetime, 3);
			// Three objects lie straight below the hat, 8 units apart, and the dive must smash
			// them all within 1.2 seconds.
			Assert.True(RunUntilGone(1.2f, Place("Rock", 0, -8), Place("Sponge", 0, -16), Place("Trash_1", 0, -24)));
			Host.Run(Host.FRAME);
			Assert.Equal("1", Label(HUD + "Score"));
			// Smashing things in the dive costs no limb a hit point.
			Assert.All(Player.GetBody().GetComponentsInChildren<LimbController>(), l => Assert.Equal(2, l.hitPoints));
			// The dive drops at 30 units a second.
			Assert.Equal(-30, Player.GetComponent<UnityJellySprite>().CentralPoint.Body2D.velocity.y, 1);
			// The charge bar shows the share of the three seconds still left, within 0.05.
			Assert.Equal(Player.GetBoostTimeLeft() / 3, charge.localScale.x, 0.05);

			Assert.True(Host.RunUntil(() => !Player.IsInBoostMode(), 2.5f));
			Host.Run(Host.FRAME);
			Assert.False(Shown("/Player/Boost") || Shown("/Player/Trail"));
			// The boost button is disabled again once the boost ends.
			Assert.False(Find<Button>(POWER + "BtnStartBoost").interactable);
			Assert.Equal(State.ALIVE, Player.GetState());
		}

		[Fact]
		public void TheBoostPowerUpDivesForTenSecondsPastRowsOfRocksAndACometSection()
		{
			Begin(still: true);
			// The power-up is set before any press, so it applies to this run.
			GameData.Instance.currentPowerUp = new PowerUp { type = PowerUp.Type.BOOST };
			Engine.Step(10);
			Host.Press();
			Assert.True(Host.RunUntil(() => Shown(POWER + "ReadyTag"), 0.3f));
			Host.Tap(POWER + "BtnStartBoost");
			Assert.InRange(Player.GetBoostTimeLeft(), 9.9f, 10);
			Assert.Equal(0.7f, GameObject.Find("/Player/Boost").GetComponent<ParticleSystem>().startLifetime, 3);

			// Rows of five keep coming below the camera; after the default spawner's ten to nineteen
			// rows, a comet section: a row, five warning signs, the comet beside a line of coins, a row.
			Assert.True(Host.RunUntil(() => Object.FindObjectOfType<CometController>() != null, 9));
			Transform comet = Object.FindObjectOfType<CometController>().transform;
			Assert.Equal(60, Mathf.Abs(comet.position.x));
			// With the first row at -19 and rows 12 apart, the comet must lie between -19 - 228 -
			// 23 - 12 = -282 and -19 - 108 - 23 + 12 = -138.
			Assert.InRange(comet.position.y, -19 - 12 * 19 - 23 - 12, -19 - 12 * 9 - 23 + 12);
			// The five warning signs stand 8 units apart, from x = -18 to 14.
			Assert.Equal(new[] { -18f, -10, -2, 6, 14 }, Object.FindObjectsOfType<DefaultAutoDespawner>().Select(s => s.transform.position.x).OrderBy(x => x));
			Assert.Equal(5, Tagged(GameConstants.TAG_BONUS).Count(c => c.transform.position.y == comet.position.y));
			Assert.True(Player.IsInBoostMode());
			// Rows resume under the comet: some block appears more than 30 units below it within
			// three seconds.
			Assert.True(Host.RunUntil(() => Tagged(GameConstants.TAG_BLOCK).Any(b => b.transform.position.y < comet.position.y - 30), 3));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheCoinMagnetPullsCoinsFromThreeTimesAsFar(bool magnet)
		{
			Begin(still: true);
			if (magnet) GameData.Instance.currentPowerUp = new PowerUp { type = PowerUp.Type.COIN_MAGNET };
			// A coin 6 units away is within the plain pull; the coin 20 units away is taken only
			// with the magnet, and the one 60 units below is taken in neither case.
			Place("Coin", 6, 0);
			GameObject far = Place("Coin", -20, 0), chased = Place("Coin", 0, -60);
			Host.Run(3);
			Assert.Equal(magnet ? "2" : "1", Label(HUD + "Coins"));
			Assert.Equal(!magnet, far.activeSelf);
			if (!magnet) return;

			// A coin the magnet has latched on keeps coming when carried out past its reach.
			chased.transform.position = Hat + new Vector3(-20, 0);
			Host.Run(Host.FRAME);
			chased.transform.position = Hat + new Vector3(-40, 0);
			chased.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			Host.Run(Host.FRAME);
			Assert.True(chased.GetComponent<Rigidbody2D>().velocity.x > 0);
		}

		// ---------------- hits on the limbs ----------------

		/// <summary>Puts <paramref name="name"/> just touching a limb on its outer side.</summary>
		private static GameObject Touch(string name, LimbController limb)
		{
			GameObject go = Place(name, limb.transform.position);
			// The sign of the limb's x relative to the hat picks its outer side: +1 for a limb to
			// the right and -1 for one to the left.
			float side = Mathf.Sign(limb.transform.position.x - Hat.x);
			// Shifting the object by its collider radius plus 0.1 puts it just beside the limb.
			go.transform.position += Vector3.right * side * (go.GetComponent<CircleCollider2D>().radius + 0.1f);
			return go;
		}

		private static string[] Balloons()
		{
			// Reads the text of each balloon currently in the scene.
			return Object.FindObjectsOfType<BalloonController>().Select(b => b.GetComponentInChildren<Text>().text).ToArray();
		}

		[Theory]
		[InlineData("Trash_Toxic_1", 1)]
		[InlineData("Rock", 1)]
		[InlineData("Trash_1", 2)]
		[InlineData("Sponge", 2)]
		public void OnlyTargetsAndBlocksThatHurtCostALimbAHitPoint(string name, int left)
		{
			Begin(still: true);
			GameObject thing = Touch(name, Limb("ArmLeft"));
			Host.Run(0.1f);
			// Only the touched left arm may lose a hit point; the other three limbs keep 2.
			Assert.Equal(new[] { left, 2, 2, 2 }, new[] { "ArmLeft", "ArmRight", "LegLeft", "LegRight" }.Select(l => Limb(l).hitPoints));
			// A balloon pops up exactly when a hit point was lost.
			Assert.Equal(left < 2, Balloons().Length == 1);
			// Both are pushed apart, to within a hair.
			Assert.True(Vector2.Distance(thing.transform.position, Limb("ArmLeft").transform.position) > thing.GetComponent<CircleCollider2D>().radius + 0.15f);
		}

		[Fact]
		public void HitsCountOnceATruceTheDollShowsThemAndALimbAtZeroBreaksOffAndFloatsAway()
		{
			Begin(still: true);
			LimbController arm = Limb("ArmLeft");
			// Limbs show untinted from the first frame.
			Assert.Equal(Color.white, arm.GetComponent<SpriteRenderer>().material.GetColor("_Color"));
			// The voodoo doll's matching arm is read through its material's colour.
			Material doll = Find<VoodooLimbController>("/Main Camera/VoodooDoll/ArmLeft").sprite.material;
			Touch("Trash_Toxic_1", arm);
			Host.Run(0.1f);
			Assert.Equal(1, arm.hitPoints);
			Assert.True(doll.GetColor("_Color").g < 0.5f, "the doll's arm flashes red");
			Touch("TargetDog", arm);
			Host.Run(0.1f);
			// The dog touches during the truce after the first hit, so it costs nothing.
			Assert.Equal(1, arm.hitPoints);
			Host.Run(0.4f);
			// Half its hit points gone: the doll's arm stays half red.
			Assert.Equal(0.5f, doll.GetColor("_Color").g, 1);
			Touch("Trash_Toxic_2", arm);
			Host.Run(0.1f);
			Assert.Equal(0, arm.hitPoints);
			Assert.True(arm.floating);
			// The broken arm is unparented, loses its hinge, and is tagged as a lost limb.
			Assert.Null(arm.transform.parent);
			Assert.Null(arm.GetComponent<HingeJoint2D>());
			Assert.Equal(GameConstants.TAG_LOST_LIMB, arm.tag);
			Assert.Contains(Balloons(), b => b == "STACK!" || b == "CRACK!");
			Assert.Equal(3, Player.GetBody().GetComponentsInChildren<LimbController>().Length);
			Assert.Equal(State.ALIVE, Player.GetState());
			// Stepping just past the maximum floating time makes the lost arm go.
			Engine.Step(GameConstants.PLAYER_LIMB_MAX_FLOATING_TIME + 0.1f);
			Host.Run(Host.FRAME);
			// Comparing with == uses Unity's overloaded equality, which is true for a destroyed
			// object.
			Assert.True(arm == null);
		}

		[Fact]
		public void LosingTheGunArmWastesThePlayerAndTheRunEnds()
		{
			Begin(still: true);
			LimbController gun = Limb("ArmRight");
			Touch("Trash_Toxic_1", gun);
			// Waiting 0.6 seconds, longer than the 0.5 the truce takes in the test above, lets the
			// second touch count.
			Host.Run(0.6f);
			Assert.Equal(1, gun.hitPoints);
			Assert.Equal(State.ALIVE, Player.GetState());
			Touch("Trash_Toxic_2", gun);
			Host.Run(Host.FRAME * 2);
			// Losing the gun arm wastes the player within two frames.
			Assert.Equal(State.WASTED, Player.GetState());
			Assert.True(gun.floating);
			Assert.Contains(Balloons(), b => b == "SWISH!" || b == "PLOP!");
			Assert.Equal(Phase.WASTED, Now);
			Assert.True(Host.RunUntil(() => !Shown("/Canvas/HUD"), 2.5f));
			// Either end screen may follow the run.
			Assert.True(Shown("/Canvas/Highscore") || Shown("/Canvas/Objectives"));
		}

		// ---------------- coins ----------------

		[Fact]
		public void CoinsArePulledInAndCollectedIntoTheRunsCoinsWhichTheStoreGetsWhenTheRunEnds()
		{
			Begin(rank: 3);
			GameObject coin = Place("Coin", 4, -3), red = Place("CoinRed", -4, -5);
			// Red coins are valued by the rank, as the spawner values them.
			red.GetComponent<CoinController>().coinValue = GameData.Instance.GetRedCoinValue();
			Host.Run(0.1f);
			// After 0.1 seconds the plain coin's velocity already points toward the hat.
			Assert.True(Vector2.Dot(coin.GetComponent<Rigidbody2D>().velocity, Hat - coin.transform.position) > 0);
			Assert.True(RunUntilGone(2, coin, red));
			Assert.Equal((1 + GameConstants.RED_COIN_VALUE).ToString(), Label(HUD + "Coins"));
			// The store has received no coins while the run is still going.
			Assert.Equal(0, StoreManager.Instance.GetAvailableCoinsAcrossDevices());
			// A comet placed on the left leg ends the run, and the store gets the run's coins.
			PoolManager.Instance.SpawnObject("Comet").transform.position = Limb("LegLeft").transform.position;
			Assert.True(Host.RunUntil(() => !Shown("/Canvas/HUD"), 3));
			Assert.Equal(1 + GameConstants.RED_COIN_VALUE, StoreManager.Instance.GetAvailableCoinsAcrossDevices());
		}

		// ---------------- the camera and the background ----------------

		[Fact]
		public void TheCameraFollowsTheFallUntilThePlayerHangsFreeAndTheBackgroundMovesAgainstIt()
		{
			Begin();
			Transform cam = Camera.main.transform;
			CameraFollowInGame follow = cam.GetComponent<CameraFollowInGame>();
			Transform background = GameObject.Find("/Main Camera/Background").transform;
			Transform[] rocks = GameObject.Find("/Main Camera/BackgroundRocks").transform.Cast<Transform>().ToArray();
			Transform[] stars = GameObject.Find("/Main Camera/StarField").transform.Cast<Transform>().ToArray();
			Vector3 start = cam.position, backdrop = background.localPosition;
			float[] heights = rocks.Select(r => r.localPosition.y).ToArray();
			Host.Run(0.5f);
			Host.Press();
			Host.Run(1.5f);
			Assert.Equal(Phase.PLAYING, Now);
			// In play the camera keeps the hat within 3 units vertically.
			Assert.InRange(Hat.y - cam.position.y, -3, 3);
			// Earth's rotation follows the camera: for example a camera at x = 0, y = -100 gives
			// Euler angles (120, 0, -90), and the check allows 0.1 degrees.
			Assert.True(Quaternion.Angle(Quaternion.Euler(90 - cam.position.y * 0.3f, cam.position.x * 0.3f, -90), GameObject.Find("/Main Camera/Earth").transform.rotation) < 0.1f);
			// Stars streak along the camera's fall, shown from a x2 multiplier on.
			Vector3 v = follow.GetVelocity();
			// Star length is max(0, min(speed - 7, 6)) raised to 2.5: speeds up to 7 give 0, and a
			// speed of 10 gives 3^2.5 ≈ 15.6.
			Assert.All(stars, s => Assert.Equal(Mathf.Pow(Mathf.Clamp(v.magnitude - 7, 0, 6), 2.5f), s.localScale.y, 2));
			// Stars point along the camera velocity: a fall straight down gives -90 - 90 = -180,
			// wrapped to 180 degrees.
			Assert.All(stars, s => Assert.Equal(Mathf.Repeat(-90 + Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 360), s.localEulerAngles.z, 1));
			Assert.All(stars, s => Assert.False(s.GetComponent<SpriteRenderer>().enabled));
			// Three goodies bring the multiplier to x2.
			for (int i = 0; i < 3; i++) ComboManager.Instance.ReportGoodie();
			Host.Run(Host.FRAME);
			Assert.All(stars, s => Assert.True(s.GetComponent<SpriteRenderer>().enabled));

			// Let go in play: hanging free, the camera's fall slows (after two seconds adrift to at
			// most 2 + 15 / 2 units a second) and the player drops ahead of it.
			Host.Press();
			float gap = cam.position.y - Hat.y;
			Host.Run(2);
			// 2 + 15 / 2 = 9.5 units a second, so the lower bound of -9.6 leaves a small
			// tolerance.
			Assert.InRange(follow.GetVelocity().y, -9.6f, 0);
			// After two seconds adrift, the player has dropped at least 5 more units ahead of the
			// camera.
			Assert.True(cam.position.y - Hat.y > gap + 5);

			// The backdrop moves up against the camera's fall by a twentieth of it, the rocks by half,
			// wrapping round within two screens.
			float travel = cam.position.y - start.y;
			// The backdrop moves by a twentieth of the camera's travel the other way, checked to
			// two places.
			Assert.Equal(backdrop.y - travel * 0.05f, background.localPosition.y, 2);
			Vector2 size = GameController.Instance.GetGameCameraSize();
			float[] shifts = rocks.Select((r, i) => r.localPosition.y - heights[i] + travel * 0.5f).ToArray();
			// Each rock shift is either 0, or minus two screen heights when the rock has wrapped
			// round.
			Assert.All(shifts, d => Assert.True(Mathf.Abs(d) < 0.01f || Mathf.Abs(d + 2 * size.y) < 0.01f, "shifted by " + d));
			// At least one rock must have moved down by more than a unit.
			Assert.Contains(shifts, d => d < -1);
			Assert.All(rocks, r => Assert.InRange(r.localPosition.y, -size.y, size.y));
			// Now and then a meteor sets off towards the Earth, from in front of the camera.
			System.Func<MeteoriteController, bool> setsOff = m =>
			{
				// Meteors start 14.9 below the camera and 18 in front of it, anywhere within 10.5
				// to either side.
				Vector3 d = m.transform.position - cam.position - new Vector3(0, -14.9f, 18);
				return Mathf.Abs(d.x) <= 10.5f && Mathf.Abs(d.y) < 0.5f && Mathf.Abs(d.z) < 0.5f;
			};
			Assert.True(Host.RunUntil(() => Object.FindObjectsOfType<MeteoriteController>().Any(setsOff), 5));
		}

		[Fact]
		public void APlayerAdriftDropsOutOfTheBottomOfTheViewAndIsLost()
		{
			Begin();
			Host.Run(0.5f);
			Host.Press();
			Host.Run(1.5f);
			Host.Press();
			// Let go after the grab, the player falls adrift and is wasted within ten seconds.
			Assert.True(Host.RunUntil(() => Player.GetState() == State.WASTED, 10));
			// No block in view is near enough for the harpoon: the view's half height and a half more.
			Assert.InRange(Camera.main.transform.InverseTransformPoint(Hat).y, -24.5f, -24);
			// All four limbs are still attached, so the loss comes from the fall and not from
			// hits.
			Assert.Equal(4, Player.GetBody().GetComponentsInChildren<LimbController>().Length);
		}

		[Fact]
		public void AtTheTopRankATrashStormComesWithinFortyFiveSecondsAfterItsSign()
		{
			Begin(still: true, rank: GameConstants.MAX_RANK);
			Host.Press();
			TrashStormIndicator storm = Object.FindObjectOfType<TrashStormIndicator>();
			while (!storm.IsEnabled() && Time.time < 46) Engine.Step(0.1f);
			Assert.InRange(Time.time, 30, 46);
			Assert.Equal(State.ALIVE, Player.GetState());
			// Exactly one of the indicator's children is active while the sign shows.
			Assert.Single(storm.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
			// After three seconds of warning, a storm's worth of targets: many more than the steady trickle.
			HashSet<GameObject> before = new HashSet<GameObject>(Tagged(GameConstants.TAG_TARGET)), came = new HashSet<GameObject>();
			Host.Run(2.9f);
			// In the first 2.9 seconds of the warning, at most 3 new targets arrive, the steady
			// trickle.
			Assert.InRange(Tagged(GameConstants.TAG_TARGET).Except(before).Count(), 0, 3);
			// Newcomers are collected until the sign turns off, with at most six seconds allowed.
			Assert.True(Host.RunUntil(() => { came.UnionWith(Tagged(GameConstants.TAG_TARGET).Except(before)); return !storm.IsEnabled(); }, 6));
			// The storm brings between 8 and 20 new targets.
			Assert.InRange(came.Count, 8, 20);
			Assert.DoesNotContain(storm.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
		}
	}
}
