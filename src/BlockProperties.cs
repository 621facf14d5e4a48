/*
 * Settings for each block prefab, presumably used when choosing and sizing blocks.
 */
using UnityEngine;

public class BlockProperties : MonoBehaviour
{
    #region Public Fields

	public int unlockLevel;
	public int frequency;
	public bool canBeScaled = true;

	#endregion
}
