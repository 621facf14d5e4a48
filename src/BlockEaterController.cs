using UnityEngine;

/// <summary>
/// An attached eater shortens the rope by 2 units per second, reeling the player in.
/// </summary>
public class BlockEaterController : BlockDefaultController {
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();

		if (currentState == BlockState.ATTACHED) {
			((SpringJoint2D)rope).distance -= Time.deltaTime * 2f;
		}
	}
}
