/*
 * Builds a one-off comet encounter: a row of sponge-rock blocks, a staggered line of five warning
 * signs under it, a comet placed off to one side with a straight line of bonuses at its height,
 * then a second rock row pushed further down. Start does all of the placement at once. Update adds
 * nothing and returns the last block on every call, never null. redCoinValue is only set in
 * DefaultSpawner.Start, which is not called here, so SpawnBonus always spawns plain coins.
 */
using UnityEngine;

public class CometSpawner : DefaultSpawner {

	// CONSTRUCTOR
	public CometSpawner() {
		spawnerName = "Comet";
		// The pools are made in the constructor so that the SpawnObject calls in Start can already
		// draw signs and comets from them.
		CreatePools ();
	}

	void CreatePools() {
		//initialize pool
		PoolManager.Instance.CreatePool(GameResourceManager.Instance.otherPrefabs["CometAlertSign"], 10, true);
		PoolManager.Instance.CreatePool(GameResourceManager.Instance.otherPrefabs["Comet"], 2, true);
	}
	
	// OVERRIDES
	public override void Start(BlockPositionController startingBlock) {
		lastSpawnedBlock = startingBlock;
		AddRow ();
		// spawn signs under the last spawned row
		PrepareSigns();
		PositionComet ();
		// spawn safe from around
		lastSpawnedBlock.endPosition += Vector2.down * ROW_HEIGHT * (0.75f);
		AddRow ();
	}
	
	public override BlockPositionController Update() {
		return lastSpawnedBlock;
	}

	private void PrepareSigns() {
		float initialPos = -18f;
		bool signOffset = false;
		for(int i = 0; i < 5; i++) {
			GameObject sign = PoolManager.Instance.SpawnObject("CometAlertSign");
			// The x positions are -18 + 8i, giving -18, -10, -2, 6 and 14. The y offset alternates
			// between 9 and 13.8 units below the row.
			sign.transform.position = new Vector3(initialPos + 8 * i, lastSpawnedBlock.endPosition.y - ROW_HEIGHT * (signOffset? 1.15f : 0.75f), sign.transform.position.z);
			signOffset = !signOffset;
		}
	}

	protected override void AddRow() {
		blocksToSpawn--;
		BlockPositionController lastBlock = lastSpawnedBlock;
		float posX = -COLUMN_WIDTH*GRID_COLUMNS*0.5f - (Random.value > 0.5 ? COLUMN_WIDTH*0.5f : 0);
		float posY = 0;
		if (lastSpawnedBlock == null) {
			posY = playerTransform.transform.position.y - ROW_HEIGHT * 3f;
		} else {
			posY = lastSpawnedBlock.endPosition.y - ROW_HEIGHT;
		}
		for (int i = 0; i < blocksRow.Length; i++) {
			posX += COLUMN_WIDTH;
			Vector2 position = new Vector2 (posX, posY);
			position += Random.insideUnitCircle * (COLUMN_WIDTH * 0.3f);
			// Only sponge-rock names are used, and unlike the base AddRow no coins are placed
			// between blocks.
			GameObject block = SpawnBlock(SpawnManager.Instance.spongeRockBlockNames[Random.Range(0, SpawnManager.Instance.spongeRockBlockNames.Count)], position);
			blocksRow[i] = block;

			if (i == 2) lastSpawnedBlock = block.GetComponent<BlockPositionController> ();
		}
	}

	private void PositionComet() {
		GameObject comet = PoolManager.Instance.SpawnObject("Comet");
		float posY = lastSpawnedBlock.endPosition.y - 10.5f;
		// x is ±60 (5 × 12), which puts the comet one grid width to the left or right of centre.
		comet.transform.position = new Vector3(GRID_COLUMNS*COLUMN_WIDTH*((Random.value > 0.5)? 1 : -1), posY, comet.transform.position.z);
		comet.GetComponent<CometController>().Reset();

		// The bonuses use the same column spacing as the rows but get no random jitter, so they
		// form a flat line at the comet's height.
		float posX = -COLUMN_WIDTH*GRID_COLUMNS*0.5f - (Random.value > 0.5 ? COLUMN_WIDTH*0.5f : 0);
		for (int i = 0; i < blocksRow.Length; i++) {
			posX += COLUMN_WIDTH;
			Vector2 position = new Vector2 (posX, posY);
			SpawnBonus(position);
		}
	}
}
