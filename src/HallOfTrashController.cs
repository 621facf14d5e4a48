using UnityEngine;

public class HallOfTrashController : MonoBehaviour {

    /// <summary>
    /// Shares a screenshot of the current screen with a fixed caption.
    /// </summary>
    public void Share() {
        MobileNative.ShareScreenshot("A piece from my trash collection in #WasteInSpace!");
    }

}
