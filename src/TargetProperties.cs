/*
 * Per-prefab settings. When points is 0, the score falls back to unlockLevel + 1. A frequency of 0
 * means the bucket width is shared by points, and hurtsPlayer backs HurtsPlayer.
 */
using UnityEngine;

public class TargetProperties : MonoBehaviour {

    public int id;
    public bool collected;

    public int unlockLevel;
    public int points;
	public bool highlightNewRank = true;
    public int frequency = 100;

    public bool hurtsPlayer = true;

    public string title = "Test Name";
    public string description = "Test Description";

    // Use this for initialization
    void Awake() {
        
    }

}
