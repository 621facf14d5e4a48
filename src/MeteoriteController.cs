/*
 * Drives a pooled meteor. Each time it is enabled, it restarts below and ahead of the camera, then
 * orbits the camera's Earth child while sinking inward. Within 12 units it swaps its trail for an
 * explosion and returns to the pool once those particles finish.
 */
using UnityEngine;

public class MeteoriteController : MonoBehaviour {
	private Transform earthTransform;
	private ParticleSystem meteoriteTrail;
	private GameObject explosion;
	private Vector3 lastPosition;
	private float downwardSpeed;
	private Vector3 startingPosition = new Vector3(0, -14.9f, 18);

	void Awake()
	{
		meteoriteTrail = transform.FindChild("Trail").GetComponent<ParticleSystem>();
		earthTransform = Camera.main.transform.FindChild("Earth");
		explosion = transform.FindChild("Explosion").gameObject;
	}

	void OnEnable()
	{
		meteoriteTrail.gameObject.SetActive(true);
		explosion.SetActive(false);
		// The integer overload of Random.Range excludes the maximum, so the sideways offset is a
		// whole number from -10 to 10.
		transform.position = Camera.main.transform.position + startingPosition + Vector3.right*Random.Range(-10, 11);
		lastPosition = transform.localPosition;
		// Integer range, so the speed is 5 to 9 units per second.
		downwardSpeed = Random.Range(5, 10);
	}

	void Update()
	{
		float distanceFromEarth = (earthTransform.position - transform.position).magnitude;
		if(distanceFromEarth < 12) // Close enough to be destroyed
		{
			// The first frame in range starts the explosion, and later frames only wait for it to
			// finish.
			if(!explosion.activeInHierarchy) // Explode!
			{
				meteoriteTrail.gameObject.SetActive(false);
				explosion.SetActive(true);
			}
			else if (!explosion.GetComponent<ParticleSystem>().IsAlive())
			{
				PoolManager.Instance.DespawnObject(gameObject);
			}
		}
		else
		{
			// Make it orbit and face the right way
			transform.RotateAround(earthTransform.position, Vector3.right, 25*Time.deltaTime);
			// Shrinks the local position toward the parent's origin.
			transform.localPosition -= transform.localPosition.normalized*downwardSpeed*Time.deltaTime;
			Quaternion q = new Quaternion();
			Vector3 forwardVector = transform.localPosition - lastPosition;
			// Skipped when the meteor did not move, because a zero look direction gives no usable
			// rotation.
			if(forwardVector != Vector3.zero)
			{
				q.SetLookRotation(-forwardVector); // Face the path
				transform.localRotation = q;
			}
			lastPosition = transform.localPosition;
		}
	}
}
