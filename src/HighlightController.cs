/*
 * Shows one gravity hat or character in a showcase, hanging it from a DistanceJoint2D child called
 * Hanger that Start detaches from its UI parent. HighlightGravityHat and HighlightCharacter each
 * hide the other kind's info panel, place the hanger and create the object. Each then fills the
 * info panel and bonus-coins text from the object's properties, moves its renderers to the
 * highlight sorting layer and sets highlighted. A character is joined to the hanger directly
 * through its Face body. For gravity hats, Update keeps looking for an object tagged as the prize
 * and connects the first reference point of its UnityJellySprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightController : MonoBehaviour {

    private GravityHatInfo gravityHatInfo;
    private CharacterInfo characterInfo;
    private Text coinsText;

    private DistanceJoint2D hanger;
    private bool highlighted;

    void Awake() {
        hanger = transform.FindChild("Hanger").GetComponent<DistanceJoint2D>();
        gravityHatInfo = transform.FindChild("GravityHatInfo").GetComponent<GravityHatInfo>();
        characterInfo = transform.FindChild("CharacterInfo").GetComponent<CharacterInfo>();
        coinsText = transform.FindChild("Coins").GetComponent<Text>();
    }

	// Use this for initialization
	void Start () {
        // detach from UI parent so it can move about
        hanger.transform.parent = null; 
	}
	
	// Update is called once per frame
	void Update () {
        // trying to grab the prize until it is grabbed
        if (highlighted && hanger.connectedBody == null) {
            // Searched every frame until the joint has a connected body, because the prize may not
            // exist yet; a null result simply retries on the next frame.
            GameObject prize = GameObject.FindGameObjectWithTag(GameConstants.TAG_PRIZE);
            if (prize != null) {
                // The joint hangs from the jelly's first reference point body rather than from the
                // jelly object itself.
                hanger.connectedBody = prize.GetComponent<UnityJellySprite>().ReferencePoints[0].Body2D;
            }
        }
	}

    public void HighlightGravityHat(string name) {
        characterInfo.gameObject.SetActive(false);
        hanger.transform.position = new Vector2(0, 3);
        GameObject gravityHat = PrizeUtils.CreateGravityHat(CharactersResourceManager.Instance.gravityHatsPrefabs[name], 1f, Vector3.up, Vector3.forward);
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gravityHat.layer = 2;
        GravityHatProperties properties = gravityHat.GetComponent<GravityHatProperties>();
        gravityHatInfo.UpdateInfo(properties.boostDuration, properties.gunRechargeSpeed);
        // The bonus label is shown only for a positive bonus; concatenating with an empty string
        // turns the number into text.
        coinsText.gameObject.SetActive(properties.purchaseBonusCoins > 0);
        coinsText.text = string.Empty + properties.purchaseBonusCoins;
        MeshRenderer gravityHatRenderer = gravityHat.GetComponent<MeshRenderer>();
        gravityHatRenderer.sortingLayerName = GameConstants.SORTING_LAYER_HIGHLIGHT;
        SpriteRenderer[] spriteRenderers = gravityHat.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in spriteRenderers) {
            renderer.sortingLayerName = GameConstants.SORTING_LAYER_HIGHLIGHT;
        }
        // The hat hangs one unit above the hanger's connection point, while characters use half a
        // unit.
        hanger.connectedAnchor = Vector2.up * 1f;
        highlighted = true;
    }

    public void HighlightCharacter(string name) {
        gravityHatInfo.gameObject.SetActive(false);
        hanger.transform.position = new Vector2(0, 4);
        GameObject character = PrizeUtils.CreateMan(CharactersResourceManager.Instance.menPrefabs[name], Vector3.up * 2, Vector3.forward);
        CharacterProperties properties = character.GetComponent<CharacterProperties>();
        characterInfo.UpdateInfo(properties.description, properties.gunHitPoints, properties.gunAmmo);
        coinsText.gameObject.SetActive(properties.purchaseBonusCoins > 0);
        coinsText.text = string.Empty + properties.purchaseBonusCoins;
        SpriteRenderer[] renderers = character.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers) {
            renderer.sortingLayerName = GameConstants.SORTING_LAYER_HIGHLIGHT;
            renderer.gameObject.layer = 2;
        }
        // Connecting here makes Update skip its prize search, since connectedBody is no longer
        // null.
        hanger.connectedBody = character.transform.FindChild("Face").GetComponent<Rigidbody2D>();
        hanger.connectedAnchor = Vector2.up * 0.5f;
        character.transform.localScale = Vector3.one;
        highlighted = true;
    }

}
