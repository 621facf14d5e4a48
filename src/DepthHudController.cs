using UnityEngine;
using UnityEngine.UI;

public class DepthHudController : MonoBehaviour 
{

    Text depthText;

	
    void Awake()
    {
        depthText = GetComponent<Text>();
    }

	// Update is called once per frame
	void Update ()
    {
        // Rewritten each frame from the current depth value.
        depthText.text = "" + GameData.Instance.GetDepth();
	}
}
