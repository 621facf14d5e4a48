/*
 * Shows a scaled preview of the chosen character wearing the chosen gravity hat. UpdateGravityHat
 * and UpdateCharacter compare the names in SettingsManager with the last ones built. Only on a
 * change do they destroy the old instance, instantiate the new prefab, move it to the projected
 * sorting layer, gray it out if unavailable and place it. Each rebuild retriggers the lights and
 * refreshes the summary polygon, which needs both objects. Update later hangs the hat from the
 * projector joint once its jelly points exist, and links the torso to the hat at that moment.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ProjectorController : MonoBehaviour
{

		/// <summary>
		/// The hat scale is also applied to the torso anchor's y in ConfigTorsoJoint, so the joint
		/// matches the shrunken hat.
		/// </summary>
		static float PROJECTOR_GHAT_SCALE = 0.42f;
		static float PROJECTOR_BODY_SCALE = 0.49f;

		private string gravityHatName;
		private string characterName;

		private GameObject gravityHat;
		private GameObject character;

		private DistanceJoint2D hangerJoint;

		private Animator monkeyLight;
		private Animator projectorLight;

		private UIPolygon summaryGraph;

		// Use this for initialization
		void Awake ()
		{
				hangerJoint = transform.FindChild ("SelectedHanger").gameObject.GetComponent<DistanceJoint2D> ();

				var loungeHall = GameObject.Find ("/LoungeHall").transform;

				monkeyLight = loungeHall.FindChild ("MonkeyLight").GetComponent<Animator> ();
				projectorLight = transform.FindChild ("ProjectorLight").GetComponent<Animator> ();

				summaryGraph = GameObject.Find ("/Canvas/Summary/Graph").GetComponent<UIPolygon> ();
		}
	
		// Use this for initialization
		void Start ()
		{
				// Only the hat is built at start. The character appears on the first
				// UpdateCharacter call, and the graph waits until both exist.
				UpdateGravityHat ();
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Set hanger on TUNEL
				if (hangerJoint.connectedBody == null && gravityHat != null) {
						var jelly = gravityHat.GetComponent<UnityJellySprite> ();
						if (jelly != null && jelly.ReferencePoints != null) {
								// Reference point 3 of the hat is the hanging point, while
								// ConfigTorsoJoint attaches the torso to point 0.
								hangerJoint.connectedBody = jelly.ReferencePoints [3].Body2D;
								
								if (character != null) {
										// A character built before the new hat's points existed
										// gets its torso rewired here.
										var torsoHingeJointBeforeFix = character.transform.FindChild ("Torso").gameObject.GetComponent<HingeJoint2D> ();
										ConfigTorsoJoint (torsoHingeJointBeforeFix);
								}
						}
				}
		}

		public void UpdateGravityHat ()
		{
				if (gravityHatName != SettingsManager.Instance.currentGravityHatName) { // UPDATE GRAVITY HAT
						gravityHatName = SettingsManager.Instance.currentGravityHatName;
						if (gravityHat != null) {
								// Clearing the joint before destroying the hat makes Update hook
								// the next hat.
								hangerJoint.connectedBody = null;
								Destroy (gravityHat);
						}
			
						var gravityHatPrefab = CharactersResourceManager.Instance.gravityHatsPrefabs [gravityHatName];
						gravityHat = Instantiate (gravityHatPrefab);
						gravityHat.GetComponent<GravityHatController> ().enabled = false;
						GravityHatProperties properties = gravityHat.GetComponent<GravityHatProperties> ();
						// GameConstants.ENABLE_ALL forces every hat to show as available in the
						// preview.
						bool available = properties.available = GameConstants.ENABLE_ALL || properties.bonus || StoreManager.Instance.IsItemEnabled (properties.storeItemId); 
			                          
						MeshRenderer outerRenderer = gravityHat.GetComponent<MeshRenderer> ();
						outerRenderer.sortingLayerName = GameConstants.SORTING_LAYER_PROJECTED;
						// Raising sortingOrder by 5 draws the hat above other sprites on the
						// projected layer.
						outerRenderer.sortingOrder += 5;
			
						var innerRenderers = gravityHat.transform.GetComponentsInChildren<SpriteRenderer> ();
						foreach (var innerRenderer in innerRenderers) {
								innerRenderer.sortingLayerName = GameConstants.SORTING_LAYER_PROJECTED;
								innerRenderer.sortingOrder += 5;
								if (!available) {
										innerRenderer.material.shader = Shader.Find ("Sprites/Grayscale");
								}
						}

						var uniJelly = gravityHat.GetComponent<UnityJellySprite> ();
						uniJelly.grayscale = !available;
						uniJelly.ScaleBetter (PROJECTOR_GHAT_SCALE);
		                    
						gravityHat.transform.position = new Vector3 (1.64f, 8f, gravityHat.transform.position.z);

						AnimateLights ();
						UpdateGraph ();
				}
		}

		public void UpdateCharacter ()
		{
				// UpdateGravityHat uses the same name check, so calling either method again with
				// an unchanged setting does nothing.
				if (characterName != SettingsManager.Instance.currentCharacterName) { // UPDATE CHARACTER
						characterName = SettingsManager.Instance.currentCharacterName;
						if (character != null) {
								Destroy (character);
						}
			
						var legoMan = CharactersResourceManager.Instance.menPrefabs [characterName];
						character = Instantiate (legoMan);
			
						CharacterProperties properties = character.GetComponent<CharacterProperties> ();
						bool available = properties.available = GameConstants.ENABLE_ALL || properties.bonus || StoreManager.Instance.IsItemEnabled (properties.storeItemId); 

						// Get spare members
						var gloveLeft = character.transform.FindChild ("GloveLeft");
						var gloveRight = character.transform.FindChild ("GloveRight");
						var bootLeft = character.transform.FindChild ("BootLeft");
						var bootRight = character.transform.FindChild ("BootRight");
						
						// Hide spare members
						if (gloveLeft != null)
								gloveLeft.gameObject.SetActive (false);
						if (gloveRight != null)
								gloveRight.gameObject.SetActive (false);
						if (bootLeft != null)
								bootLeft.gameObject.SetActive (false);
						if (bootRight != null)
								bootRight.gameObject.SetActive (false);
			
						character.transform.position = new Vector3 (1.64f, 6.4f, gameObject.transform.position.z);
						character.transform.localScale = Vector3.one * PROJECTOR_BODY_SCALE;
			
						var renderers = character.GetComponentsInChildren<SpriteRenderer> ();
						foreach (var renderer in renderers) {
								renderer.sortingLayerName = GameConstants.SORTING_LAYER_PROJECTED;
								if (!available) {
										// Fully transparent sprites keep their shader.
										if (renderer.color.a > 0) {
												renderer.material.shader = Shader.Find ("Sprites/Grayscale");
										}
								}
						}
						var controllers = character.GetComponentsInChildren<LimbController> ();
						foreach (var controller in controllers) {
								// Limb and body controllers are disabled so their logic does not
								// run on the preview figure.
								controller.enabled = false;
						}

						var face = character.transform.FindChild ("Face").gameObject;
						var torso = character.transform.FindChild ("Torso").gameObject;

						face.SetActive (false);
						torso.GetComponent<BodyController> ().enabled = false;

						var torsoHingeJointAfterFix = torso.GetComponent<HingeJoint2D> ();
						// This relies on a hat already existing, which Start ensures by building
						// one first.
						ConfigTorsoJoint (torsoHingeJointAfterFix);

						AnimateLights ();
						UpdateGraph ();
				}
		}

		// Update Graph summary
		private void UpdateGraph ()
		{
				if (gravityHat != null && character != null) {
						var gravityHatProperties = gravityHat.GetComponent<GravityHatProperties> ();
						var characterProperties = character.GetComponent<CharacterProperties> ();

						// Each stat is divided by 5, so a stat of 5 reaches distance 1. Vertex 3
						// averages all four stats over 20; for example, 4+3+2+5 = 14 gives 0.7.
						summaryGraph.VerticesDistances [0] = (characterProperties.gunHitPoints / 5f);
						summaryGraph.VerticesDistances [1] = (gravityHatProperties.gunRechargeSpeed / 5f);
						summaryGraph.VerticesDistances [2] = (gravityHatProperties.boostDuration / 5f);
						summaryGraph.VerticesDistances [3] = (characterProperties.gunHitPoints + gravityHatProperties.gunRechargeSpeed + gravityHatProperties.boostDuration + characterProperties.gunAmmo) / 20f;
						summaryGraph.VerticesDistances [4] = (characterProperties.gunAmmo / 5f);

						// Marks the polygon so the UI rebuilds its mesh with the new distances.
						summaryGraph.SetVerticesDirty ();
				}
		}

		// Set Body and hat joints
		private void ConfigTorsoJoint (HingeJoint2D torsoHingeJoint)
		{
				torsoHingeJoint.connectedBody = gravityHat.GetComponent<UnityJellySprite> ().ReferencePoints [0].Body2D;
				torsoHingeJoint.connectedAnchor = gravityHat.GetComponent<GravityHatProperties> ().bodyAnchorPoint;
				// Only y is scaled to the projector size: an anchor y of -2 becomes -0.84, while x
				// is kept.
				torsoHingeJoint.connectedAnchor = new Vector2 (torsoHingeJoint.connectedAnchor.x, torsoHingeJoint.connectedAnchor.y * PROJECTOR_GHAT_SCALE);

				GameObject face = character.transform.FindChild ("Face").gameObject;
				bool hideBodyFace = gravityHat.GetComponent<GravityHatProperties> ().hideBodyFace;
				face.SetActive (!hideBodyFace);
				var faceHingeJoint = face.GetComponent<HingeJoint2D> ();
				// Zero limits hold the face at a fixed angle while it is shown; limits are
				// switched off when the hat hides the face.
				faceHingeJoint.limits = new JointAngleLimits2D{ max = 0, min = 0 };
				faceHingeJoint.useLimits = !hideBodyFace;
		}

		private void AnimateLights ()
		{
				// Both the lounge and projector lights receive the same trigger on every rebuild.
				monkeyLight.SetTrigger ("TurnOffLight");
				projectorLight.SetTrigger ("TurnOffLight");
		}
}
