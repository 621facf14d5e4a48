/*
 * Keeps the HUD's score, coin and multiplier values and rewrites the matching labels whenever a
 * public setter changes one. Awake caches the Text and Animator components that every update
 * method writes to, so it must run before Start or any setter. The multiplier setter refreshes
 * both multiplier labels, because the max label's color depends on whether the current multiplier
 * equals the max.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour {
	private Text scoreText;
	private Text coinsText;
	private Animator multiplierAnimator;
	private Text currentMultiplierText;
	private Text maxMultiplierText;
	private Text maxDescriptionText;

	private long score = 0;
	private int coins = 0;
	private int multiplier = 1;
	private int maxMultiplier = 1;

	private void Awake()
	{
		multiplierAnimator = GameObject.Find("/Canvas/HUD/Multiplier").GetComponent<Animator>();
		scoreText = transform.FindChild(GameConstants.GO_HUD_SCORE).GetComponent<Text>();
		coinsText = transform.FindChild(GameConstants.GO_HUD_COINS).GetComponent<Text>();
		currentMultiplierText = GameObject.Find("/Canvas/HUD/Multiplier/Current").GetComponent<Text>();
		maxMultiplierText = GameObject.Find("/Canvas/HUD/Multiplier/Max").GetComponent<Text>();
		maxDescriptionText = GameObject.Find("/Canvas/HUD/Multiplier/MaxDescription").GetComponent<Text>();
		// Seeds the max from saved data so that Start draws it correctly on the first frame.
		maxMultiplier = GameData.Instance.GetMaxMultiplier();
	}

	private void Start()
	{
		UpdateMultiplierText();
		UpdateMaxMultiplierText();
	}

	private void UpdateScoreText()
	{
		scoreText.text = string.Format("{0}", score);
	}

	private void UpdateCoinsText()
	{ 
		coinsText.text = string.Format("{0}", coins);
	}

	private void UpdateMultiplierText()
	{
		currentMultiplierText.text = string.Format("x{0}", multiplier);
		// The color table is indexed from zero, so multiplier 1 uses entry 0 and any multiplier
		// must be between 1 and the table length.
		currentMultiplierText.color = GameConstants.COLOR_MULTIPLIER[multiplier-1];
	}

	private void UpdateMaxMultiplierText()
	{
		maxMultiplierText.text = string.Format("x{0}", maxMultiplier);
		// The max label and its description take the max's color only while the current multiplier
		// has reached it; for example, current 3 and max 5 show gray.
		Color c = (multiplier == maxMultiplier) ? GameConstants.COLOR_MULTIPLIER[maxMultiplier-1] : Color.gray;
		maxMultiplierText.color = maxDescriptionText.color = c;
	}

	public void SetScore(long score)
	{
		this.score = score;
		UpdateScoreText();
	}

	public void SetCoins(int coins)
	{
		this.coins = coins;
		UpdateCoinsText();
	}

	public void SetMultiplier(int multiplier)
	{
		// Animates any change to a value above 1, including a drop from 4 to 2, but not a reset to
		// 1.
		if(multiplier > 1 && this.multiplier != multiplier)
		{
			multiplierAnimator.SetTrigger("ScaleUp");
		}
		this.multiplier = multiplier;
		UpdateMultiplierText();
		UpdateMaxMultiplierText();
	}

	public void SetMaxMultiplier(int maxMultiplier)
	{
		this.maxMultiplier = maxMultiplier;
		UpdateMaxMultiplierText();
	}
}
