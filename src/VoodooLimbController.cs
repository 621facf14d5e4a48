/*
 * Mirrors damage on one player limb in a sprite: each hit flashes red and fades over half a second
 * to a base color that grows redder as hit points fall, and a limb at zero hit points is hidden.
 */
using UnityEngine;

public class VoodooLimbController : MonoBehaviour {
    static Color NORMAL_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    static Color FLASH_COLOR = new Color(1.0f, 0.0f, 0.0f, 1.0f);

    public SpriteRenderer sprite;
    
    private Color currentColor;
    private Color baseColor = NORMAL_COLOR;

    private PlayerController playerController;

    private LimbController limb;
    private int initialHitPoints;

    /// <summary>
    /// In seconds, since it is compared with Time.time.
    /// </summary>
    private const float FLASH_TIME = 0.5f;
    private float hitTime;

    private bool hidden;

    void Awake() {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Start() {
        // The limb is the child of the player's body that has this object's name; its hit points
        // at Start become the full-health reference.
        limb = PlayerController.Instance.GetBody().transform.FindChild(name).GetComponent<LimbController>();
        initialHitPoints = limb.hitPoints;

        baseColor = NORMAL_COLOR;

        hidden = false;
    }

    void Update() {
        float timePassed = Time.time - hitTime;
        float flashProgress = timePassed / FLASH_TIME;
        // Recolors only while the flash is running and the sprite is not hidden.
        if (!hidden && flashProgress <= 1) {
            currentColor = Color.Lerp(FLASH_COLOR, baseColor, flashProgress);
            sprite.material.SetColor("_Color", currentColor);
        }
    }

    public void Hit() {
        // Hit reads limb.hitPoints, so the limb must already be updated; at zero the material's
        // _Cutoff is set to 0 and recoloring stops.
        if (limb.hitPoints == 0) {
            sprite.material.SetFloat("_Cutoff", 0);
            hidden = true;
        } else {
            currentColor = FLASH_COLOR;
            hitTime = Time.time;

            // The float cast avoids integer division; with 4 initial hit points and 1 left, the
            // base color sits 75% of the way to red.
            baseColor = Color.Lerp(NORMAL_COLOR, FLASH_COLOR, 1.0f - (float) limb.hitPoints / initialHitPoints);
        }
    }

    public LimbController GetLimb() {
        return limb;
    }
}
