/*
 * Shows a loading overlay while moving between scenes and keeps one instance of it alive across
 * scene loads. TransitionTo stores the target scene. It then either starts loading at once or
 * shows the overlay and sets the "Exit" animator trigger. DoneExit notes the time and starts an
 * async load. When the new level arrives, OnLevelWasLoaded sets a flag. Update acts on that flag
 * only after MINIMUM_TIME_TO_SHOW has passed, and sets "Enter" unless the scene is one of the
 * loading or storyboard scenes. DoneEnter hides the overlay and its parent. While the overlay is
 * visible, Update scrolls the tiled background and animates the "LOADING" dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionManager : MonoBehaviour
{
	protected TransitionManager () {}

	private static TransitionManager _instance = null;
	/// <summary>
	/// If this is read before any Awake has set the instance, it searches the scene. It then makes
	/// the result persistent and calls Init, just as Awake does.
	/// </summary>
	public static TransitionManager Instance{
		get{
			if (_instance == null){
				_instance = FindObjectOfType<TransitionManager>();
				DontDestroyOnLoad (_instance.gameObject);
				_instance.Init();
			}
			return _instance;
		}
	}
	/// <summary>
	/// The first instance to wake is kept across scene loads. Any later copy is destroyed, so only
	/// the kept instance ever runs Init.
	/// </summary>
	void Awake(){
		if (_instance == null){
			_instance = this;
			DontDestroyOnLoad (this);
			Init();
		}else{
			if (this != _instance)
				Destroy (gameObject);
		}
	}

	private Animator transitionAnimator;
	private string transitionToScene;

	/// <summary>
	/// Size in pixels of one background tile, used to scale the UV rect. For example, a 1024x768
	/// screen gives a UV size of 4 by 3, so the texture repeats four times across and three times
	/// down.
	/// </summary>
	private static float BACKGROUND_TEXTURE_SIZE = 256;
	
	private static string[] BREAKING_NEWS = {
		"8 SECRETS THAT MAKE TURTLES FEEL ASHAMED",
		"15 HAIRSTYLING TIPS FROM YOUR CAT",
		"6 HIDDEN TIPS THAT WILL MAKE YOUR MIRROR SMILE",
		"JORGE KLONY'S FUNNY STAMP COLLECTING TIPS",
		"20 INCREDIBLE THINGS DOGS DON'T KNOW ABOUT",
		"5 TERRIFYING FACTS YOUR MUM ISN'T TELLING YOU",
		"5 TRUTHS THAT WILL MAKE YOUR UNCLE WORK HARDER",
		"20 PAPERCRAFT TIPS FROM ROBERT UPNEY JR.",
		"THE EMBARASSING SECRETS OF BOWLING",
		"12 AWESOME CHESS SECRETS FROM THE PAST",
		"FALLAUT 7 WINS THE OSCAR",
		"LOCAL BUS DRIVER BECOME GYM INSTRUCTOR",
		"8 SCANDALOUS THINGS DOGS ARE HIDING FROM YOU",
		"10 DIRTY FACTS YOUR DOCTOR WILL NEVER ADMIT",
		"6 SHOCKING FRISBEE GOLF TIPS",
		"SCARLETT JO HUDSON'S MUSHROOM FORAGING TIPS",
		"10 THINGS NERDS WON'T TELL YOU",
		"12 SECRETS THAT MAKE NEIGHBORS ANGRY",
		"6 FACTS THAT WILL MAKE YOUR AIRLINE PILOT GO CRAZY",
		"THE SEXY TRUTH ABOUT SMALL PEOPLE",
		"20 DANGEROUS TRUTHS YOUR MOM TWEETS ABOUT",
		"8 HORRIBLE THINGS THAT MAKE US NERVOUS",
		"10 JAW-DROPPING SECRETS YOU WON'T ADMIT",
		"ZACK GALISIKAKIS TOP 2 WOODWORKING TIPS",
		"15 TRUTHS YOUR PLUMBER THINKS ABOUT",
		"5 SCARY SECRETS GIRLFRIENDS ARE USING AGAINST YOU",
		"BOBERT DE MIRO SAVES ROCK CLIMBING",
		"10 AWESOME THINGS THAT MAKE BOYFRIENDS SAD",
		"8 BIG WAVE SURFING TIPS FROM BREAD PIT",
		"20 SECRETS THAT MAKE ME SLEEPY",
		"NETFLIK CEO'S TOP 8 BATH SECRETS",
		"12 HILARIOUS FACTS POLICE OFFICERS WON'T TELL YOU",
		"20 SHOCKING SECRETS ABOUT FOOT CARE",
		"10 AMAZING THINGS THAT WILL MAKE YOUR CAT SAD",
		"5 MIND-BLOWING CROCHET TIPS FROM WILL SNITH",
		"15 HORRIBLE TRUTHS ABOUT JOHNNY PEPP",
		"NICHOLAS RAGE'S 6 JAW-DROPPING TWITTER TIPS",
		"12 FALSE TRUTHS YOUR LOCAL POLITICIAN KNOWS",
		"5 AMAZING SECRETS YOUR KID DOESN'T KNOW ABOUT",
		"15 TRUTHS THAT WILL MAKE YOUR OWL AFRAID",
		"CHIM KARMASHIAM SAVES HTML",
		"LEONARDO DI CABRIO SAVES PANDA",
		"ERROR 404 - NEWS NOT FOUND",
		"10 AWESOME 'RAGE BIRDS' TIPS FROM BIRDS",
		"MARK ZUPPERBERG CLOSES FATBOOK",
		"TOM TRUIS SAVES 2 CATS AND A DOG",
		"EVERYBODY HURTS, SOMETIMES",
		"OLD TURTLE SAVES 3 DOGS AND 2 NERDS",
		"UFO ALERT IN LONDON. PROBABLY TRASH.",
		"VR FAILS: NOBODY WANTS TO SUFFER TWICE"
	};
	
	private static string[] RON_HEADLINES = {
		"WASTE, BEGINNING OF A NEW ERA?",
		"WASTE KEEPS COMING: TITANIUM UMBRELLAS IN THE WORKS",
		"WASTE, ALWAYS A STEP AHEAD",
		"WASTE, SENT BY GOD?",
		"WASTE, ORGANIC MENACE?",
		"LOCAL FARMER SAYS: \"WASTE TASTES GOOD\"",
		"LOCAL POLITICIAN: \"LOOK FOR SILVER LINING\"",
		"KID FINDS MICROWAVE METEORITE: STILL WORKS",
		"SWEEPERS ON STRIKE, WASTE WINS AGAIN",
		"FRIDGE METEORITE DESTROYS OVEN FACTORY",
		"WASTE, WHO IS BEHIND IT?",
		"TERRORISTS OUT OF BUSINESS: WASTE GET THE SPOTLIGHT",
		"NEW POLL: WHAT ABOUT A GIANT RACQUETBALL? 1.YEP 2.MMM 3.MAYBE NOT",
		"NEW POLL: WHO IS TO BLAME? 1.TERRORISTS 2.IMMIGRANTS 3.NOT ME",
		"COLBY THE DOLPHIN LEARNS NEW WASTE TRICK",
		"SINGER HIT BY TRASH: \"IT CAME IN LIKE A WRECKING BALL\"",
		"WASTE TAX: PAY FOR YOUR SINS",
		"LOCAL METEOROLOGIST: \"CLOUDY WITH A CHANCE OF WASTE\"",
		"THE ARSONIST HAS ODDLY SHAPED FEET",
		"THE HUMAN TORCH IS DENIED A BANK LOAN",
		"BASEBALL HOME RUN HITTERS CALLED UP FOR PLAN B",
		"SPACE SWEEPERS CALL UP CONTINUES: DOGS ARE NEXT?",
		"JOIN SPACE SWEEPERS AND WIN A FREE STICKER",
		"FOUND HALF EATEN SPACE BANANA: ARE THEY EATING OUR WASTE?",
		"MISS UNIVERSE HAS THE SOLUTION: \"TURN OFF GRAVITY FOR A WHILE\"",
		"REVENGE OF THE DINOSAURS: EXTINCTION BY RAINING WASTE?",
		"SWEEPERS MARCH FOR PAY RAISE AS WASTE SHOWERS CONTINUE",
		"NEW RELIGION FOUNDED: WASTEOLOGY ON THE RISE",
		"WASTEOLOGY FOLLOWER SAYS: \"EMBRACE THE WASTE\"",
		"EATING SPACE WASTE CURES ACNE? NERD LOBBY REJOICE",
		"LETS SEE SOME HOT TRASH COSTUMES FOR THIS SUMMER"
	};

	private Text breakingNewsText;
	private Text ronHeadlineText;
	private RectTransform rectTransform;
	private RawImage backgroundRawImage;
	private Text loadingText;
	private int progress;
	private float lastProgressTime;

	private bool readyToEnter;

	/// <summary>
	/// Seconds, counted from DoneExit, before the enter animation may play. Even a very fast load
	/// shows the overlay for at least this long.
	/// </summary>
	private static float MINIMUM_TIME_TO_SHOW = 1.0f;

	private float timeShowStarted;

	/// <summary>
	/// Looks up child objects by their hierarchy paths, so renaming or moving those children breaks
	/// this lookup. It runs from Awake, before OnEnable uses the cached texts.
	/// </summary>
	void Init ()
	{
		transitionAnimator = GetComponent<Animator>();

		loadingText = transform.FindChild("Footer/Text").GetComponent<Text>();

		breakingNewsText = transform.FindChild("TransitionMan/BreakingNews").GetComponent<Text>();
		ronHeadlineText = transform.FindChild("TransitionMan/RonHeadline").GetComponent<Text>();

		backgroundRawImage = transform.FindChild("Background").GetComponent<RawImage>();
		Rect rect = backgroundRawImage.uvRect;
		rect.width = Screen.width / BACKGROUND_TEXTURE_SIZE; 
		rect.height = Screen.height / BACKGROUND_TEXTURE_SIZE;
		backgroundRawImage.uvRect = rect;

		rectTransform = breakingNewsText.GetComponent<RectTransform>();
	}

	void Start ()
	{
		readyToEnter = false;
		// Deactivating this object and its parent at startup hides the overlay until
		// PlayExitAnimation turns both back on.
		DoneEnter(); // Do this to start off so that the next enter transition calls the code.
	}

	void OnLevelWasLoaded(int loadedLevel)
	{
		// Play the enter animation when the new scene is loaded.
		readyToEnter = true;
	}

	/// <summary>
	/// Runs again each time PlayExitAnimation reactivates the overlay. It resets the dots and picks
	/// new headlines. The integer form of Random.Range excludes its upper bound, so each index
	/// stays inside its array.
	/// </summary>
	void OnEnable ()
	{
		progress = 0;

		loadingText.text = "LOADING";

		lastProgressTime = Time.time;

		// Choose a random news headline to show while loading
		breakingNewsText.text = BREAKING_NEWS [Random.Range (0, BREAKING_NEWS.Length)];
		ronHeadlineText.text = RON_HEADLINES [Random.Range (0, RON_HEADLINES.Length)];
	}

	void Update ()
	{

		// Update background moving thing.
		Rect rect = backgroundRawImage.uvRect;
		// Mathf.Repeat wraps the offset into [0, 1). At 0.2 per second the background scrolls
		// diagonally by one full tile every 5 seconds.
		rect.x = Mathf.Repeat (Time.time * 0.2f, 1);
		rect.y = Mathf.Repeat (Time.time * 0.2f, 1);
		backgroundRawImage.uvRect = rect;

		// Every half second the text gets as many dots as progress held before the increment.
		// Progress cycles from 0 to 6, so the text runs from "LOADING" to "LOADING......" and then
		// starts over.
		if (Time.time - lastProgressTime > 0.5f) {
			lastProgressTime = Time.time;
			string progressString = "LOADING";
			for (int c=0; c<progress; c++) {
					progressString += ".";
			}
			progress += 1;
			if (progress > 6) {
				progress = 0;
			}
			loadingText.text = progressString;
		}

		// Enter needs both the loaded-level flag and the minimum display time. The flag is cleared
		// first, so the trigger fires only once per load.
		if (readyToEnter && (Time.time - timeShowStarted > MINIMUM_TIME_TO_SHOW)) {
			readyToEnter = false;
			PlayEnterAnimation ();
		}
	}

	public void TransitionTo (string sceneName)
	{
		transitionToScene = sceneName;
		// When leaving the Loading or LoadingSync scenes, no exit animation plays and the load
		// starts right away.
		if (ShouldWeSkipExitAnimation ()) {
			DoneExit ();
		} else {
			PlayExitAnimation ();
		}
	}
	
	/// <summary>
	/// Expects this object to have a parent, because it deactivates both objects.
	/// </summary>
	public void DoneEnter ()
	{
		// Enter has finished. Hide the menu.
		gameObject.SetActive (false);
		gameObject.transform.parent.gameObject.SetActive (false);
	}

	public void DoneExit ()
	{
		// When the Exit animation has finished, we should actually load the new level.
		timeShowStarted = Time.time;
		// Because this object persists, it is still there when OnLevelWasLoaded fires for the new
		// scene.
		Application.LoadLevelAsync (transitionToScene);
	}

	private void PlayEnterAnimation ()
	{
		// In the Loading, LoadingSync and Storyboard scenes the Enter trigger is not set, so this
		// path does not dismiss the overlay.
		if (!ShouldWeSkipEnterAnimation ()) {
			transitionAnimator.SetTrigger ("Enter");
		}
	}
	
	private void PlayExitAnimation ()
	{
		// The parent is activated before this object so that it becomes active in the hierarchy.
		// OnEnable then resets the text before the Exit trigger is set.
		gameObject.transform.parent.gameObject.SetActive (true);
		gameObject.SetActive (true);

		transitionAnimator.SetTrigger ("Exit");
	}

	private bool ShouldWeSkipEnterAnimation(){
		return Application.loadedLevelName == "Loading" 
			|| Application.loadedLevelName == "LoadingSync" 
			|| Application.loadedLevelName == "Storyboard";
	}

	/// <summary>
	/// Storyboard is missing from this list, so leaving it plays the exit animation even though
	/// entering it skipped the enter one.
	/// </summary>
	private bool ShouldWeSkipExitAnimation(){
		return Application.loadedLevelName == "Loading" 
			|| Application.loadedLevelName == "LoadingSync";
	}
}
