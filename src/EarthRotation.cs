/*
 * Rotates this object with the main camera. Camera x times scrollSpeedX sets yaw, camera y times
 * scrollSpeedY lowers the 90° pitch, and roll stays at −90°.
 */
using UnityEngine;

public class EarthRotation : MonoBehaviour
{

    public float scrollSpeedX = 0.3f;
    public float scrollSpeedY = 0.3f;
    
    void Start()
    {

    }

    void Update()
    {
        float offsetX = Camera.main.transform.position.x * scrollSpeedX;
        float offsetY = -Camera.main.transform.position.y * scrollSpeedY;
        transform.rotation = Quaternion.Euler(new Vector3(90 + offsetY, offsetX, -90.0f));
    }
}
