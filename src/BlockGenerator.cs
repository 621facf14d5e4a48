using UnityEngine;
using System.Collections.Generic;

// generates next block depending on weights and level
public class BlockGenerator : MonoBehaviour {

	/// <summary>
	/// Weighted range: a bucket covers from the previous bucket's end up to its own end, exclusive.
	/// </summary>
	private class Bucket {

		public string name = "empty";
		
		// [start, end)
		public int end = -1;
		
		public Bucket(string name, int end) {
			this.name = name;
			this.end = end;
		}
	}
	
	// bucket list
	private List<Bucket> buckets = new List<Bucket>();
	
	void Awake() {
		CreateBuckets();
	}
	
	private void CreateBuckets() {
		int level = ProgressManager.Instance.rank;
		
		Bucket b;
		int start;
		
		// add eaters and rock buckets
		foreach (GameObject go in GameResourceManager.Instance.blocksPrefabs.Values) {
			if (go.name.StartsWith("Rock") || go.name.StartsWith("Sponge")) {
				BlockProperties props = go.GetComponent<BlockProperties>(); 
				int weight = props.frequency;
				
				// if rock, increase frequency based on level, up to level 9
				if (go.name.StartsWith("Rock")) {
					// Rocks get a base of 5 plus their frequency scaled by rank up to 9, e.g.
					// frequency 20 at rank 3 gives 5 + 20*3/9, about 12.
					weight = Mathf.RoundToInt(5 + weight * Mathf.Clamp(level, 0, 9) / 9f);
				}
				
				start = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;
				b = new Bucket(go.name, start + weight);
				buckets.Add(b);
			}
		}
		
		int sum = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;
		
		// calculate total sum and amounts for remaining buckets
		int total = Mathf.RoundToInt(sum / (0.95f) * 0.05f);
		
		// now add remaining ones with percentages of <total> amount
		// black hole and freezer
		string name = "Freezer";
		// Each special block is added only once unlocked; each gets half of that 5% share.
		if (level >= GameResourceManager.Instance.blocksPrefabs[name].GetComponent<BlockProperties>().unlockLevel) {
			start = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;
			b = new Bucket(name, start + Mathf.RoundToInt(total * 0.5f));
			buckets.Add(b);
		}
		name = "BlackHole";
		if (level >= GameResourceManager.Instance.blocksPrefabs[name].GetComponent<BlockProperties>().unlockLevel) {
			start = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].end;
			b = new Bucket(name, start + Mathf.RoundToInt(total * 0.5f));
			buckets.Add(b);
		}
	}
	
	public string GetNextBlockName() {
		// Assumes at least one bucket with a positive end; an empty list throws and a zero sum
		// returns the first bucket.
		int sum = buckets[buckets.Count - 1].end;

		int rnd = UnityEngine.Random.Range(0, sum);
		foreach (Bucket b in buckets) {
			if (rnd < b.end) {
				return b.name;
			}
		}
		
		return null;
	}
}
