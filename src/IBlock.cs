using UnityEngine;

/// <summary>
/// Something the harpoon can hook and the player can hang from.
/// </summary>
public interface IBlock {

	void Attach(Collision2D collision, LimbController shootingGun);
	void Detach();
	bool IsAlreadyAttached();
	void Highlight(bool highlight);
	bool HurtsPlayer();
	/// <summary>Called from the pool when spawned.</summary>
	void Reset();
}
