using UnityEngine;

public class MeteorShower : MonoBehaviour {
	private float nextDelay = 0;
	private float lastMeteorTime = 0;

	void Awake()
	{
		// Three pooled meteors are prepared before the first spawn; the first one is due 3 to 5 s
		// after the start.
		PoolManager.Instance.CreatePool(GameResourceManager.Instance.otherPrefabs["Meteor"], 3, true);
	}

	// Use this for initialization
	void Start () {
		// Make the first meteor in 3-5s
		nextDelay = Random.Range(3.0f, 5.0f);
	}
	
	// Update is called once per frame
	void Update () {
		// lastMeteorTime starts at 0, so the first meteor is measured from scene time 0 rather
		// than from the moment this object starts.
		if(Time.time - lastMeteorTime > nextDelay)
		{
			// Spawn a new meteor
			nextDelay = Random.Range(3.0f, 5.0f);
			lastMeteorTime = Time.time;
			GameObject meteor = PoolManager.Instance.SpawnObject("Meteor");

			// Allow it to parent with this object, so that once the run must end...
			// it will destroy all the meteors.
			meteor.transform.parent = transform.parent;
		}
	}
}
