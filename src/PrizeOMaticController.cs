/*
 * Runs the prize machine scene. Start fills the machine with randomly placed characters and
 * gravity hats, picked by stat score relative to the best item the player already has. Update
 * steers gravity from device tilt while the round is live. ShootHarpoon fires the
 * PrizeHarpoonController, which calls back Reel or NoPrize. Reel pulls the harpoon to x = 0 and,
 * three seconds later, HighlightPrize shows the prize, charges the coins, equips a new item and
 * saves. The reel flag and the harpoon Animator's enabled state are what mark a round as over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

public class PrizeOMaticController : MonoBehaviour {

    /// <summary>
    /// Number of slots filled in Start; with three per row this gives four rows.
    /// </summary>
    private static int PRIZES_INSIDE_MACHINE = 12;

    private PrizeHarpoonController harpoon;
    private bool reel;
    private PrizeProperties prizeWon;
    private Button backToGameButton;
    private Button retryButton;
    private Button shareButton;

	private GameObject tiltDeviceText;

    void Awake() {
        Time.timeScale = 1;
        // Sets normal time and the game's physics step before any physics runs in this scene.
        Time.fixedDeltaTime = GameConstants.FIXED_TIME_STEP;

        // Absolute scene paths; renaming or moving these objects makes the GetComponent calls fail
        // here.
        harpoon = GameObject.Find("/Prize-O-Matic/Harpoon").GetComponent<PrizeHarpoonController>();
        backToGameButton = GameObject.Find("/Canvas/BtnBackToGame").GetComponent<Button>();
        retryButton = GameObject.Find("/Canvas/BtnRetry").GetComponent<Button>();
        shareButton = GameObject.Find("/Canvas/BtnShare").GetComponent<Button>();
		tiltDeviceText = GameObject.Find ("/Canvas/TextTiltDevice");
    }

    void Start() {
        shareButton.gameObject.SetActive(false);
        int availableCoins = StoreManager.Instance.GetAvailableCoinsAcrossDevices();
        GameObject.Find("/Canvas/Coins").GetComponent<Text>().text = "" + availableCoins;

        // Best score among items the player has, a bonus item or one enabled in the store; it
        // stays 0 when there are none.
        int maxMenScore = 0;
        int maxHatScore = 0;
        foreach (GameObject go in CharactersResourceManager.Instance.menPrefabs.Values) {
            CharacterProperties props = go.GetComponent<CharacterProperties>();
            int score = props.gunAmmo + props.gunHitPoints;
            if (props.bonus || StoreManager.Instance.IsItemEnabled(props.storeItemId)) {
                if (score > maxMenScore) {
                    maxMenScore = score;
                }
            }
        }
        foreach (GameObject go in CharactersResourceManager.Instance.gravityHatsPrefabs.Values) {
            GravityHatProperties props = go.GetComponent<GravityHatProperties>();
            int score = props.boostDuration + props.gunRechargeSpeed;
            if (props.bonus || StoreManager.Instance.IsItemEnabled(props.storeItemId)) {
                if (score > maxHatScore) {
                    maxHatScore = score;
                }
            }
        }

        List<string> menInScore = new List<string>();
        List<string> menOutScore = new List<string>();
        List<string> hatsInScore = new List<string>();
        List<string> hatsOutScore = new List<string>();

        foreach (GameObject go in CharactersResourceManager.Instance.menPrefabs.Values) {
            CharacterProperties props = go.GetComponent<CharacterProperties>();
            int score = props.gunAmmo + props.gunHitPoints;
            // Items scoring at or below the best owned score go to the in list, items exactly one
            // point above go to the out list, and anything two or more above is never offered.
            // E.g. with a best of 7, scores up to 7 are in, 8 is out and 9 is left out.
            if (props.availableInPrizeMachine) {
                if (score <= maxMenScore) {
                    menInScore.Add(go.name);
                } else if (score == maxMenScore + 1) {
                    menOutScore.Add(go.name);
                }
            }
        }
        foreach (GameObject go in CharactersResourceManager.Instance.gravityHatsPrefabs.Values) {
            GravityHatProperties props = go.GetComponent<GravityHatProperties>();
            int score = props.boostDuration + props.gunRechargeSpeed;
            if (props.availableInPrizeMachine) {
                if (score <= maxHatScore) {
                    hatsInScore.Add(go.name);
                } else if (score == maxHatScore + 1) {
                    hatsOutScore.Add(go.name);
                }
            }
        }

        int y = 0;
        int x = 0;
        for (int i = 0; i < PRIZES_INSIDE_MACHINE; ++i) {
            // x % 3 picks a column at -2, 0 or 2, and y rises every third slot, giving rows at -3,
            // -1.5, 0 and 1.5; e.g. slot 4 has x = 4 and y = 1, so it lands at (0, -1.5).
            Vector3 pos = new Vector3(-2 + x % 3 * 2, -3 + y * 1.5f);
            Vector3 rot = Vector3.forward * Random.Range(0, 360);

            bool rollManOrHat = (Random.Range(0, 2) == 0);
            bool rollInOrOut = (Random.Range(0, 2) == 0);

            string manToCreate = null;
            string hatToCreate = null;

            // Out items can appear only when this first roll is true, and then they are preferred
            // over in items whenever either out list is non-empty; a false roll draws only from
            // the in lists.
            if (rollManOrHat) {
                if (menOutScore.Count > 0 || hatsOutScore.Count > 0) {
                    // Takes a man when the second roll says so or there are no hats to offer,
                    // provided men exist; otherwise a hat.
                    if ((rollInOrOut || hatsOutScore.Count == 0) && menOutScore.Count > 0) {
                        manToCreate = menOutScore[Random.Range(0, menOutScore.Count)];
                    } else if (hatsOutScore.Count > 0) {
                        hatToCreate = hatsOutScore[Random.Range(0, hatsOutScore.Count)];
                    }
                } else if (menInScore.Count > 0 || hatsInScore.Count > 0) {
                    if ((rollInOrOut || hatsInScore.Count == 0) && menInScore.Count > 0) {
                        manToCreate = menInScore[Random.Range(0, menInScore.Count)];
                    } else if (hatsInScore.Count > 0) {
                        hatToCreate = hatsInScore[Random.Range(0, hatsInScore.Count)];
                    }
                }
            } else {
                if (menInScore.Count > 0 || hatsInScore.Count > 0) {
                    if ((rollInOrOut || hatsInScore.Count == 0) && menInScore.Count > 0) {
                        manToCreate = menInScore[Random.Range(0, menInScore.Count)];
                    } else if (hatsInScore.Count > 0) {
                        hatToCreate = hatsInScore[Random.Range(0, hatsInScore.Count)];
                    }
                }
            }

            // When every list is empty the slot stays empty, but the grid position still advances.
            if (manToCreate != null) {
                GameObject man = CharactersResourceManager.Instance.menPrefabs[manToCreate];
                PrizeUtils.CreateMan(man, pos, rot);
            } else if (hatToCreate != null) {
                GameObject scaryHat = CharactersResourceManager.Instance.gravityHatsPrefabs[hatToCreate];
                PrizeUtils.CreateGravityHat(scaryHat, 0.3f, pos, rot);
            }

            ++x;
            if (x % 3 == 0) {
                ++y;
            }
        }

        SoundManager.Instance.PlayLoopableSFX(SoundManager.SFX_MENU_PRIZE_MACHINE, 0.4f);
    }

    void OnDestroy() {
        SoundManager.Instance.StopLoopableSFX();
    }

	void Update () {
		// Hides the tilt hint once 5 seconds of level time have passed.
		if (Time.timeSinceLevelLoad > 5f && tiltDeviceText.activeInHierarchy) {
			tiltDeviceText.SetActive(false);
		}
		// Tilting the device steers gravity at a fixed strength of 2 in the tilt direction until the
		// round ends with a prize hooked or none; a flat device gives zero gravity.
		if (!reel && harpoon.GetComponent<Animator>().enabled) {
			Vector3 d = Vector3.zero;
			// Only the x and y axes of the accelerometer are used; z is ignored.
			d.x = Input.acceleration.x;
			d.y = Input.acceleration.y;
			d.Normalize();
			Physics2D.gravity = d * 2f;
		}
	}

    void FixedUpdate() {
        if (reel) {
            // Each step moves the harpoon by -2x * dt, so the gap shrinks by a fixed fraction;
            // e.g. with a 0.02 step, x = 1 becomes 0.96. Movement stops within 0.001 of the
            // centre.
            if (Mathf.Abs(harpoon.transform.position.x) > 0.001f) {
                harpoon.transform.position += Vector3.right * -harpoon.transform.position.x * 2f * Time.fixedDeltaTime;
            }
        }
    }

    public void ShootHarpoon() {
        SoundManager.Instance.StopLoopableSFX();
        tiltDeviceText.SetActive (false);

        // The Animator's enabled state acts as the round-live flag; Reel and NoPrize disable it,
        // so later taps fire nothing.
        if (harpoon.GetComponent<Animator>().enabled) {
            harpoon.GetComponent<Animator>().SetTrigger("Shoot");
		    harpoon.Shoot();
            SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_WHIP_1 + Random.Range(0, 6), 1f);

            // The coin spend is logged to analytics when the shot is fired.
            GA_Resource.NewEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, AnalyticsConstants.RESOURCE_CURRENCY_COIN, 
                GameConstants.COINS_TO_WIN_PRIZE, AnalyticsConstants.RESOURCE_ITEM_TYPE_PURCHASE, AnalyticsConstants.RESOURCE_ITEM_ID_PRIZE);
        }
    }

    /// <summary>
    /// Called by the harpoon when it hooks something. Setting reel and disabling the Animator stops
    /// tilt steering, and gravity points down at strength 2 while the prize is pulled.
    /// HighlightPrize is invoked by name after 3 seconds, so renaming it breaks this call.
    /// </summary>
    public void Reel(PrizeProperties prizeProperties) {
        prizeWon = prizeProperties;
        reel = true;
        harpoon.GetComponent<Animator>().enabled = false;
        Physics2D.gravity = Vector2.down * 2;
        Invoke("HighlightPrize", 3);
    }

    private void HighlightPrize() {
        bool isBad = false;

        harpoon.GetComponent<SpringJoint2D>().enabled = false;
        harpoon.GetComponent<LineRenderer>().enabled = false;

        // Hides every prize-tagged object so that only the highlight panel shows the result.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(GameConstants.TAG_PRIZE)) {
            go.SetActive(false);
        }

        HighlightController hc = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Panels/HighlightPanel")).GetComponent<HighlightController>();
        hc.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        if (prizeWon.isGravityHat) {
            hc.HighlightGravityHat(prizeWon.goName);
            // A prize that is a bonus item or already enabled counts as bad: it is shown but not
            // equipped, and the coins are charged either way.
            if (prizeWon.isBonus || StoreManager.Instance.IsItemEnabled(prizeWon.storeId)) {
                isBad = true;
            } else {
                SettingsManager.Instance.currentGravityHatName = prizeWon.goName;
            }
            StoreManager.Instance.PurchaseItemWithCoins(StoreManager.ItemType.GRAVITY_HAT, prizeWon.storeId, GameConstants.COINS_TO_WIN_PRIZE);
        } else {
            hc.HighlightCharacter(prizeWon.goName);
            if (prizeWon.isBonus || StoreManager.Instance.IsItemEnabled(prizeWon.storeId)) {
                isBad = true;
            } else {
                SettingsManager.Instance.currentCharacterName = prizeWon.goName;
            }
            StoreManager.Instance.PurchaseItemWithCoins(StoreManager.ItemType.CHARACTER, prizeWon.storeId, GameConstants.COINS_TO_WIN_PRIZE);
        }

        // Moving the buttons to the end of the sibling list draws them above the highlight panel
        // just added to the canvas.
        backToGameButton.transform.SetAsLastSibling();
        retryButton.transform.SetAsLastSibling();

        shareButton.gameObject.SetActive(true);
        shareButton.transform.SetAsLastSibling();

        StoreManager.Instance.Save();
        // Settings are saved only when a new item was equipped.
        if (!isBad) {
            SettingsManager.Instance.Save();
        }

        int availableCoins = StoreManager.Instance.GetAvailableCoinsAcrossDevices();
        GameObject.Find("/Canvas/Coins").GetComponent<Text>().text = "" + availableCoins;

        backToGameButton.interactable = true;
        // Retry is enabled only if enough coins remain for another round.
        retryButton.interactable = (availableCoins >= GameConstants.COINS_TO_WIN_PRIZE);

        SoundManager.Instance.PlayMenuSFX(isBad ? SoundManager.SFX_MENU_BAD_PRIZE : SoundManager.SFX_MENU_GOOD_PRIZE, 1f);
    }

    public void NoPrize() {
        int availableCoins = StoreManager.Instance.GetAvailableCoinsAcrossDevices();
        retryButton.interactable = (availableCoins >= GameConstants.COINS_TO_WIN_PRIZE);
        backToGameButton.interactable = true;
        // Disabling the Animator ends tilt steering, and gravity of 3 downward lets the prizes
        // settle; this path charges no coins.
        harpoon.GetComponent<Animator>().enabled = false;
        Physics2D.gravity = Vector2.down * 3f;

        SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_BAD_PRIZE, 1f);
    }

    public void RetryClicked() {
        // Reloads the Prize scene, so Start builds a fresh set of prizes.
        TransitionManager.Instance.TransitionTo("Prize");
    }

    public void SharePrize() {
        // prizeWon is set only in Reel, and the share button is shown only by HighlightPrize,
        // which runs after Reel.
        MobileNative.ShareScreenshot(string.Format("Here's my new {0} in #WasteInSpace!!", prizeWon.isGravityHat ? "gravity hat" : "character"));
    }
}
