/*
 * Places exactly one sponge-rock block near the player and reports itself finished at once, so the
 * next spawner can continue from that block.
 */
using UnityEngine;

// This spawner positions the first block under the player

public class FirstSpawner : DefaultSpawner {

	// CONSTRUCTORS
	public FirstSpawner() {
		blocksToSpawn = 1;
	}
	
	// OVERRIDES
	public override void Start(BlockPositionController startingBlock) { 
		lastSpawnedBlock = SpawnBlock(SpawnManager.Instance.spongeRockBlockNames[Random.Range(0, SpawnManager.Instance.spongeRockBlockNames.Count)],
		                              playerTransform.position - Vector3.up*7f - Vector3.right*2f).GetComponent<BlockPositionController>();
		blocksToSpawn = 0;
	}
	
	public override void Stop () {
	}
	
	public override BlockPositionController Update ()	 {
		if(blocksToSpawn <= 0) return lastSpawnedBlock;
		return null;
	}
}
