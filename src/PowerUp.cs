using UnityEngine;

/// <summary>
/// A power-up of the run and the icon the power indicator shows for it.
/// </summary>
public class PowerUp {

	public enum Type { BOOST, COIN_MAGNET }

	public Type type;
	public Sprite sprite;
}
