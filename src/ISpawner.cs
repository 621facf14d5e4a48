/// <summary>
/// Lays out blocks from a starting block; Update returns the block the next spawner starts from
/// once this one is done, else null.
/// </summary>
public interface ISpawner {

	void Start(BlockPositionController startingBlock);
	void Stop();
	BlockPositionController Update();
}
