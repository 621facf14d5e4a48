using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The Game scene's canvas: shows one panel per state (the gift panel opens over the end screen),
/// puts score and impact balloons over the world, and points the tap hint at an object.
/// </summary>
public class CanvasManager : MonoBehaviour {

	public enum CanvasState { HUD, HIGHSCORE, END_OBJECTIVES, END, GIFT }

	private static CanvasManager _instance;
	public static CanvasManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<CanvasManager>();
			}
			return _instance;
		}
	}

	private CanvasState currentState;

	private GameObject hudPanel;
	private GameObject highscorePanel;
	private GameObject objectivesPanel;
	private GameObject endPanel;
	private GameObject giftPanel;
	private HudController hud;
	private TapTextController tapText;

	void Awake() {
		_instance = this;
		hudPanel = transform.FindChild("HUD").gameObject;
		highscorePanel = transform.FindChild("Highscore").gameObject;
		objectivesPanel = transform.FindChild("Objectives").gameObject;
		endPanel = transform.FindChild("End").gameObject;
		giftPanel = transform.FindChild("Gift").gameObject;
		hud = hudPanel.GetComponent<HudController>();
		tapText = transform.FindChild("HUD/TapText").GetComponent<TapTextController>();
		tapText.gameObject.SetActive(false);
		giftPanel.transform.FindChild("Coins").GetComponent<Text>().text = string.Format("{0}", GameConstants.GIFT_COINS);
		AssignObjectiveNotifiers();
		ChangeState(CanvasState.HUD);
	}

	/// <summary>
	/// Gives each objective pop-up of the HUD one of the active objectives, in id order; pop-ups
	/// left over are hidden.
	/// </summary>
	private void AssignObjectiveNotifiers() {
		ObjectiveNotifyController[] notifiers = hudPanel.GetComponentsInChildren<ObjectiveNotifyController>(true);
		List<int> ids = new List<int>(ProgressManager.Instance.GetActiveObjectivesMap().Keys);
		ids.Sort();
		for (int i = 0; i < notifiers.Length; i++) {
			if (i < ids.Count) {
				notifiers[i].objectiveId = ids[i];
			} else {
				notifiers[i].gameObject.SetActive(false);
			}
		}
	}

	void Update() {
		// A press that did not land on a button closes the gift panel.
		bool pressed = (Input.GetMouseButtonDown(0) && !Util.WasJustADamned(typeof(Button))) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP);
		if (currentState == CanvasState.GIFT && pressed) {
			CloseGift();
		}
	}

	public void ChangeState(CanvasState state) {
		currentState = state;
		hudPanel.SetActive(state == CanvasState.HUD);
		highscorePanel.SetActive(state == CanvasState.HIGHSCORE);
		objectivesPanel.SetActive(state == CanvasState.END_OBJECTIVES);
		endPanel.SetActive(state == CanvasState.END || state == CanvasState.GIFT);
		giftPanel.SetActive(state == CanvasState.GIFT);
		if (state == CanvasState.GIFT) {
			giftPanel.transform.SetAsLastSibling();
		}
	}

	/// <summary>
	/// Wired to the gift panel's button: back to the end screen.
	/// </summary>
	public void CloseGift() {
		ChangeState(CanvasState.END);
	}

	public HudController GetHUD() {
		return hud;
	}

	public GameObject GetObjectivesPanel() {
		return objectivesPanel;
	}

	/// <summary>
	/// Balloons live on the HUD; while it is hidden (the end screens) none are shown.
	/// </summary>
	public void ShowScore(long score, string format, Vector3 worldPosition) {
		if (!hudPanel.activeInHierarchy) {
			return;
		}
		GameObject balloon = PoolManager.Instance.SpawnObject("ScoreBalloon");
		balloon.GetComponent<ScoreFollow>().pointToSeek = worldPosition;
		balloon.GetComponentInChildren<Text>().text = string.Format(format, score);
	}

	public void ShowImpactBalloon(string text, Vector3 point) {
		if (!hudPanel.activeInHierarchy) {
			return;
		}
		GameObject balloon = PoolManager.Instance.SpawnObject("ImpactBalloon");
		balloon.GetComponent<BalloonController>().pointToSeek = point;
		balloon.GetComponentInChildren<Text>().text = text;
	}

	/// <summary>
	/// Shows the tap hint jittering over the given object until StopTap.
	/// </summary>
	public void TapObject(Transform objectToTap) {
		tapText.SetObjectToTap(objectToTap);
		tapText.gameObject.SetActive(true);
	}

	public void StopTap() {
		tapText.gameObject.SetActive(false);
	}
}
