/*
 * Marks an avatar button with the photo index it stands for.
 */
using UnityEngine;

public class AvatarProperties : MonoBehaviour {
   
    public int index;
}
