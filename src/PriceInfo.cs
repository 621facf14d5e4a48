/*
 * Writes a ready-formatted price string into the child "Value" text label found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceInfo : MonoBehaviour
{

		private Text priceText;
		
		void Awake ()
		{
				priceText = transform.FindChild ("Value").GetComponent<Text> ();
		}
		
		public void UpdateInfo (string price)
		{
				priceText.text = price;
		}
}
