using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pop-up with a title, a message and an OK button. The panel is a child (Panel, with
/// Panel/Title and Panel/Message), so this object stays active and can be found while it is
/// hidden. A new message replaces the one showing.
/// </summary>
public class MessageBox : MonoBehaviour {

	private static MessageBox _instance;
	public static MessageBox Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<MessageBox>();
			}
			return _instance;
		}
	}

	private GameObject panel;
	private Text titleText;
	private Text messageText;
	private System.Action onClosed;

	void Awake() {
		_instance = this;
		panel = transform.FindChild("Panel").gameObject;
		titleText = transform.FindChild("Panel/Title").GetComponent<Text>();
		messageText = transform.FindChild("Panel/Message").GetComponent<Text>();
		panel.SetActive(false);
	}

	public void Show(string title, string message, System.Action onClosed) {
		titleText.text = title;
		messageText.text = message;
		this.onClosed = onClosed;
		// Drawn above the rest of the canvas.
		transform.SetAsLastSibling();
		panel.SetActive(true);
	}

	/// <summary>Wired to the OK button.</summary>
	public void OkClicked() {
		panel.SetActive(false);
		System.Action callback = onClosed;
		onClosed = null;
		if (callback != null) {
			callback();
		}
	}
}
