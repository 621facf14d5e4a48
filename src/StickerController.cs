/*
 * Fills one album slot. A collected acrobatic shows its sprite button. An uncollected one shows
 * its number, its description and, while it is still locked, the rank that unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerController : MonoBehaviour {
	public int acrobaticId;
	private Text number;
	private Text description;
	private Text unlockRank;
	private Button buttonImage;

	void Awake() {
		number = transform.FindChild ("Number").GetComponent<Text> ();
		description = transform.FindChild ("Name").GetComponent<Text> ();
		unlockRank = transform.FindChild ("UnlockRank").GetComponent<Text> ();
		buttonImage = transform.FindChild ("BtnCollected").GetComponent<Button> ();
	}

	void Start () {
		// Ids are 1-based, so id 1 reads index 0 of both the sprite array and ACROBATICS; an id of
		// 0 or less leaves the slot as authored.
		if (acrobaticId > 0) {
			if (ProgressManager.Instance.collectedAcrobatics.Contains (acrobaticId)) {
				buttonImage.image.sprite = GetComponentInParent<StickerAlbumController>().stickerSprites[acrobaticId - 1];
				buttonImage.gameObject.SetActive(true);
			} else {
				number.text = "" + acrobaticId;
				description.text = GameConstants.ACROBATICS[acrobaticId - 1].description;
				int unlockAcrobaticRank = GameConstants.ACROBATICS[acrobaticId - 1].rank;
				if (ProgressManager.Instance.rank >= unlockAcrobaticRank) {
					unlockRank.gameObject.SetActive(false);
				} else {
					// Ranks are stored 0-based and shown 1-based: a required rank of 4 reads
					// "UNLOCKS AT RANK 5", and a player at rank 4 or higher sees no label.
					unlockRank.text = string.Format("UNLOCKS AT RANK {0}", unlockAcrobaticRank + 1);
				}
			}
		}
	}
	
}
