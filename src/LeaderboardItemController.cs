/*
 * Fills one leaderboard row with a highlight for the player's own row, the position, the first
 * name only, the score and an avatar. The avatar starts fully transparent and turns opaque white
 * only when SetPicture receives a sprite. That sprite comes either at once from the built-in
 * photos or later from the profile-picture callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItemController : MonoBehaviour {

    private RectTransform rectTransform;
    private Image highlightImage;
    private Image avatarImage;
    private Text positionText;
    private Text nameText;
    private Text scoreText;
    private Color disabledColor = new Color(1f, 1f, 1f, 0f);

	void Awake () {
        rectTransform = GetComponent<RectTransform>();
        highlightImage = transform.FindChild("Highlight").GetComponent<Image>();
        positionText = transform.FindChild("Position").GetComponent<Text>();
        avatarImage = transform.FindChild("Image").GetComponent<Image>();
        nameText = transform.FindChild("Name").GetComponent<Text>();
        scoreText = transform.FindChild("Score").GetComponent<Text>();
        avatarImage.color = disabledColor;
	}

    public void SetData(int pos, string name, string facebookId, long score, int photoId, bool isPlayer) {
        highlightImage.enabled = isPlayer;

        // photoId -1 means there is no built-in photo. A non-empty id starts an asynchronous
        // picture load; otherwise an integer Random.Range picks an index from 0 to count minus 1.
        if(photoId == -1) {
            if(!Util.IsEmpty(facebookId)) {
                FacebookManager.Instance.LoadProfilePicture(facebookId, (profileSprite) => {
                    SetPicture(profileSprite);
                });
            } else {
                SetPicture(SharedResourceManager.Instance.photoSprites[Random.Range(0, GameConstants.PLAYER_PROFILE_PICTURES_COUNT)]);
            }
        } else {
            SetPicture(SharedResourceManager.Instance.photoSprites[photoId]);
        }

        positionText.text = "" + pos;
        string onlyFirstName = name;
        // Only the text before the first space is kept; for example, "Red Fox" shows as "Red", and
        // a name without spaces is shown whole.
        if(onlyFirstName.IndexOf(" ") != -1) {
            onlyFirstName = onlyFirstName.Split(' ')[0];
        }
        nameText.text = onlyFirstName;
        scoreText.text = "" + score;
    }

    void SetPicture(Sprite pictureSprite) {
        avatarImage.sprite = pictureSprite;
        avatarImage.color = Color.white;
    }
}
