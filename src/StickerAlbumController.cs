/*
 * Holds the sticker sprites that StickerController reads from its parent by acrobatic id minus
 * one.
 */
using UnityEngine;

public class StickerAlbumController : MonoBehaviour {
	public Sprite[] stickerSprites;
}
