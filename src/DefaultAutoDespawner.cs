using UnityEngine;

/// <summary>
/// Returns an object to the pool once it lies above the removal height in camera space.
/// </summary>
public class DefaultAutoDespawner : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		// Remove when out of view behind us
        if (Camera.main.transform.InverseTransformPoint(transform.position).y > GameController.Instance.GetObjectRemovalHeight())
        {
	        PoolManager.Instance.DespawnObject(gameObject);
		}
	}
}
