/*
 * Shows a gravity hat's boost duration and recharge speed in two child text labels found in Awake.
 * UpdateInfo must only be called after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravityHatInfo : MonoBehaviour
{

		private Text rechargeText;
		private Text boostText;

		void Awake ()
		{
				rechargeText = transform.FindChild ("RechargeValue").GetComponent<Text> ();
				boostText = transform.FindChild ("BoostValue").GetComponent<Text> ();
		}

		public void UpdateInfo (int boostDuration, int rechargeSpeed)
		{
				boostText.text = string.Empty + boostDuration;
				rechargeText.text = string.Empty + rechargeSpeed;
		}
}
