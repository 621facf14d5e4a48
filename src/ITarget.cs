/// <summary>
/// Something the gun can shoot.
/// </summary>
public interface ITarget {

	void ApplyDamage(float damage);
	bool HurtsPlayer();
	void Despawn();
	/// <summary>Called from the pool when spawned.</summary>
	void Reset();
}
