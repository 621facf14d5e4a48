/*
 * Builds the sticker album, with one place per acrobatic pose, and plays through collecting two
 * poses, then reads which places show a sticker. Every place gets number, name and unlock-rank
 * texts plus a hidden collected button, and its StickerController is given the pose id. Play
 * indexes ACROBATICS by id minus one, which relies on ids counting from 1 in array order.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>AcroStickerAlbum: one sticker place per acrobatic pose; a collected pose shows its
	/// sticker, the others their number, name and the rank that unlocks them.</summary>
	public static class StickerAlbumScene
	{
		public static void Build()
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			Transform canvas = Make.Canvas();
			GameObject album = Make.Ui("Album", canvas);
			Sprite[] stickers = new Sprite[GameConstants.ACROBATICS.Length];
			// Sprite i is named Sticker(i+1), so index 0 holds Sticker1.
			for (int i = 0; i < stickers.Length; i++) stickers[i] = Make.Sprite("Sticker" + (i + 1));
			album.AddComponent<StickerAlbumController>().stickerSprites = stickers;
			foreach (Acrobatic acrobatic in GameConstants.ACROBATICS)
			{
				Transform sticker = Make.Ui("Sticker" + acrobatic.id, album.transform).transform;
				Make.Text("Number", sticker);
				Make.Text("Name", sticker);
				Make.Text("UnlockRank", sticker);
				// Has no action and starts hidden; Play treats a place as collected when this
				// button is active.
				Make.Button("BtnCollected", sticker, null).gameObject.SetActive(false);
				sticker.gameObject.AddComponent<StickerController>().acrobaticId = acrobatic.id;
			}
			Make.Button("BtnBack", canvas, canvas.gameObject.AddComponent<MenuButtonsController>().MenuClicked);
		}

		public static void Play()
		{
			foreach (int id in new[] { 1, 3 })
			{
				// Poses 1 and 3 are reported before the album is loaded again, so the rebuilt
				// places can reflect them.
				ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ACROBATIC_COMPLETED, id);
				Host.Say(string.Format("(in a run, the player struck pose {0}, {1}: collected)", id, GameConstants.ACROBATICS[id - 1].description));
			}
			Host.Say("(the album is opened again)");
			Engine.LoadScene("AcroStickerAlbum");
			Host.Run(0.5f);
			foreach (StickerController sticker in Object.FindObjectsOfType<StickerController>())
			{
				Button collected = sticker.transform.Find("BtnCollected").GetComponent<Button>();
				// Only places with an active collected button are narrated; uncollected places
				// print nothing.
				if (collected.gameObject.activeSelf) Host.Say(string.Format("{0}: shows sticker {1}", sticker.name, collected.image.sprite.name));
			}
			Host.Tap("/Canvas/BtnBack");
			// Back leaves through the Loading scene, waiting up to 5 seconds.
			Host.RunUntil(() => Host.Scene == "Loading", 5);
		}
	}
}
