/*
 * Tags a machine prize with its item name, store id, kind and bonus flag.
 */
using UnityEngine;

public class PrizeProperties : MonoBehaviour { 
    
    public string goName;
    public string storeId;
    public bool isGravityHat;
	public bool isBonus;
}
