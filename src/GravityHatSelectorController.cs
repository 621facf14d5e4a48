/*
 * Builds the gravity hat rail. In Awake it instantiates every hat prefab and lays them 1.5 units
 * apart along x below a draggable hanger. It gives each hat a FocusController, grays out
 * unavailable hats, and sets the hanger's drag bounds and starting offset so the saved hat is
 * centred. On the first Update it hinges each hat to the hanger body. Enabling or disabling this
 * component shows or hides the hats along with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GravityHatSelectorController : MonoBehaviour
{

		private HangerController hangerController;
		private Rigidbody2D hanger;
	
		static float spaceBetween = 1.5f;
		private List<GameObject> gravityHats = new List<GameObject> ();
	
		private bool hanged;

		private float defaultSelection;

		// Use this for initialization
		void Awake ()
		{
				var hangerPart = gameObject.transform.FindChild ("Hanger").gameObject;
				hanger = hangerPart.GetComponent<Rigidbody2D> ();
				hangerController = hanger.GetComponent<HangerController> ();
		
				int i = 0;

				int defaultSelectionIndex = 0;
				// defaultSelectionIndex stays 0 when no prefab name matches the saved hat, so the
				// first hat is centred.
				foreach (var hatPrefab in CharactersResourceManager.Instance.gravityHatsPrefabs.Values) {
						if (SettingsManager.Instance.currentGravityHatName == hatPrefab.name) {
								defaultSelection = defaultSelectionIndex = i;
						}
						var hatGo = Instantiate (hatPrefab);
						hatGo.GetComponent<GravityHatController> ().enabled = false;
						var properties = hatGo.GetComponent<GravityHatProperties> ();
						// Availability is written back into the properties so the hat's
						// FocusController reads the same value in its Start.
						bool available = properties.available = properties.bonus || StoreManager.Instance.IsItemEnabled (properties.storeItemId); 

						var focusController = hatGo.AddComponent<FocusController> ();
						focusController.isAttachedToGravityHat = true;
						focusController.objectName = hatPrefab.name;
						focusController.minScale = 0.3f;
						focusController.maxScale = 0.75f;
						focusController.scaleSpeed = 7f;

						gravityHats.Add (hatGo);
		
						var hatJelly = hatGo.GetComponent<UnityJellySprite> ();
						hatJelly.m_LockRotation = true;
						hatJelly.m_Drag = 10f;
		
						// Change position
						hatGo.transform.position = new Vector3 (i * spaceBetween, gameObject.transform.position.y - 2.3f, gameObject.transform.position.z);

						if (!available) {
								hatJelly.grayscale = true;
								SpriteRenderer[] hatRenderers = hatGo.GetComponentsInChildren<SpriteRenderer> ();
								foreach (var renderer in hatRenderers) {
										renderer.material.shader = Shader.Find ("Sprites/Grayscale");
								}
						}

						i++;
				}
		
				// The hanger can slide between -(n-1)·1.5 and 0, one spacing per hat; for example,
				// four hats give a range of -4.5 to 0.
				hangerController.leftBound = -i * spaceBetween + spaceBetween;
				hangerController.transform.position -= Vector3.right * (defaultSelectionIndex * spaceBetween);
				hangerController.rightBound = 0;
		
		}
	
		// Use this for initialization
		void Start ()
		{
		}
	
		private void Update ()
		{
				// Joint creation waits for the first Update, after every component's Start has
				// run, and happens only once.
				if (!hanged) {
						hanged = true;
		
						foreach (var hatGo in gravityHats) {
								var hat = hatGo.GetComponent<UnityJellySprite> ();
								var hatAnchor = hat.CentralPoint.GameObject.AddComponent<HingeJoint2D> ();
								hatAnchor.anchor = Vector2.up * 2f;
								hatAnchor.connectedBody = hanger;
								// Each hat is attached at its own x offset along the hanger, so it
								// keeps its rail position.
								hatAnchor.connectedAnchor = Vector2.right * hatGo.transform.localPosition.x;
						}
				}
		}
	
		private void OnEnable ()
		{
				foreach (var hatGo in gravityHats) {
						if (hatGo != null) {
								hatGo.SetActive (true);
						}
				}
		}
	
		private void OnDisable ()
		{
				foreach (var hatGo in gravityHats) {
						if (hatGo != null) {
								hatGo.SetActive (false);
						}
				}
		}
	
		public void SelectDefault ()
		{
				// Re-centres the saved hat; for example, defaultSelection 2 moves the hanger to x
				// = -3.
				hangerController.transform.position = new Vector3 (-(defaultSelection * spaceBetween), hangerController.transform.position.y, hangerController.transform.position.z);
		}
}
