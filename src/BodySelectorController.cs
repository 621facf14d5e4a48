/*
 * Builds a horizontal row of character previews that hang from a physics body called "Hanger", one
 * per character prefab, spaced 1.5 units apart. Each preview is static art: its gloves and boots
 * are hidden, its limb and body scripts are off, and its face is pinned to the hanger by a hinge.
 * Characters that are not available are drawn with a grayscale material. Start then sets the
 * hanger's scroll bounds and shifts the hanger by the current character's slot, and SelectDefault
 * later restores that same offset.
 */
using UnityEngine;

public class BodySelectorController : MonoBehaviour {

    private static float spaceBetween = 1.5f;

    private HangerController hangerController;
    private Rigidbody2D hanger;
    /// <summary>
    /// Slot index of the current character, stored as a float for position maths; it stays 0 if no
    /// prefab name matches the current character name.
    /// </summary>
    private float defaultSelection;

	void Start () {
        GameObject hangerObject = gameObject.transform.FindChild("Hanger").gameObject;
        hanger = hangerObject.GetComponent<Rigidbody2D>();
        hangerController = hanger.GetComponent<HangerController>();

        int characterCounter = 0;
        int selectedCharacter = 0;
        // The enumeration order of Values fixes each character's slot, so characterCounter is both
        // the slot index and the position multiplier.
        foreach(GameObject characterPrefab in CharactersResourceManager.Instance.menPrefabs.Values) {
            if(SettingsManager.Instance.currentCharacterName == characterPrefab.name) {
                defaultSelection = selectedCharacter = characterCounter;
            }

            GameObject character = Instantiate(characterPrefab);
            CharacterProperties characterProperties = character.GetComponent<CharacterProperties>();
            // A character counts as available if it is a bonus or its store item is enabled; the
            // result is written to the instance's properties and also kept locally for the
            // grayscale step.
            bool itemEnabled = characterProperties.available = character.GetComponent<CharacterProperties>().bonus || StoreManager.Instance.IsItemEnabled(characterProperties.storeItemId);

            Transform leftGlove = character.transform.FindChild("GloveLeft");
            Transform rightGlove = character.transform.FindChild("GloveRight");
            Transform leftBoot = character.transform.FindChild("BootLeft");
            Transform rightBoot = character.transform.FindChild("BootRight");

            if(leftGlove != null) leftGlove.gameObject.SetActive(false);
            if(rightGlove != null) rightGlove.gameObject.SetActive(false);
            if(leftBoot != null) leftBoot.gameObject.SetActive(false);
            if(rightBoot != null) rightBoot.gameObject.SetActive(false);

            FocusController focusController = character.AddComponent<FocusController>();
            focusController.isAttachedToGravityHat = false;
            focusController.objectName = characterPrefab.name;
            focusController.minScale = 0.35f;
            focusController.maxScale = 0.8f;
            character.transform.parent = hanger.transform;
            // The slot x equals index times spacing; for example, the third character (index 2) is
            // placed at x = 3.
            character.transform.position = new Vector3(characterCounter * spaceBetween, gameObject.transform.position.y, gameObject.transform.position.z);

            GameObject characterFace = character.transform.FindChild("Face").gameObject;
            GameObject characterBody = character.transform.FindChild("Torso").gameObject;

            characterFace.SetActive(true);

            // Face
            HingeJoint2D faceHinge = characterFace.gameObject.AddComponent<HingeJoint2D>();
            faceHinge.anchor = Vector2.up * 0.5f;
            faceHinge.connectedBody = hanger;
            // The connected anchor is in the hanger's local space, so each face hangs at its own
            // slot offset on the hanger.
            faceHinge.connectedAnchor = Vector2.right * (characterCounter * spaceBetween);

            // Body is hanging from the face, which hangs from the hanger
            characterBody.GetComponent<BodyController>().enabled = false;
            characterBody.GetComponent<HingeJoint2D>().enabled = false;

            // Gray scale if not available
            if(!itemEnabled) {
                foreach(SpriteRenderer sprite in character.GetComponentsInChildren<SpriteRenderer>()) {
                    // Only sprites with some visible alpha get the grayscale material; fully
                    // transparent sprites keep their own material.
                    if(sprite.color.a > 0f) {
                        sprite.material = CharactersResourceManager.Instance.spriteGrayscaleMaterial;
                    }
                }
            }

            // Disable physics
            LimbController[] bodyLimbs = character.GetComponentsInChildren<LimbController>();
            foreach(LimbController limb in bodyLimbs) {
                limb.enabled = false;
            }

            characterCounter++;
        }
        // Example with 4 characters: leftBound = -6 + 1.5 = -4.5, which lets the hanger slide left
        // until the last slot (x = 4.5) is where the first slot started; rightBound 0 is the other
        // end.
        hangerController.leftBound = -characterCounter * spaceBetween + spaceBetween;
        // Moves the hanger left by the selected slot's offset; for example, index 2 moves it 3
        // units.
        hangerController.transform.position -= Vector3.right * (selectedCharacter * spaceBetween);
        hangerController.rightBound = 0f;
	}

    public void SelectDefault() {
        // Unlike Start, this sets x absolutely instead of subtracting from the current position;
        // with default index 2, x becomes -3.
        hangerController.transform.position = new Vector3(-(defaultSelection * spaceBetween), hangerController.transform.position.y, hangerController.transform.position.z);
    }
}
