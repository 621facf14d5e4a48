/*
 * Shows a sliding notice for one active objective, chosen by objectiveId. Start fills the
 * description and current count from that objective's definition. UpdateProgress refreshes the
 * count, or switches to the completed look, and then starts a show. Update slides the panel down
 * from HIDDEN_Y to VISIBLE_Y while fading it in, holds it for SHOW_TIME, then slides it back up
 * while fading it out and clears visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveNotifyController : MonoBehaviour {
	//"animation" stuff
	private static float VISIBLE_Y = -100;
	private static float HIDDEN_Y = 50;
	private static float SHOW_TIME = 2;
	private static float SPEED = 300;
	public Sprite completedSprite;

	public int objectiveId;
	private RectTransform rectTransform;
	private Image background;
	private Text description;
	private Text progress;
	private bool show;
	public bool visible;
	private float timeToShow;
	private ObjectiveDef objDef;
	private bool completionAlreadyNotified;
	
	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		background = GetComponent<Image>();
		description = transform.FindChild("Description").GetComponent<Text>();
		progress = transform.FindChild("Progress").GetComponent<Text>();
	}

	private void Start()
	{
		// Starts off-screen, so nothing is visible until UpdateProgress is called.
		rectTransform.anchoredPosition = Vector2.up * HIDDEN_Y;
		objDef = ProgressManager.Instance.GetActiveObjectivesMap()[objectiveId];
		bool isForRun = (objDef.countType == ObjectiveDef.CountType.RUN);
		// Run-based objectives get " IN A RUN" appended to the formatted target text.
		description.text = string.Format(ProgressManager.GetObjectiveDescription(objDef.gameMetric), objDef.targetValue) + (isForRun ? " IN A RUN" : string.Empty);
		progress.text = string.Empty + objDef.currentValue;
	}

	//set self alpha
	private void SetAlpha(float alpha)
	{
		Color c = description.color;
		c.a = alpha;
		description.color = c;
		c = progress.color;
		c.a = alpha;
		progress.color = c;
		c = background.color;
		c.a = alpha;
		background.color = c;
	}

	private void Update()
	{
		//"animate" the showing and hiding
		if(show && rectTransform.anchoredPosition.y > VISIBLE_Y)
		{
			// Uses unscaled time, so the slide still moves while the game's time scale is zero.
			transform.position -= Vector3.up * SPEED * Time.unscaledDeltaTime;
			// The denominator is 150, so a = 1 - (y + 100) / 150; y = 50 gives 0 and y = -100
			// gives 1, and the alpha is capped at 0.95.
			float a = 1 - ((rectTransform.anchoredPosition.y - VISIBLE_Y)/-(VISIBLE_Y - HIDDEN_Y));
			float newAlpha = Mathf.Lerp(0, 0.95f, a);
			SetAlpha(newAlpha);
		}
		else if(show && rectTransform.anchoredPosition.y <= VISIBLE_Y)
		{
			show = false;
		}
		else if(!show && rectTransform.anchoredPosition.y < HIDDEN_Y && timeToShow <= 0)
		{
			transform.position += Vector3.up * SPEED * Time.unscaledDeltaTime;
			// This equals (50 - y) / 150, so the alpha falls from 0.95 at y = -100 to 0 at y = 50
			// while the panel rises.
			float a = -(rectTransform.anchoredPosition.y - HIDDEN_Y)/-(VISIBLE_Y - HIDDEN_Y);
			float newAlpha = Mathf.Lerp(0, 0.95f, a);
			SetAlpha(newAlpha);
		}
		else if(!show && rectTransform.anchoredPosition.y >= HIDDEN_Y)
		{
			visible = false;
		}
		else
		{
			// This is reached only while the panel is fully shown, so it counts down the hold
			// time.
			timeToShow -= Time.deltaTime;
		}
	}

	public void UpdateProgress()
	{
		//only update once when reached
		if(!completionAlreadyNotified)
		{
			//update all
			if(objDef.currentValue >= objDef.targetValue)
			{
				background.sprite = completedSprite;
				progress.gameObject.SetActive(false);
				completionAlreadyNotified = true;
				//here, the sound is played too loud so have to adjust it manually
				//even if we play it through the sound manager
				SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_OBJECTIVE_COMPLETED, 0.5f);
			}
			else
			{
				progress.text = string.Empty + objDef.currentValue;
			}
			// Each call restarts the hold time, so repeated progress keeps the panel up longer.
			timeToShow = SHOW_TIME;
			show = visible = true;
		}
	}
}
