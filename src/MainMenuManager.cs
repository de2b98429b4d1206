/*
 * Drives the main menu: it switches between full-screen canvas groups with cross-fades, moves the
 * highlight frames under the bottom-bar and body-part buttons, and starts the first-play tutorial
 * match. Button clicks and global events end in FadeToOther, which fades out currentGroup, fades
 * in the target and then makes the target current. The isFading flag makes these fades run one at
 * a time, and the navigation handlers ignore clicks while it is set. Init resets the visible
 * groups on enable and again after the rewards screen closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

	[Header("Loading Panel")]
	public CanvasGroup loadingGroup;
    [Header ("UI Groups")]
	public CanvasGroup gameGroup;
    public CanvasGroup shopGroup;
    public CanvasGroup customGroup;
    public CanvasGroup rouletteGroup;
	public CanvasGroup howToGroup;
    public CanvasGroup gameModesGroup;
    public CanvasGroup rewardsGroup;
    public CanvasGroup tournGroup;
    public CanvasGroup rouletteRewardsGroup;
    public CanvasGroup optionsGroup;
    [Header ("UI Elements")]
	public Button btnArcadeMode;
    public Button btnTournMode;
    public GameObject alertTournMode;
    public GameObject catArcadeObject;
    public GameObject catTournObject;
    [Header ("Bottom Selectors")]
    public Button btnGame;
    public Button btnShop;
    public Button btnCustom;
    public Button btnRoulette;
	public GameObject bottomFrame;
	public GameObject customFrame;
    public Button btnOptions;
    public Button btnCloseOptions;
    [Header ("Layers Shop")]
	public LayerMask headLayer;
	public LayerMask armsLayer;
	public LayerMask legsLayer;
	public LayerMask bodyLayer;
    [Header ("Body Parts Selectors")]
    public Button btnHead;
    public Button btnArms;
    public Button btnLegs;
    public Button btnBody;
    public Button btnFullParts;
    public Text customLabel;

    /// <summary>
    /// The mode picked by the arcade and tournament buttons; ChangeGameMode copies it into
    /// GameGlobals.gm.
    /// </summary>
    private GameMode gm;

	private CanvasGroup currentGroup;
    /// <summary>
    /// The group that was showing when options opened, restored by CloseOptions.
    /// </summary>
    private CanvasGroup returnToGroup;

	/// <summary>
	/// True while FadeToOther or FadeOutIn runs; checked by the GoTo handlers, by CloseOptions and
	/// by FadeToOther itself.
	/// </summary>
	private bool isFading = false;

    /// <summary>
    /// Kept in fields so OnDisable passes RemoveListener the same delegates that OnEnable added.
    /// </summary>
    private UnityAction arcadeModeAction;
    private UnityAction tournModeAction;

	void Awake() {
		// Every label lookup here goes through SentencesReader.instance; when it is missing,
		// another scene is loaded instead.
		if (SentencesReader.instance == null) {
			SceneManager.LoadScene ("KrakenLogo");
		}
	}

    void OnEnable(){
		btnGame.onClick.AddListener (GoToGame);
		btnShop.onClick.AddListener (GoToShop);
        btnCustom.onClick.AddListener (GoToCustom);
        btnRoulette.onClick.AddListener(GoToRoulette);
        btnOptions.onClick.AddListener (GoToOptions);
        btnCloseOptions.onClick.AddListener (CloseOptions);
        arcadeModeAction = delegate {
            ChangeGameMode (true);
        };
        tournModeAction = delegate {
            ChangeGameMode (false);
        };
        btnArcadeMode.onClick.AddListener (arcadeModeAction);
        btnTournMode.onClick.AddListener (tournModeAction);

        btnHead.onClick.AddListener (HeadPartsSelected);
        btnArms.onClick.AddListener (ArmsPartsSelected);
        btnLegs.onClick.AddListener (LegsPartsSelected);
        btnBody.onClick.AddListener (BodyPartsSelected);
        btnFullParts.onClick.AddListener (FullPartsSelected);

        EventsKF.OnOtherShopButtonClicked += GoToShop;
        EventsKF.OnRewardsOperationsEnd += FromRewards;
        EventsKF.OnTournamentStarted += GoToTournament;
        EventsKF.OnExternalRewardsInvoke += CheckForRouletteRewards;
        EventsKF.OnExternalRewardsClose += FromRouletteRewards;
        // On first play, with FirstTime unset (default true) and no tutorial step saved (default
        // -1), the player gets a random character from 0 to 3, because Random.Range with integers
        // excludes its upper bound. An arcade setup with every value zeroed is then saved, and the
        // match scene loads with a goal limit of 5.
        if(SerializationManager.ReadFileBool("FirstTime", true) && SerializationManager.ReadFileInt("TutorialStep", -1) == -1) {
            Random.InitState((int)System.DateTime.Now.Ticks);
            EventsKF.CallCharacterSelected(Random.Range(0, 4));

            GameSetup gs = new GameSetup();
            gs.gameType = (int)GameMode.Arcade;
            gs.gameBet = 0;
            gs.gameSCReward = 0;
            gs.gameCategory = 0;
            gs.gameSubLevel = 0;
            gs.gameTrRequired = 0;
            gs.trophiesOnWin = 0;
            gs.trophiesOnLose = 0;
            FilesOperations.SaveGameSetup(gs);
            GameGlobals.gm = GameMode.Arcade;
            GameGlobals.goalsLimit = 5;
            GameGlobals.firstTime = true;
            EventsKF.CallShowLoading();
            SceneManager.LoadScene("KungFutbol");
        }

        // Init still runs here, since the first-play block does not return.
        Init ();
	}

    /// <summary>
    /// Clears the first-play flag both on disk and in GameGlobals.
    /// </summary>
    private void MenuTutorialEnded() {
        SerializationManager.SaveFile("FirstTime", false);
        GameGlobals.firstTime = false;
    }

    private void FromRewards(){
        if(GameGlobals.firstTime)
            MenuTutorialEnded();
        // Setting currentGroup first makes FadeToOther fade out the rewards group rather than
        // whatever was current before.
        currentGroup = rewardsGroup;
		StartCoroutine (FadeFromRewards ());
	}

    // Init runs once the fade from rewards has ended, so it does not cut into it.
    IEnumerator FadeFromRewards () {
        yield return StartCoroutine (FadeToOther (gameModesGroup));
        Init ();
    }

    private void FromRouletteRewards(){
        // As in FromRewards, this picks the roulette rewards group as the one to fade out.
        currentGroup = rouletteRewardsGroup;
        StartCoroutine (FadeToOther (rouletteGroup));
    }

    /// <summary>
    /// Puts the game-modes group on screen at once, with no fade, and makes it current. After a
    /// match the flag is cleared and only the rewards group fades in. The next Init call, from
    /// FadeFromRewards, hides the custom, shop, roulette, rewards and tournament groups.
    /// </summary>
    private void Init() {
		currentGroup = gameModesGroup;
		gameModesGroup.alpha = 1;
		gameModesGroup.gameObject.SetActive (true);

		if (GameGlobals.matchEnded) {
			GameGlobals.matchEnded = false;
			StartCoroutine (FadeToOther (rewardsGroup));
			return;
		}

		customGroup.alpha = 0;
		customGroup.gameObject.SetActive (false);
		shopGroup.alpha = 0;
		shopGroup.gameObject.SetActive (false);
        rouletteGroup.alpha = 0;
        rouletteGroup.gameObject.SetActive(false);
        rewardsGroup.alpha = 0;
        rewardsGroup.gameObject.SetActive(false);
        tournGroup.alpha = 0;
        tournGroup.gameObject.SetActive(false);

        CheckTournamentState();
	}

    void OnDisable(){
        btnGame.onClick.RemoveListener (GoToGame);
        btnShop.onClick.RemoveListener (GoToShop);
        btnCustom.onClick.RemoveListener (GoToCustom);
        btnRoulette.onClick.RemoveListener (GoToRoulette);
        btnOptions.onClick.RemoveListener (GoToOptions);
        btnCloseOptions.onClick.RemoveListener (CloseOptions);
        btnArcadeMode.onClick.RemoveListener (arcadeModeAction);
        btnTournMode.onClick.RemoveListener (tournModeAction);

        btnHead.onClick.RemoveListener (HeadPartsSelected);
        btnArms.onClick.RemoveListener (ArmsPartsSelected);
        btnLegs.onClick.RemoveListener (LegsPartsSelected);
        btnBody.onClick.RemoveListener (BodyPartsSelected);
        btnFullParts.onClick.RemoveListener (FullPartsSelected);

        EventsKF.OnOtherShopButtonClicked -= GoToShop;
        EventsKF.OnRewardsOperationsEnd -= FromRewards;
        EventsKF.OnTournamentStarted -= GoToTournament;
        EventsKF.OnExternalRewardsInvoke -= CheckForRouletteRewards;
        EventsKF.OnExternalRewardsClose -= FromRouletteRewards;
    }

    /// <summary>
    /// Each GoTo handler ignores clicks while a fade runs or when its group is already current;
    /// only the bottom-bar handlers also move the bottom frame.
    /// </summary>
    private void GoToGame(){
		if (isFading == true) {
			return;
		}
		if (currentGroup == gameModesGroup) {
			return;
		}
        // Refreshes the tournament alert before the game-modes group fades in.
        CheckTournamentState();
        StartCoroutine (FadeToOther (gameModesGroup));
		MoveBottomFrame(btnGame.gameObject);
	}

	private void GoToCustom(){
		if (isFading == true) {
			return;
		}
		if (currentGroup == customGroup) {
			return;
		}
		StartCoroutine (FadeToOther (customGroup));
        MoveBottomFrame (btnCustom.gameObject);

        // On first play, the customization tutorial step is set two seconds after the fade starts,
        // and that call also clears the first-play flag.
        if (SerializationManager.ReadFileBool("FirstTime", true)) {
            Invoke("CustomTutorial", 2.0f);
        }
	}
    private void CustomTutorial() {
        TutorialManager.instance.tutStep = TutorialManager.TutorialStep.Customization;
        MenuTutorialEnded();
    }
    private void GoToShop(){
		if (isFading == true) {
			return;
		}
		if (currentGroup == shopGroup) {
			return;
		}
		StartCoroutine (FadeToOther (shopGroup));
        MoveBottomFrame (btnShop.gameObject);
	}

    private void GoToRoulette(){
        if (isFading == true) {
            return;
        }
        if (currentGroup == rouletteGroup) {
            return;
        }
        StartCoroutine (FadeToOther (rouletteGroup));
        MoveBottomFrame (btnRoulette.gameObject);
    }

    private void GoToTournament() {
        if (isFading == true) {
            return;
        }
        if (currentGroup == tournGroup) {
            return;
        }
        StartCoroutine(FadeToOther(tournGroup));

    }

    private void GoToOptions() {
        if (isFading == true) {
            return;
        }
        if (currentGroup == optionsGroup) {
            return;
        }
        // Remembered before the fade, since currentGroup becomes optionsGroup once the fade-in
        // ends.
        returnToGroup = currentGroup;
        StartCoroutine(FadeToOther(optionsGroup));

    }

    private void CloseOptions() {
        if (isFading == true) {
            return;
        }

        StartCoroutine(FadeToOther(returnToGroup));
    }

    private void CheckTournamentState() {
        // Shows the alert only for a tournament that has started and not ended; otherwise the
        // alert is left as it is.
        if (FilesOperations.ReadTournamentSetup().isStarted && !FilesOperations.ReadTournamentSetup().isEnded) {
            alertTournMode.SetActive(true);
        }
    }

    private void CheckForRewards() {
        StartCoroutine(FadeToOther(rewardsGroup));
    }

    private void CheckForRouletteRewards() {
        StartCoroutine(FadeToOther(rouletteRewardsGroup));
    }

    /// <summary>
    /// Hides the body-part frame, resets the customization label and slides the bottom frame to the
    /// pressed button's world position over 0.4 seconds.
    /// </summary>
    private void MoveBottomFrame (GameObject btnGo) {
		customFrame.SetActive (false);
        customLabel.text = SentencesReader.instance.Translation(46);
		iTween.MoveTo (bottomFrame, 
			           iTween.Hash ("time", 0.4f, 
			             "position", btnGo.transform.position,
			             "easeType", iTween.EaseType.easeInOutSine));
	}

    /// <summary>
    /// Arcade fades to the arcade category panel. Tournament fades to the tournament category
    /// panel, or straight to the tournament group when a tournament has started and not ended.
    /// There is no isFading check here; FadeToOther waits for any running fade instead.
    /// </summary>
    private void ChangeGameMode(bool isArcade) {
        CanvasGroup cgMode;
        if (isArcade) {          
            gm = GameMode.Arcade;
            cgMode = catArcadeObject.GetComponent<CanvasGroup>();
        } else {
            gm = GameMode.Tournament;
            cgMode = catTournObject.GetComponent<CanvasGroup>();
            if (FilesOperations.ReadTournamentSetup().isStarted && !FilesOperations.ReadTournamentSetup().isEnded) {
                cgMode = tournGroup;
            }
        }

        // Preferences
        GameGlobals.gm = gm;
        StartCoroutine(FadeToOther(cgMode));
        EventsKF.CallPreferencesChange();
        if (SerializationManager.ReadFileBool("FirstTime", true)) {
            Invoke("BetsTutorial", 2.0f);
        }
    }

    private void BetsTutorial() {
        TutorialManager.instance.tutStep = TutorialManager.TutorialStep.Bets;
    }

    /// <summary>
    /// Fades the tournament category panel to transparent and non-interactable without deactivating
    /// it.
    /// </summary>
    private void CloseTournamentBetsSelector(){
        CanvasGroup cgMode = catTournObject.GetComponent<CanvasGroup>();
        StartCoroutine (FadeOut (cgMode));
    }

	/// <summary>
	/// Each part handler resets the character, raises the part-selected events with its layer mask
	/// and part, moves the body-part frame under its button and sets the label.
	/// </summary>
	public void HeadPartsSelected(){
		EventsKF.CallCharacterReset ();
		EventsKF.CallPartSelected (headLayer);
        EventsKF.CallPartSelectedCharPart(CharacterParts.Head);
        MoveFrame (btnHead.gameObject);
        customLabel.text = SentencesReader.instance.Translation(41);
	}
	public void BodyPartsSelected(){
		EventsKF.CallCharacterReset ();
		EventsKF.CallPartSelected (bodyLayer);
        EventsKF.CallPartSelectedCharPart(CharacterParts.Body);
        MoveFrame (btnBody.gameObject);
        customLabel.text = SentencesReader.instance.Translation(42);
	}
	public void ArmsPartsSelected(){
		EventsKF.CallCharacterReset ();
		EventsKF.CallPartSelected (armsLayer);
        EventsKF.CallPartSelectedCharPart(CharacterParts.Arms);
        MoveFrame (btnArms.gameObject);
        customLabel.text = SentencesReader.instance.Translation(43);
	}
	public void LegsPartsSelected(){
		EventsKF.CallCharacterReset ();
		EventsKF.CallPartSelected (legsLayer);
        EventsKF.CallPartSelectedCharPart(CharacterParts.Legs);
        MoveFrame(btnLegs.gameObject);
        customLabel.text = SentencesReader.instance.Translation(44);
	}
    public void FullPartsSelected() {
        EventsKF.CallCharacterReset();
        // Full selection passes the union of the four part layer masks.
        EventsKF.CallPartSelected(headLayer | armsLayer | legsLayer | bodyLayer);
        EventsKF.CallPartSelectedCharPart(CharacterParts.Full);
        MoveFrame(btnFullParts.gameObject);
        customLabel.text = SentencesReader.instance.Translation(45);
    }

    /// <summary>
    /// Shows the body-part frame and slides it to the button's world position over 0.4 seconds,
    /// easing out only.
    /// </summary>
    private void MoveFrame (GameObject btnGo) {
        customFrame.SetActive (true);

        iTween.MoveTo (customFrame, 
            iTween.Hash ("time", 0.4f, 
                "position", btnGo.transform.position,
                "easeType", iTween.EaseType.easeOutSine));
    }

    /// <summary>
    /// Dividing by 0.4 maps elapsed scaled time onto the 0 to 1 Lerp range, e.g. 0.2 seconds gives
    /// alpha 0.5; this fade leaves isFading untouched.
    /// </summary>
    IEnumerator FadeOut(CanvasGroup cg){

		float cTime = 0.0f;

		while (cTime < 0.4f) {
			cTime += Time.deltaTime;
			cg.alpha = Mathf.Lerp (1, 0, cTime / 0.4f);
			yield return new WaitForEndOfFrame ();
		}
		cTime = 0.0f;
		cg.interactable = false;
		cg.alpha = 0.0f;
	}

	/// <summary>
	/// Dips one group to transparent and back over 0.8 seconds, holding isFading for the whole
	/// time.
	/// </summary>
	IEnumerator FadeOutIn(CanvasGroup cg){
		float cTime = 0.0f;
		isFading = true;
		while (cTime < 0.4f) {
			cTime += Time.deltaTime;
			cg.alpha = Mathf.Lerp (1, 0, cTime / 0.4f);
			yield return new WaitForEndOfFrame ();
		}
		cTime = 0.0f;
		while (cTime < 0.4f) {
			cTime += Time.deltaTime;
			cg.alpha = Mathf.Lerp (0, 1, cTime / 0.4f);
			yield return new WaitForEndOfFrame ();
		}
		cTime = 0.0f;
		isFading = false;
	}

	/// <summary>
	/// Scaled time drives these fades, so their pace follows Time.timeScale, unlike the loading
	/// overlay.
	/// </summary>
	IEnumerator FadeToOther(CanvasGroup cgIn){
		float cTime = 0.0f;
		// Waits until another running fade has ended, so two fades never overlap.
		while (isFading) {
			yield return new WaitForEndOfFrame();
		}
        isFading = true;
        while (cTime < 0.4f) {
            cTime += Time.deltaTime;
            // currentGroup is read only after the wait, so a caller that set it beforehand picks
            // the group that fades out.
            currentGroup.alpha = Mathf.Lerp (1, 0, cTime / 0.4f);
            yield return new WaitForEndOfFrame ();
        }

		currentGroup.interactable = false;
		// The outgoing group is deactivated before the incoming one is activated, so the two never
		// show together.
		currentGroup.gameObject.SetActive (false);

        cTime = 0.0f;
		cgIn.gameObject.SetActive (true);
		while (cTime < 0.4f) {
			cTime += Time.deltaTime;
			cgIn.alpha = Mathf.Lerp (0, 1, cTime / 0.4f);
			yield return new WaitForEndOfFrame ();
		}
		cgIn.interactable = true;

        // currentGroup changes only after the fade-in ends, so a FadeToOther that was waiting on
        // isFading then fades out this new group.
        currentGroup = cgIn;

        cTime = 0.0f;
		isFading = false;
	}
}
