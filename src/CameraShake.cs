/*
 * While shake is above zero, the main camera is offset each frame by a random vector of length up
 * to shakeAmount. shake counts down in seconds scaled by decreaseFactor, so a shake of 0.5 with
 * factor 1 lasts half a second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	#region Public fields

	public float shake = 0;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;

	#endregion

    #region Mono Behaviour

    void Update () 
	{
		if (shake > 0) 
		{
			Camera.main.transform.position += (Vector3)Random.insideUnitCircle * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		} 
		else 
		{
			shake = 0f;
		}
	}
	#endregion
}
