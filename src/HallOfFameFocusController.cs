/*
 * Attached to each item in the trash gallery, it treats the item as selected while its world x is
 * within 0.75 of the origin. On becoming selected it moves its sprites to the Targets sorting
 * layer, plays a selection sound and grows toward maxScale at scaleSpeed per second. After half a
 * second at full size it fills the shared panel texts with the item's details, once per selection.
 * Leaving the centre reverses this: the sprites go back to Bodies, the share button is disabled,
 * the timers reset and the item shrinks to minScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallOfFameFocusController : MonoBehaviour {

    public string objectName;
    public float minScale;
    public float maxScale;
    public float scaleSpeed = 2.5f;

    private bool selected;
    private float selectedTime;
    private bool notifiedSelection;

    private Text titleText;
    private Text descriptionText;
    private Text hurtsText;
    private Text pointsText;

    private TargetProperties targetProperties;
    private Button shareButton;

    void Awake() {
        targetProperties = GetComponent<TargetProperties>();
    }

    void Start() {
        // Panel texts and the share button are looked up by absolute scene paths, so those objects
        // must exist when Start runs.
        titleText = GameObject.Find("/Canvas/Panel/Title").GetComponent<Text>();
        descriptionText = GameObject.Find("/Canvas/Panel/Description").GetComponent<Text>();
        hurtsText = GameObject.Find("/Canvas/Panel/Hurts").GetComponent<Text>();
        pointsText = GameObject.Find("/Canvas/Panel/Points").GetComponent<Text>();
        shareButton = GameObject.Find("/Canvas/BtnShare").GetComponent<Button>();
    }

    void Update() {
        // Selection window is |x| < 0.75, e.g. x = 0.6 selects the item and x = -0.8 does not.
        if (Mathf.Abs(transform.position.x) < 0.75f) {
            // selected
            if (!selected) {
                BringForward(true);
                selected = true;

                SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_CHANGE_SELECTION, 1f);
            }
            // Scale is checked on x only but set equally on all axes, and the clamp stops
            // overshoot, e.g. at 0.95 with a 0.1 step it lands exactly on maxScale 1.0.
            if (transform.localScale.x < maxScale) {
                // scale up
                float scaleChange = Time.deltaTime * scaleSpeed;
                transform.localScale += Vector3.one * scaleChange;
                if (transform.localScale.x > maxScale) {
                    transform.localScale = Vector3.one * maxScale;
                }
            }
            else {
                // notify selection only once
                selectedTime += Time.deltaTime;
                // selectedTime only counts once full size is reached, so the details appear 0.5 s
                // after the item stops growing. notifiedSelection limits this block to one run per
                // selection.
                if (!notifiedSelection && selectedTime > 0.5f) {
                    notifiedSelection = true;
                    // Only collected items turn the share button on; uncollected ones show
                    // Unknown.
                    if (targetProperties.collected) {
                        titleText.text = targetProperties.title;
                        descriptionText.text = targetProperties.description;
                        hurtsText.text = targetProperties.hurtsPlayer ? "HURTS" : string.Empty;
                        shareButton.interactable = true;
                    }
                    else {
                        titleText.text = "Unknown";
                        descriptionText.text = "Unknown";
                        hurtsText.text = string.Empty;
                    }
                    // Items with a BonusTarget component show their points as a gain in yellow,
                    // others as a loss in red, e.g. 5 points shows "-5 pts". Zero or fewer points
                    // hides the text.
                    if (targetProperties.points > 0) {
                        pointsText.gameObject.SetActive(true);
                        if (GetComponent<BonusTarget>() != null) {
                            pointsText.text = string.Format("{0} pts", targetProperties.points);
                            pointsText.color = GameConstants.COLOR_YELLOW_WASTE_IN_SPACE;
                        }
                        else {
                            pointsText.text = string.Format("-{0} pts", targetProperties.points);
                            pointsText.color = GameConstants.COLOR_RED_WASTE_IN_SPACE;
                        }
                    }
                    else {
                        pointsText.gameObject.SetActive(false);
                    }
                    SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_GENERIC_FADEIN, 1f);
                }
            }
            // Moves the selected item to z = -1 each frame, in front of unselected items, which
            // are kept at z = 0.
            transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        }
        else {
            // not selected
            if (selected) {
                BringForward(false);
                selected = false;
                shareButton.interactable = false;
            }
            // Reset on every unselected frame, so a reselected item waits the full 0.5 s and fills
            // the panel again.
            selectedTime = 0;
            notifiedSelection = false;
            if (transform.localScale.x > minScale) {
                float scaleChange = Time.deltaTime * scaleSpeed;
                transform.localScale -= Vector3.one * scaleChange;
                if (transform.localScale.x < minScale) {
                    transform.localScale = Vector3.one * minScale;
                }
            }
            transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
        }
    }

    private void BringForward(bool forward) {
        // GetComponentsInChildren includes this object's own SpriteRenderer as well as those of
        // its children.
        SpriteRenderer[] renderers = transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers) {
            if (forward) {
                renderer.sortingLayerName = "Targets";
            }
            else {
                renderer.sortingLayerName = "Bodies";
            }
        }
    }

}
