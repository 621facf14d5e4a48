/*
 * Recognises acrobatic poses and full-body flips of the player's ragdoll and rewards them. Start
 * caches the body, its torso and the four limb hinge joints, then builds a pooled "ghost" template
 * from a stripped copy of the body. Each Update, while the player controller is enabled, compares
 * the torso angle and limb joint angles with the acrobatics table. On a new match it spawns a
 * ghost frozen in the current pose and awards score, sound and progress events. Separately, torso
 * rotation is summed while no block is attached, and full turns are paid out as somersaults when
 * one attaches.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcrobaticsReader : MonoBehaviour {

	/// <summary>
	/// Pool key: PrepareGhost names the template with it and ShowGhost spawns by it, so both must
	/// stay identical.
	/// </summary>
	private static string ACROBATICS_GHOST_NAME = "AcrobaticsGhost";

	/// <summary>
	/// Degrees either side of the target. The torso is matched loosely and limbs tightly, by
	/// CompareAnglesWithTolerance.
	/// </summary>
	private static float BODY_TOLERANCE = 45f;
	private static float LIMB_TOLERANCE = 10f;
	
	// materials
	public Material acrobaticGhostMaterial;
	
	// joints
	private HingeJoint2D leftArmJoint;
	private HingeJoint2D rightArmJoint;
	private HingeJoint2D leftLegJoint;
	private HingeJoint2D rightLegJoint;
	
	// body transform
	private Transform torsoTransform;
	
	// body
	private GameObject body;
	
	// acrobatic level variables
	private float incrementalBodyRotation;
	/// <summary>
	/// Read once in Start, so acrobatics whose rank is above this stay unavailable for this
	/// component's lifetime.
	/// </summary>
	private int currentRank;
	/// <summary>
	/// Index of the last rewarded acrobatic, -1 for none. Holding a pose fires only once; the same
	/// pose pays again only after a different one has matched.
	/// </summary>
	private int lastAcrobaticShownIdx = -1;

	/// <summary>
	/// Sentinel for "no previous sample". Euler z lies in [0, 360), so -1 is never a real reading.
	/// </summary>
	private float lastBodyAngle = -1;
	
	/**
	 * Unity methods
	 */
	
	// Use this for initialization
	void Start () {
		currentRank = ProgressManager.Instance.rank;
		
		body = GameObject.FindGameObjectWithTag(GameConstants.TAG_BODY);
		// The torso is required; Update and ShowGhost dereference it without checks.
		torsoTransform = body.transform.FindChild("Torso");
		
		// Limb joints are optional. A missing limb leaves its joint null, and Update's null checks
		// then block every acrobatic match.
		Transform limbT = body.transform.FindChild("ArmLeft");
		if (limbT != null) {
			leftArmJoint = limbT.GetComponent<HingeJoint2D>();
		}
		limbT = body.transform.FindChild("ArmRight");
		if (limbT != null) {
			rightArmJoint = limbT.GetComponent<HingeJoint2D>();
		}
		limbT = body.transform.FindChild("LegLeft");
		if (limbT != null) {
			leftLegJoint = limbT.GetComponent<HingeJoint2D>();
		}
		limbT = body.transform.FindChild("LegRight");
		if (limbT != null) {
			rightLegJoint = limbT.GetComponent<HingeJoint2D>();
		}
		
		// Must run after body is cached, and needs acrobaticGhostMaterial assigned in the editor.
		PrepareGhost();
	}
	
	private void PrepareGhost() {
		// copy body
		GameObject ghostBody = Instantiate(body);
		
		// name the ghost body
		ghostBody.name = ACROBATICS_GHOST_NAME;
		
		// remove all unnecessary parts (block, whiplash, speed streaks...)
		List<GameObject> objectsToTrash = new List<GameObject>();
		// Indexing the clone with the original's child count works because Instantiate copies the
		// same children in the same order.
		for(int i = 0; i < body.transform.childCount; i++) {
			GameObject childGO = ghostBody.transform.GetChild(i).gameObject;
			if (childGO.name != "Face" && childGO.name != "Torso" && childGO.name != "ArmLeft" && childGO.name != "ArmRight" && childGO.name != "LegLeft" && childGO.name != "LegRight") {
				objectsToTrash.Add(childGO);
			}
		}
		foreach (GameObject go in objectsToTrash) {
			// Unparenting takes the child out of the hierarchy at once, while Destroy waits until
			// the end of the frame. FindChild and GetComponentsInChildren below therefore no
			// longer see these children.
			go.transform.parent = null;
			Destroy(go);
		}
		
		// make face a child of torso
		GameObject faceGO = ghostBody.transform.FindChild("Face").gameObject;
		faceGO.SetActive(true);
		// Parented to the torso so that copying the torso transform in ShowGhost also carries the
		// face.
		faceGO.transform.parent = ghostBody.transform.FindChild("Torso");
		
		// remove joints, scripts and other physics components, set material, layer and tag
		Component[] allComps = ghostBody.GetComponentsInChildren(typeof(Component));
		HingeJoint2D[] allJoints = ghostBody.GetComponentsInChildren<HingeJoint2D>();
		foreach (HingeJoint2D hinge in allJoints) {
			Destroy(hinge);
		}
		Rigidbody2D[] allRbs = ghostBody.GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D rb in allRbs) {
			// These bodies are also destroyed by the loop below, but only at the end of the frame,
			// so they are made kinematic first.
			rb.isKinematic = true;
		}
		foreach (Component comp in allComps) {
			// Layer 2 is Unity's built-in Ignore Raycast layer.
			comp.gameObject.layer = 2;
			comp.gameObject.tag = "Untagged";
			
			// keep only spriterenderer and transform, destroy the rest
			if (!(comp is SpriteRenderer) && !(comp is Transform)) {
				Destroy(comp);
			}
			else if (comp is SpriteRenderer) {
				((SpriteRenderer)comp).material = acrobaticGhostMaterial;
			}
		}

		// add ghost component
		ghostBody.AddComponent<GhostHighlight>();
		
		// create the new pool
		PoolManager.Instance.CreatePool(ghostBody, 5, true);
		// Only this scene instance is destroyed once the pool has been created from it.
		Destroy(ghostBody);
	}
	
	private void ShowGhost(int acrobaticIdx) {
		Acrobatic acrobatic = GameConstants.ACROBATICS[acrobaticIdx];
		// Spawned from the pool built in PrepareGhost, so PrepareGhost must already have run.
		GameObject ghostBody = PoolManager.Instance.SpawnObject(ACROBATICS_GHOST_NAME);
		
		// make ghost body follow exactly the actual body
		CopyTransform(body.transform, ghostBody.transform);
		// Only position and rotation are copied, so the ghost shows a still snapshot of the pose
		// at the moment of the match.
		CopyTransform(torsoTransform, ghostBody.transform.FindChild("Torso"));
		CopyTransform(leftArmJoint.transform, ghostBody.transform.FindChild("ArmLeft"));
		CopyTransform(rightArmJoint.transform, ghostBody.transform.FindChild("ArmRight"));
		CopyTransform(leftLegJoint.transform, ghostBody.transform.FindChild("LegLeft"));
		CopyTransform(rightLegJoint.transform, ghostBody.transform.FindChild("LegRight"));
		
		// add score plus text on screen
		long effectiveScore = GameData.Instance.AddToScore(acrobatic.score);
		GameData.Instance.IncrementNoCollisionStreak();
		CanvasManager.Instance.ShowScore(effectiveScore, acrobatic.description + "\n+{0}", torsoTransform.position + Vector3.down * 2.75f);
		
		// sound effect!
		SoundManager.Instance.PlaySFX(SoundManager.SFX_ACRO_DONE, 1f);
		ComboManager.Instance.ReportGoodie();
		ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ACROBATIC_COMPLETED, acrobatic.id);
		// Invoked by method name, so renaming PlayRandomCommentary silently breaks this call.
		Invoke("PlayRandomCommentary", 0.2f);
	}
	
	private static void CopyTransform(Transform src, Transform dst) {
		dst.position = src.position;
		dst.rotation = src.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerController.Instance.enabled) {
			// check relevant angles
			int currentAcrobaticIdx = -1;
			// Table order decides priority: the first unlocked acrobatic whose five angles all
			// match wins.
			for (int i = 0; i < GameConstants.ACROBATICS.Length; i++) {
				Acrobatic acrobatic = GameConstants.ACROBATICS[i];
				if (currentRank >= acrobatic.rank) {
					if (CompareAnglesWithTolerance(torsoTransform.rotation.eulerAngles.z, acrobatic.bodyAngle, BODY_TOLERANCE) &&
						leftArmJoint != null && CompareAnglesWithTolerance(leftArmJoint.jointAngle, acrobatic.leftArmAngle, LIMB_TOLERANCE) &&
						rightArmJoint != null && CompareAnglesWithTolerance(rightArmJoint.jointAngle, acrobatic.rightArmAngle, LIMB_TOLERANCE) &&
						leftLegJoint != null && CompareAnglesWithTolerance(leftLegJoint.jointAngle, acrobatic.leftLegAngle, LIMB_TOLERANCE) &&
						rightLegJoint != null && CompareAnglesWithTolerance(rightLegJoint.jointAngle, acrobatic.rightLegAngle, LIMB_TOLERANCE)
					) {
						currentAcrobaticIdx = i;
						break;
					}
				}
			}
			// Poses only count while hanging free. A pose held on attaching is not rewarded, and
			// lastAcrobaticShownIdx is left unchanged.
			if (currentAcrobaticIdx != -1 && lastAcrobaticShownIdx != currentAcrobaticIdx && PlayerController.Instance.attachedBlock == null) {
				ShowGhost(currentAcrobaticIdx);
				lastAcrobaticShownIdx = currentAcrobaticIdx;
			}
			
			// check if it has rotated 360º
			if (PlayerController.Instance.attachedBlock != null) {
				float absoluteBodyRotation = Mathf.Abs(incrementalBodyRotation);
				if (absoluteBodyRotation > 360f) {
					NotifySomersault(absoluteBodyRotation);
				}
				incrementalBodyRotation = 0;
				lastBodyAngle = -1f;
			}
			else {
				// update incremental rotation
				float currentBodyAngle = torsoTransform.rotation.eulerAngles.z;
				if (lastBodyAngle != -1f) {
					float deltaTurn = currentBodyAngle - lastBodyAngle;
					// Skips frames where the angle wraps around 0/360. For example, going from 359
					// to 1 gives a delta of -358, which is ignored instead of counted as almost a
					// full turn backwards.
					if (Mathf.Abs(deltaTurn) < 90f) {  // unreal turns
						incrementalBodyRotation += deltaTurn;
					}
				}
				lastBodyAngle = torsoTransform.rotation.eulerAngles.z;
			}
		}
	}
	
	private void NotifySomersault(float absoluteRotation) {
		// Integer division gives whole turns only. For example, 725 degrees gives 2 flips and 200
		// points.
		int somersaultCount = ((int)absoluteRotation)/360;
		
		long effectiveScore = GameData.Instance.AddToScore(somersaultCount * 100);
		GameData.Instance.IncrementNoCollisionStreak();
		CanvasManager.Instance.ShowScore(effectiveScore, somersaultCount + " FLIP COMPLETED\n+{0}", torsoTransform.position + Vector3.down * 3.5f);
		
		// sound effect!
		SoundManager.Instance.PlaySFX(SoundManager.SFX_ACRO_DONE, 1f);
		ComboManager.Instance.ReportGoodie();
		ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.SOMERSAULT_COMPLETED, somersaultCount);
		Invoke("PlayRandomCommentary", 0.2f);
	}

	private void PlayRandomCommentary() {
		// The integer Random.Range excludes its upper bound, so one of the four ids from
		// SFX_ACRO_GOOD to SFX_ACRO_GOOD+3 is played.
		SoundManager.Instance.PlayCommentary(SoundManager.SFX_ACRO_GOOD + Random.Range(0, 4), 1f);
	}
	
	private bool CompareAnglesWithTolerance(float angle, float limit, float tolerance) {
		// DeltaAngle returns the shortest signed difference. For angle 350 and limit 10 the gap is
		// 20: that passes the body tolerance of 45 but fails the limb tolerance of 10.
		if (Mathf.Abs(Mathf.DeltaAngle(angle, limit)) < tolerance) { return true; }
		return false;
	}
}
