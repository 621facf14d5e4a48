using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// End-of-run objectives. Each row shows an active objective and whether it is done. The panel's
/// animator starts in Idle, and each time it settles there Idle() takes the next step: when all
/// objectives are done the rows are stamped complete (SetComplete), the rank upgrade is shown, the
/// rank goes up and the rows move away (MoveUp) before the end screen; otherwise a press or the
/// continue button moves on to the end screen.
/// </summary>
public class ObjectivesPanel : MonoBehaviour {

	/// <summary>
	/// SHOWING: the rows are on screen. COMPLETING: the rank upgrade was closed, the rank goes up.
	/// DONE: the rows move away; the end screen follows.
	/// </summary>
	public enum Phase { SHOWING, COMPLETING, DONE }

	public Phase currentPhase;

	private Animator animator;
	private bool objectivesCompleted;
	private bool completionStamped;

	void Awake() {
		animator = GetComponent<Animator>();
	}

	void OnEnable() {
		currentPhase = Phase.SHOWING;
		FillRows();
		objectivesCompleted = ProgressManager.Instance.AreActiveObjectivesCompleted();
		completionStamped = false;
		animator.Play("Idle");
	}

	/// <summary>
	/// Rows are the children Objective1, Objective2...; each has Description and Progress texts and
	/// a Done mark. Rows beyond the active objectives are hidden.
	/// </summary>
	private void FillRows() {
		Dictionary<int, ObjectiveDef> objectives = ProgressManager.Instance.GetActiveObjectivesMap();
		List<int> ids = new List<int>(objectives.Keys);
		ids.Sort();
		for (int i = 0; transform.FindChild("Objective" + (i + 1)) != null; i++) {
			Transform row = transform.FindChild("Objective" + (i + 1));
			row.gameObject.SetActive(i < ids.Count);
			if (i < ids.Count) {
				ObjectiveDef def = objectives[ids[i]];
				bool isForRun = def.countType == ObjectiveDef.CountType.RUN;
				row.FindChild("Description").GetComponent<Text>().text = string.Format(ProgressManager.GetObjectiveDescription(def.gameMetric), def.targetValue) + (isForRun ? " IN A RUN" : string.Empty);
				row.FindChild("Progress").GetComponent<Text>().text = string.Format("{0}/{1}", Mathf.Min(def.currentValue, def.targetValue), def.targetValue);
				row.FindChild("Done").gameObject.SetActive(def.currentValue >= def.targetValue);
			}
		}
	}

	void Update() {
		if (currentPhase == Phase.COMPLETING) {
			ProgressManager.Instance.RankUp();
			currentPhase = Phase.DONE;
			animator.SetTrigger("MoveUp");
		} else if (currentPhase == Phase.SHOWING && !objectivesCompleted) {
			// A press that did not land on a button moves on, as the continue button does.
			if ((Input.GetMouseButtonDown(0) && !Util.WasJustADamned(typeof(Button))) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP)) {
				Continue();
			}
		}
	}

	/// <summary>
	/// Called by the Idle state machine behaviour when the animator settles in Idle: first the
	/// completed rows are stamped, after that the rank upgrade is shown, and after MoveUp the end
	/// screen opens.
	/// </summary>
	public void Idle() {
		if (currentPhase == Phase.SHOWING && objectivesCompleted) {
			if (!completionStamped) {
				completionStamped = true;
				animator.SetTrigger("SetComplete");
			} else {
				CanvasManager.Instance.transform.FindChild("RankUpgrade").GetComponent<RankUpgradeController>().Show();
			}
		} else if (currentPhase == Phase.DONE) {
			CanvasManager.Instance.ChangeState(CanvasManager.CanvasState.END);
			// The last rank finishes the game: the ending screen shows over the end screen.
			if (ProgressManager.Instance.rank == GameConstants.MAX_RANK) {
				CanvasManager.Instance.transform.FindChild("EndingScreen").GetComponent<EndingScreenController>().Show();
			}
		}
	}

	/// <summary>
	/// Wired to the continue button; only moves on while no rank upgrade is due.
	/// </summary>
	public void Continue() {
		if (currentPhase == Phase.SHOWING && !objectivesCompleted) {
			CanvasManager.Instance.ChangeState(CanvasManager.CanvasState.END);
		}
	}
}
