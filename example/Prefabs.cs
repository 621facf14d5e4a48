/*
 * Builds every prefab the game scripts look up by name and fills the resource managers with them.
 * Managers is the entry point. It fills the game, characters, targets and shared managers from the
 * builders below, and registers the rope piece and highlight panel under resource paths.
 * Characters and hats come from the MEN and HATS tables, and blocks from a fixed list. Targets get
 * sequential ids: one bonus trash per rank, then the bomb, zapper, animals and toxic waste.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>The prefabs the scripts ask for by name, built with blank placeholder art, and the
	/// resource managers that hold them (kept across loads, as the first scene's objects).</summary>
	public static class Prefabs
	{
		/// <summary>
		/// There is one bonus trash per rank, titled from TRASH by rank, so MAX_RANK must not
		/// exceed the 15 names in TRASH.
		/// </summary>
		public const int BONUS_TARGETS = GameConstants.MAX_RANK;

		// Characters and gravity hats: name, store product id (null: a free bonus item), two stats.
		private static readonly (string name, string storeId, int a, int b)[] MEN = {
			("Worker", null, 2, 3), ("TinMan", "tin_man", 3, 3), ("Jimmy", "jimmy", 3, 4), ("Cutie", "cutie", 4, 4) };
		private static readonly (string name, string storeId, int a, int b)[] HATS = {
			("BasicHat", null, 3, 2), ("Senna", "senna", 3, 3), ("HelmetNasa", "helmet_nasa", 4, 3), ("Baboon", "baboon", 4, 4) };
		private static readonly string[] TRASH = {
			"Old Boot", "Tin Can", "Banana Peel", "Broken TV", "Rubber Duck", "Flat Tire", "Toaster", "Lost Sock",
			"Fridge", "Microwave", "Umbrella", "Bathtub", "Piano", "Satellite", "Space Toilet" };

		public static void Managers()
		{
			GameResourceManager game = Make.Obj<GameResourceManager>("GameResourceManager");
			foreach (GameObject block in Blocks()) game.blocksPrefabs.Add(block.name, block);
			foreach (GameObject other in Others()) game.otherPrefabs.Add(other.name, other);
			game.trackMaterials = new[] { new Material(Shader.Find("Sprites/Default")) };
			CharactersResourceManager characters = Make.Obj<CharactersResourceManager>("CharactersResourceManager");
			foreach (var m in MEN) characters.menPrefabs.Add(m.name, Man(m.name, m.storeId, m.a, m.b));
			foreach (var h in HATS) characters.gravityHatsPrefabs.Add(h.name, Hat(h.name, h.storeId, h.a, h.b));
			characters.spriteGrayscaleMaterial = new Material(Shader.Find("Sprites/Grayscale"));
			TargetsResourceManager targets = Make.Obj<TargetsResourceManager>("TargetsResourceManager");
			foreach (GameObject target in Targets()) targets.targetsPrefabs.Add(target.name, target);
			targets.spriteShapeMaterial = new Material(Shader.Find("Sprites/Shape"));
			SharedResourceManager shared = Make.Obj<SharedResourceManager>("SharedResourceManager");
			// Makes one sprite per profile picture, named Photo0 onward.
			shared.photoSprites = new Sprite[GameConstants.PLAYER_PROFILE_PICTURES_COUNT];
			for (int i = 0; i < shared.photoSprites.Length; i++) shared.photoSprites[i] = Make.Sprite("Photo" + i);
			Resources.Register("Prefabs/RopePiece", Make.Prefab("RopePiece", go =>
			{
				// Each piece is 0.5 wide, and the anchors sit at ±0.25, its two ends.
				Make.SpriteRenderer(go).sprite.size = new Vector2(0.5f, 0.2f);
				go.AddComponent<Rigidbody2D>();
				// Each piece's right end holds the next piece's left end.
				HingeJoint2D link = go.AddComponent<HingeJoint2D>();
				link.anchor = new Vector2(0.25f, 0);
				link.connectedAnchor = new Vector2(-0.25f, 0);
			}));
			Resources.Register("Prefabs/Panels/HighlightPanel", HighlightPanel());
		}

		// ---------------- characters and hats ----------------

		/// <summary>A character: Torso (joined to the hat), Face, and four limbs jointed to the torso;
		/// the right arm holds the gun.</summary>
		private static GameObject Man(string name, string storeId, int hitPoints, int ammo)
		{
			return Make.Prefab(name, go =>
			{
				// A null store id makes the character a bonus item worth 0 purchase coins. Any
				// other character gives 50.
				go.tag = GameConstants.TAG_BODY;
				CharacterProperties p = go.AddComponent<CharacterProperties>();
				p.bonus = storeId == null;
				p.storeItemId = storeId;
				p.description = name.ToUpper();
				p.info = "BUY IT AND GET {0} BONUS COINS!";
				p.gunHitPoints = hitPoints;
				p.gunAmmo = ammo;
				p.limbHitPoints = 2;
				p.limbLostSfxIds = new[] { SoundManager.SFX_BODY_HIT_1 };
				p.purchaseBonusCoins = p.bonus ? 0 : 50;
				p.availableInPrizeMachine = true;
				GameObject torso = Part("Torso", go.transform, new Vector2(0, 0), 0.3f);
				// The torso's hinge gets only an anchor here, with no connected body.
				torso.GetComponent<HingeJoint2D>().anchor = new Vector2(0, 0.4f);
				torso.AddComponent<BodyController>();
				Rigidbody2D torsoBody = torso.GetComponent<Rigidbody2D>();
				GameObject face = Part("Face", go.transform, new Vector2(0, 0.6f), 0.2f);
				face.GetComponent<HingeJoint2D>().connectedBody = torsoBody;
				// The connected anchor equals the face's own position, because the torso sits at
				// the origin.
				face.GetComponent<HingeJoint2D>().connectedAnchor = new Vector2(0, 0.6f);
				Limb("ArmLeft", go.transform, new Vector2(-0.4f, 0.1f), torsoBody, false);
				Limb("ArmRight", go.transform, new Vector2(0.4f, 0.1f), torsoBody, true);
				Limb("LegLeft", go.transform, new Vector2(-0.2f, -0.55f), torsoBody, false);
				Limb("LegRight", go.transform, new Vector2(0.2f, -0.55f), torsoBody, false);
			});
		}

		private static GameObject Part(string name, Transform parent, Vector2 position, float radius)
		{
			GameObject part = Make.Obj(name, parent, position);
			part.tag = GameConstants.TAG_BODY_PART;
			part.layer = Shared.LAYER_BODIES;
			Make.SpriteRenderer(part, "Bodies");
			Make.Body(part, radius);
			part.AddComponent<HingeJoint2D>();
			return part;
		}

		/// <summary>
		/// Hinges the limb to the torso at the limb's top point. For ArmLeft at (-0.4, 0.1) with
		/// anchor (0, 0.2), the torso-side point is (-0.4, 0.3).
		/// </summary>
		private static void Limb(string name, Transform parent, Vector2 position, Rigidbody2D torso, bool gun)
		{
			GameObject limb = Part(name, parent, position, 0.2f);
			HingeJoint2D joint = limb.GetComponent<HingeJoint2D>();
			joint.connectedBody = torso;
			joint.anchor = new Vector2(0, 0.2f);
			joint.connectedAnchor = position + joint.anchor;
			LimbController controller = limb.AddComponent<LimbController>();
			controller.hasGun = gun;
			// Only a gun limb gets a gun anchor, 0.25 units below its centre.
			if (gun) controller.gunAnchor = new Vector2(0, -0.25f);
		}

		/// <summary>A gravity hat: the soft-body sprite the character hangs from, with its boost
		/// particles and trail (switched on by a boost).</summary>
		private static GameObject Hat(string name, string storeId, int boostDuration, int rechargeSpeed)
		{
			return Make.Prefab(name, go =>
			{
				go.layer = Shared.LAYER_PLAYER;
				go.AddComponent<MeshRenderer>();
				go.AddComponent<UnityJellySprite>();
				GravityHatProperties p = go.AddComponent<GravityHatProperties>();
				p.bonus = storeId == null;
				p.storeItemId = storeId;
				p.info = "BUY IT AND GET {0} BONUS COINS!";
				p.boostDuration = boostDuration;
				p.gunRechargeSpeed = rechargeSpeed;
				// The body hangs from a point 2 units below the hat's origin.
				p.bodyAnchorPoint = new Vector2(0, -2);
				p.purchaseBonusCoins = p.bonus ? 0 : 50;
				p.availableInPrizeMachine = true;
				go.AddComponent<GravityHatController>();
				GameObject boost = Make.Obj("Boost", go.transform);
				Make.Particles(boost, 0.5f);
				boost.AddComponent<BoostController>();
				// Boost and trail both start inactive.
				boost.SetActive(false);
				GameObject trail = Make.Obj("Trail", go.transform);
				trail.AddComponent<TrailRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
				trail.AddComponent<TrailController>();
				trail.SetActive(false);
			});
		}

		// ---------------- blocks ----------------

		private static GameObject[] Blocks()
		{
			// Each entry gives an unlock level and a frequency. Freezer and BlackHole have a
			// frequency of 0.
			return new[] {
				Block("Rock", typeof(BlockRockController), 0, 20),
				Block("RockSmall", typeof(BlockRockController), 0, 20),
				Block("RockEater", typeof(BlockEaterController), 1, 5),
				Block("RockSpringy", typeof(BlockSpringyController), 1, 5),
				Block("RockSpinner", typeof(BlockSpinnerController), 2, 5),
				Block("RockExploder", typeof(BlockExploderController), 2, 5),
				Block("RockRoper", typeof(BlockRoperController), 3, 5),
				Block("Sponge", typeof(BlockSpongeController), 0, 10),
				Block("Freezer", typeof(BlockFreezerController), 4, 0),
				Block("BlackHole", typeof(BlockBlackHoleController), 6, 0),
			};
		}

		private static GameObject Block(string name, Type controller, int unlockLevel, int frequency)
		{
			return Make.Prefab(name, go =>
			{
				go.tag = GameConstants.TAG_BLOCK;
				// The 2×2 sprite matches the collider's radius of 1. The zero gravity scale keeps
				// blocks where they are placed.
				Make.SpriteRenderer(go, "Blocks").sprite.size = new Vector2(2, 2);
				Rigidbody2D body = Make.Body(go, 1f, 0f);
				body.mass = 5;
				BlockProperties p = go.AddComponent<BlockProperties>();
				p.unlockLevel = unlockLevel;
				p.frequency = frequency;
				go.AddComponent<BlockPositionController>();
				// The cast requires every block controller type to derive from
				// BlockDefaultController, or it throws InvalidCastException.
				BlockDefaultController block = (BlockDefaultController)go.AddComponent(controller);
				block.tentacleColor = Color.green;
				block.highlightedSprite = Make.Sprite(name + "Highlighted");
				if (block is BlockBlackHoleController hole)
				{
					// The black hole's collider is a trigger. It attracts layers 0 and 2 plus the
					// bodies and player layers.
					go.GetComponent<CircleCollider2D>().isTrigger = true;
					hole.attractionLayerMask = (1 << 0) | (1 << 2) | (1 << Shared.LAYER_BODIES) | (1 << Shared.LAYER_PLAYER);
				}
			});
		}

		// ---------------- targets ----------------

		private static GameObject[] Targets()
		{
			// The 9 extra slots are one bomb, one zapper, four animals and three toxic wastes.
			GameObject[] targets = new GameObject[BONUS_TARGETS + 9];
			int id = 0;
			for (int rank = 0; rank < BONUS_TARGETS; rank++)
				targets[id] = Target("Trash_" + (rank + 1), typeof(BonusTarget), ++id, rank, rank + 1, TRASH[rank]);
			targets[id] = Target("Bomb", typeof(BombTarget), ++id, 5, 5, "Bomb");
			targets[id] = Target("Zapper", typeof(ZapperTarget), ++id, 8, 5, "Zapper");
			string[] animals = { "TargetBird", "TargetDog", "TargetSheep", "TargetPig" };
			for (int i = 0; i < animals.Length; i++)
				targets[id] = Target(animals[i], typeof(AnimalTarget), ++id, 9 + i, 10, animals[i].Substring(6));
			for (int i = 1; i <= 3; i++)
				targets[id] = Target("Trash_Toxic_" + i, typeof(ToxicTarget), ++id, 5 + 2 * i, 8, "Toxic Waste " + i);
			return targets;
		}

		private static GameObject Target(string name, Type script, int id, int unlockLevel, int points, string title)
		{
			return Make.Prefab(name, go =>
			{
				go.tag = GameConstants.TAG_TARGET;
				Make.SpriteRenderer(go, "Targets");
				Make.Body(go, 0.5f, 0f);
				TargetProperties p = go.AddComponent<TargetProperties>();
				p.id = id;
				p.unlockLevel = unlockLevel;
				p.points = points;
				p.title = title.ToUpper();
				p.description = "A " + title.ToLower() + " lost in space.";
				// Every target except a bonus trash hurts the player.
				p.hurtsPlayer = script != typeof(BonusTarget);
				Component target = go.AddComponent(script);
				// -1 sets every bit, so explosions and zaps reach all layers.
				if (target is BombTarget bomb) bomb.explosionLayerMask = -1;
				if (target is ZapperTarget zapper) zapper.zapLayerMask = -1;
				if (target is AnimalTarget animal) animal.collisionSfxId = SoundManager.SFX_BALLOON_SQUEAK_1;
			});
		}

		// ---------------- the run's other prefabs ----------------

		private static GameObject[] Others()
		{
			return new[] {
				Make.Prefab("Rope", go => go.AddComponent<LineRenderer>()),
				Simple("BackgroundRock_1"), Simple("BackgroundRock_2"), Simple("BackgroundRock_3"), Simple("BackgroundRock_4"), Simple("BackgroundRock_5"),
				Simple("Star"),
				Make.Prefab("Comet", go =>
				{
					go.tag = GameConstants.TAG_COMET;
					Make.SpriteRenderer(go);
					// The comet is a kinematic trigger with radius 2, so it is not pushed by
					// physics.
					Make.Body(go, 2f, 0f, true).isKinematic = true;
					go.AddComponent<CometController>();
				}),
				Make.Prefab("CometAlertSign", go => { Make.SpriteRenderer(go); go.AddComponent<DefaultAutoDespawner>(); }),
				Make.Prefab("Meteor", go =>
				{
					Make.SpriteRenderer(go);
					Make.Particles(Make.Obj("Trail", go.transform), 1f);
					GameObject explosion = Make.Obj("Explosion", go.transform);
					Make.Particles(explosion, 1f);
					// The meteor's explosion starts inactive, while its trail is active from the
					// start.
					explosion.SetActive(false);
					go.AddComponent<MeteoriteController>();
				}),
				Make.Prefab("LeaderboardItem", go =>
				{
					go.AddComponent<RectTransform>();
					Make.Image("Highlight", go.transform);
					Make.Text("Position", go.transform);
					Make.Image("Image", go.transform);
					Make.Text("Name", go.transform);
					Make.Text("Score", go.transform);
					go.AddComponent<LeaderboardItemController>();
				}),
				Coin("Coin", 1), Coin("CoinRed", GameConstants.RED_COIN_VALUE),
				Effect("BonusExplosion"), Effect("CoinCollected"), Effect("RockDebris"), Effect("ToxicNube"),
				Balloon("ScoreBalloon", typeof(ScoreFollow), "Scored"),
				Balloon("ImpactBalloon", typeof(BalloonController), "Show"),
				Make.Prefab("Harpoon", go =>
				{
					go.layer = Shared.LAYER_PROJECTILES;
					Make.SpriteRenderer(go);
					Make.Body(go, 0.3f, 0f);
					go.AddComponent<HarpoonController>();
				}),
				Make.Prefab("Bullet", go =>
				{
					go.layer = Shared.LAYER_PROJECTILES;
					Make.SpriteRenderer(go);
					Make.Body(go, 0.2f, 0f, true);
					go.AddComponent<TrailRenderer>();
					go.AddComponent<Bullet>();
				}),
				Make.Prefab("PlayerIce", go =>
				{
					go.tag = GameConstants.TAG_FROZEN_PLAYER;
					Make.SpriteRenderer(go);
					Make.Body(go, 1.5f);
					go.AddComponent<PlayerIceController>();
				}),
			};
		}

		private static GameObject Simple(string name)
		{
			return Make.Prefab(name, go => Make.SpriteRenderer(go, "Background"));
		}

		private static GameObject Coin(string name, int value)
		{
			return Make.Prefab(name, go =>
			{
				go.tag = GameConstants.TAG_BONUS;
				Make.SpriteRenderer(go);
				Make.Body(go, 0.5f, 0f, true);
				// A soft spring holds the coin near its spot, which CoinFollowPlayer anchors there.
				SpringJoint2D spring = go.AddComponent<SpringJoint2D>();
				// A distance of 0 pulls the coin toward its anchor. A frequency of 0.25 makes the
				// spring soft.
				spring.distance = 0;
				spring.frequency = 0.25f;
				go.AddComponent<CoinController>().coinValue = value;
				go.AddComponent<CoinFollowPlayer>();
			});
		}

		private static GameObject Effect(string name)
		{
			return Make.Prefab(name, go => { Make.Particles(go, 0.5f); go.AddComponent<ParticleAutoDestroy>(); });
		}

		/// <summary>A floating text whose clip fades it out, after which it goes back to its pool.</summary>
		private static GameObject Balloon(string name, Type script, string trigger)
		{
			return Make.Prefab(name, go =>
			{
				go.AddComponent<RectTransform>();
				Text text = Make.Text("Text", go.transform);
				Animator animator = text.gameObject.AddComponent<Animator>();
				// When the 1 s clip for the trigger ends, the text's alpha is set to 0 and its
				// colour channels are kept.
				animator.On(trigger, 1f, a => { Text t = a.GetComponent<Text>(); t.color = new Color(t.color.r, t.color.g, t.color.b, 0); });
				go.AddComponent(script);
			});
		}

		/// <summary>The panel that shows a won or bought item hanging with its stats.</summary>
		private static GameObject HighlightPanel()
		{
			return Make.Prefab("HighlightPanel", go =>
			{
				go.AddComponent<RectTransform>();
				GameObject hanger = Make.Ui("Hanger", go.transform);
				// The hanger is kinematic and carries a DistanceJoint2D, so the item can hang from
				// it.
				hanger.AddComponent<Rigidbody2D>().isKinematic = true;
				hanger.AddComponent<DistanceJoint2D>();
				Make.Text("GravityHatInfo/BoostValue", go.transform);
				Make.Text("GravityHatInfo/RechargeValue", go.transform);
				// The info scripts are added after their texts exist.
				go.transform.Find("GravityHatInfo").gameObject.AddComponent<GravityHatInfo>();
				Make.Text("CharacterInfo/Name", go.transform);
				Make.Text("CharacterInfo/HealthValue", go.transform);
				Make.Text("CharacterInfo/PowerValue", go.transform);
				go.transform.Find("CharacterInfo").gameObject.AddComponent<CharacterInfo>();
				Make.Text("Coins", go.transform);
				go.AddComponent<HighlightController>();
			});
		}
	}
}
