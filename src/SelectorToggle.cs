/*
 * Button handler that switches between character and gravity hat selection. Each Toggle call swaps
 * the button sprite, sets the matching SelectionCanvasManager state, plays a sound, fires the
 * monkey button's "Press" animation and forwards the toggle to the TV.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectorToggle : MonoBehaviour
{
		public bool toggle;
		public Sprite explorersSprite;
		public Sprite gravityHatsSprite;
		private Image buttonImage;
		private Animator monkeyAnimator;

		private TVController tvController;

		void Awake ()
		{
				buttonImage = GetComponent<Image> ();
				tvController = GameObject.Find ("/TV").GetComponent<TVController> ();
				monkeyAnimator = GameObject.Find ("/LoungeHall").transform.FindChild ("MonkeyButton").GetComponent<Animator> ();
		}

		public void Toggle ()
		{
				// true means gravity hat selection; the first press flips whatever value the
				// inspector set.
				toggle = !toggle;
				if (toggle) {
						buttonImage.sprite = gravityHatsSprite;
						SelectionCanvasManager.Instance.ChangeState (SelectionCanvasManager.SelectionCanvasState.GRAVITY_HAT_SELECTION);
						SoundManager.Instance.PlayMenuSFX (SoundManager.SFX_MENU_TOGGLE_OFF, 0.8f);
				} else {
						buttonImage.sprite = explorersSprite;
						SelectionCanvasManager.Instance.ChangeState (SelectionCanvasManager.SelectionCanvasState.CHARACTER_SELECTION);
						SoundManager.Instance.PlayMenuSFX (SoundManager.SFX_MENU_TOGGLE_ON, 0.8f);
				}
				monkeyAnimator.SetTrigger ("Press");
				
				tvController.Toggle ();
	    }
	
}
