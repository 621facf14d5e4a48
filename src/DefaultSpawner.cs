/*
 * Base spawner that fills a 5-column grid with rows of pooled blocks, adding each row one
 * ROW_HEIGHT below the middle block of the row before. Coins are scattered now and then between
 * neighbouring blocks. Start picks a row budget and adds the first row. Update is polled after
 * Start and adds rows while the tracked block is still in view; it returns that block once the
 * budget is used up and null before then. Subclasses override Start, Update, Stop and AddRow.
 */
using UnityEngine;

public class DefaultSpawner : ISpawner {
	public static int GRID_COLUMNS	= 5;
	public static int GRID_ROWS		= 5;
	public static float ROW_HEIGHT	= 12f;
	public static float COLUMN_WIDTH= 12f;

	protected PlayerController playerController;
	protected Transform playerTransform;
	/// <summary>
	/// Holds the previous row so a new block can place a coin between itself and the block above it
	/// in the same column.
	/// </summary>
	protected GameObject[] blocksRow = new GameObject[GRID_COLUMNS];
	protected BlockPositionController lastSpawnedBlock;
	protected int blocksToSpawn;

	protected string spawnerName = "Default";
	private int redCoinValue;

	// CONSTRUCTOR
	public DefaultSpawner(){
		playerController = PlayerController.Instance;
		// FindGameObjectWithTag returns null when no object has the tag, so an object tagged as
		// the player must exist before any spawner is built.
		playerTransform = GameObject.FindGameObjectWithTag (GameConstants.TAG_PLAYER).transform;
	}

	// OVERRIDES
	public virtual void Start(BlockPositionController startingBlock) {
		redCoinValue = GameData.Instance.GetRedCoinValue();
		// The integer Random.Range excludes its upper bound, so the budget is 10–19 rows.
		blocksToSpawn = Random.Range(10, 20);
		if (startingBlock == null) {
			AddRow ();
		} else {
			lastSpawnedBlock = startingBlock;
			AddRow();
		}
	}
	
	public virtual void Stop () {
		lastSpawnedBlock = null;
		for (int i = 0; i < GRID_ROWS; i++) {
			// With the row emptied, the first row after a restart places no vertical coins,
			// because blocksRow[i] is null.
			blocksRow[i] = null;
		}
	}
	
	public virtual BlockPositionController Update ()	 {
		// The ortho size is half the view height, so a row is added while the tracked block is no
		// lower than the bottom edge of the camera.
		if(Camera.main.transform.InverseTransformPoint(lastSpawnedBlock.transform.position).y > -GameController.Instance.GetGameCameraOrthoSize()) {
			AddRow ();
		}
		// A final row may still be added in the same call that reports completion.
		if(blocksToSpawn <= 0) return lastSpawnedBlock;
		return null;
	}
	
	
	// INSTANCE METHODS
	protected virtual void AddRow() {
		blocksToSpawn--;
		BlockPositionController lastBlock = lastSpawnedBlock;
		float posX = -COLUMN_WIDTH*GRID_COLUMNS*0.5f - (Random.value > 0.5 ? COLUMN_WIDTH*0.5f : 0);
		float posY = 0;
		if (lastSpawnedBlock == null) {
			// With no previous block, the first row goes 36 units below the player.
			posY = playerTransform.transform.position.y - ROW_HEIGHT * 3f;
		} else {
			posY = lastSpawnedBlock.endPosition.y - ROW_HEIGHT;
		}
		for (int i = 0; i < blocksRow.Length; i++) {
			posX += COLUMN_WIDTH;
			Vector2 position = new Vector2 (posX, posY);
			position += Random.insideUnitCircle * (COLUMN_WIDTH * 0.3f);
			GameObject block = SpawnBlock(SpawnManager.Instance.GetBlockGenerator().GetNextBlockName(), position);
			// Each column has a 1-in-20 chance of a coin placed 20–80% of the way between the new
			// block and the block above it.
			if(Random.Range(0,20) == 0 && blocksRow[i] != null) {
				SpawnBonus(Vector2.Lerp(block.transform.position, blocksRow[i].transform.position, Random.Range(0.2f, 0.8f)));
			}
			blocksRow[i] = block;
			// There is a separate 1-in-20 chance of a coin between this block and its left
			// neighbour, which was placed earlier in this loop.
			if(Random.Range(0,20) == 0 && i > 0) {
				SpawnBonus(Vector2.Lerp(blocksRow[i-1].transform.position, blocksRow[i].transform.position, Random.Range(0.2f, 0.8f)));
			}

			if (i == 2) lastSpawnedBlock = block.GetComponent<BlockPositionController> ();
		}
	}
	
	protected virtual GameObject SpawnBlock(string blockName, Vector2 position) {
		GameObject block = PoolManager.Instance.SpawnObject(blockName);
		block.transform.position = position;
		block.transform.rotation = Quaternion.Euler (0, 0, Random.Range (0, 360));
		IBlock blockController = block.GetComponent(typeof(IBlock)) as IBlock;
		blockController.Reset();
		BlockProperties properties = block.GetComponent<BlockProperties>();

		// Scale and mass are multiplied by the same 0.7–1 factor, so smaller blocks are also
		// lighter.
		if(properties.canBeScaled) {
			float scalingFactor = Random.Range(0.7f, 1f);
			block.transform.localScale *= scalingFactor;
			block.GetComponent<Rigidbody2D>().mass *= scalingFactor;
		}
		return block;
	}

	protected virtual void SpawnBonus(Vector2 position) {
		GameObject bonus = null;
		// A red coin needs a positive redCoinValue and then has roughly a 30% chance.
		if(redCoinValue > 0 && Random.Range(0f, 1f) > 0.7f) {
			bonus = PoolManager.Instance.SpawnObject("CoinRed");
			bonus.GetComponent<CoinController>().coinValue = redCoinValue;
		} else {
			bonus = PoolManager.Instance.SpawnObject("Coin");
		}
		bonus.transform.position = position;
		bonus.GetComponent<CoinFollowPlayer>().Reset();
	}
}
