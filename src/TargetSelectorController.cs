/*
 * Builds the trash gallery in Awake. Each prefab in TargetsResourceManager is instantiated and
 * marked collected if its id is in ProgressManager's collected set. Its target logic and collider
 * are disabled, and it is hung from the Hanger body by a hinge joint, with items 1.5 units apart.
 * Each instance gets a HallOfFameFocusController for its zoom and details, and uncollected items
 * get the shared shape material. Finally the HangerController bounds are set so the row can be
 * scrolled across its whole width.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetSelectorController : MonoBehaviour {

    private Rigidbody2D hanger;
    private bool hanged;
    private float spaceBetween = 1.5f;

    private List<GameObject> targets = new List<GameObject>();

    void Awake() {
        // configure behaviour of trash carrier
        GameObject hangerObject = gameObject.transform.FindChild("Hanger").gameObject;
        hanger = hangerObject.GetComponent<Rigidbody2D>();
        HangerController hangerController = hanger.GetComponent<HangerController>();

        // build objects
        int index = 0;
        foreach (GameObject target in TargetsResourceManager.Instance.targetsPrefabs.Values) {
            GameObject instance = Instantiate(target);
            int id = instance.GetComponent<TargetProperties>().id;
            // Stores the collected flag on the instance, which HallOfFameFocusController reads to
            // choose between real details and Unknown.
            bool collected = instance.GetComponent<TargetProperties>().collected = ProgressManager.Instance.collectedTargets.Contains(id);

            // disable unwanted logic
            ((MonoBehaviour) instance.GetComponent(typeof (ITarget))).enabled = false; // disable target logic
            ((Collider2D) instance.GetComponent(typeof (Collider2D))).enabled = false; // disable target collider

            // Unit mass and frozen rotation keep each hanging item upright under its hinge.
            Rigidbody2D rb2D = instance.GetComponent<Rigidbody2D>();
            rb2D.mass = 1f;
            rb2D.freezeRotation = true;
            // Layer 5 is Unity's built-in UI layer.
            instance.layer = 5; // do not collide with player

            HallOfFameFocusController controller = instance.AddComponent<HallOfFameFocusController>();
            controller.objectName = target.name;
            controller.minScale = 0.3f;
            controller.maxScale = 1.0f;
            controller.scaleSpeed = 7f;

            targets.Add(instance);

            // position
            instance.transform.position = new Vector3(index * spaceBetween, gameObject.transform.position.y - 2.3f, gameObject.transform.position.z);

            // build grasping component
            HingeJoint2D joint = instance.AddComponent<HingeJoint2D>();
            // The pin sits half a unit above the item and attaches to the hanger at the item's
            // offset, e.g. index 3 attaches 4.5 units to the right.
            joint.anchor = Vector2.up * 0.5f;
            joint.connectedBody = hanger;
            joint.connectedAnchor = Vector2.right * (index * spaceBetween);

            if (!collected) {
                // shape shader for uncollected elements
                SetShapeShader(instance);
            }

            index++;
        }

        // With n items the row spans 0 to (n-1)*1.5, so the left bound is its negative, e.g. 5
        // items give -6. The hanger is also shifted one unit left.
        hangerController.leftBound = -index * spaceBetween + spaceBetween;
        hangerController.transform.position -= Vector3.right;
        hangerController.rightBound = 0;
    }
    
    private void SetShapeShader(GameObject target) {
        SpriteRenderer[] spriteRenderers = target.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in spriteRenderers) {
            // sharedMaterial assigns the shared material asset directly instead of creating a
            // per-renderer material copy.
            spriteRenderer.sharedMaterial = TargetsResourceManager.Instance.spriteShapeMaterial;
        }
    }

}
