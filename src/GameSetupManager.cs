/*
 * Shows the entry panel for a chosen game and bet, and starts play once the entry is paid in soft
 * currency or earned through a rewarded ad. On the setup-selected event it reads the arcade or
 * tournament setup from file, based on GameGlobals.gm, and fills the panel from it and from a
 * category asset. Both entry paths set hasToStart and call EndOfPayment. EndOfPayment shows the
 * loading overlay and, two seconds later, either loads the match scene or, for a tournament,
 * closes the panel and raises the tournament-started event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameSetupManager : MonoBehaviour {


    [Header ("Game Entry Panels")]
	public GameObject gameEntryPanel;
	public Text gameEntryTitle;
    public Text gamePrize;
    public Image catIcon;
    public Text trLabelOnWin;
    public Text trLabelOnLose;
    public Button btnFreeEntry;
    public Button btnPurchaseEntry;
    public Text btnPurchaseEntryInfo;
    private TournamentSetup ts;
    private GameSetup gs;
    /// <summary>
    /// Set by either entry path and cleared by EndOfPayment, so a refresh-ends event with no entry
    /// pending does nothing.
    /// </summary>
    private bool hasToStart = false;
    private int gameModeCategory;
    private int gameModeBet;
    private string scName = string.Empty;
	
    void OnEnable(){

        EventsKF.OnGameSetupSelected += GameAndBetSelected;
        btnPurchaseEntry.onClick.AddListener (PayedEntry);
        btnFreeEntry.onClick.AddListener (VideoRewardFreeEntry);

        EventsKF.OnRefreshEnds += EndOfPayment;
    }
    void OnDisable(){
        EventsKF.OnGameSetupSelected -= GameAndBetSelected;
        EventsKF.OnRefreshEnds -= EndOfPayment;

        btnPurchaseEntry.onClick.RemoveListener (PayedEntry);
        btnFreeEntry.onClick.RemoveListener (VideoRewardFreeEntry);
    }
	
    /// <summary>
    /// Only the setup for the current mode is read here; the other field keeps whatever it held
    /// before. The category asset path is built from the mode name and the category number, e.g.
    /// Arcade and 3 give Categories/Arcade/Categoria_3.
    /// </summary>
    public void GameAndBetSelected(){

        if (GameGlobals.gm == GameMode.Arcade) {
            gs = FilesOperations.ReadGameSetup ();
        } else {
            ts = FilesOperations.ReadTournamentSetup ();
        }

        gameModeCategory = (GameGlobals.gm == GameMode.Arcade) ? gs.gameCategory : ts.category;
        gameModeBet = (GameGlobals.gm == GameMode.Arcade) ? gs.gameBet : ts.bet;
        Categoria c = Resources.Load<Categoria> ("Categories/" + GameGlobals.gm.ToString() + "/Categoria_" + gameModeCategory.ToString ());

		gameEntryTitle.text = SentencesReader.instance.Translation(c.catNameIndex, -1);
        catIcon.sprite = c.catIcon;
        gamePrize.text = (GameGlobals.gm == GameMode.Arcade) ? "+" + gs.gameSCReward.ToString("N0") : "+" + ts.scReward.ToString ("N0");
        trLabelOnWin.text =  (GameGlobals.gm == GameMode.Arcade) ? "+" + gs.trophiesOnWin.ToString () : "+" + ts.trophiesOnWin.ToString("N0");
        trLabelOnLose.text = (GameGlobals.gm == GameMode.Arcade) ? gs.trophiesOnLose.ToString () : ts.trophiesOnLose.ToString();
        // When the player's trophies reach the category's trophy count plus 10, both trophy labels
        // read 0; e.g. a category at 100 trophies and a player holding 110.
        if (FilesOperations.ReadPlayerData().playerTrophies >= c.catTrophies + 10) {
            trLabelOnWin.text = "0";
            trLabelOnLose.text = "0";
        }


        btnPurchaseEntryInfo.text = SentencesReader.instance.Translation (20) + gameModeBet.ToString ("N0") + SentencesReader.instance.Translation (19);
		// The purchase button is enabled only when the soft-currency balance covers the bet; a bet
		// of 0 always enables it.
		btnPurchaseEntry.interactable = FilesOperations.ReadPlayerData().playerSC >= gameModeBet;

		gameEntryPanel.SetActive (true);
    }

    private void PayedEntry(){
        
		Preferences prefs = FilesOperations.ReadPlayerData ();
		// The bet is subtracted from addedSC and saved before the start is triggered.
		prefs.addedSC -= gameModeBet;
		FilesOperations.SavePlayerData (prefs);

        hasToStart = true;
        EndOfPayment();
    }

    private void VideoRewardFreeEntry(){
        
        // The handler is removed again in FreeEntry, and before it is added, so an ad closed
        // without a reward leaves no second subscription.
        Adman.OnGetReward -= this.FreeEntry;
        Adman.OnGetReward += this.FreeEntry;
        Adman.instance.ShowRewardedAd ();
    }

    /// <summary>
    /// Also runs on the OnRefreshEnds event. It does nothing unless an entry has been paid or
    /// earned since the last start.
    /// </summary>
    private void EndOfPayment(){
        if (hasToStart) {
            hasToStart = false;
            scName = "KungFutbol";
            EventsKF.CallShowLoading ();
            // The two-second delay is longer than the one-second fade-in that LoadingController
            // runs for the show-loading event.
            Invoke ("LoadScene", 2.0f);
        }
    }

    private void LoadScene(){        
        // A tournament stays in this scene, hides the loading overlay and closes the panel. Every
        // other mode loads the match scene.
        if (GameGlobals.gm == GameMode.Tournament) {
            EventsKF.CallTournamentStarted ();
            EventsKF.CallHideLoading ();
            gameEntryPanel.SetActive (false);
        } else {
            SceneManager.LoadScene (scName);
        }
    }

    /// <summary>
    /// Unsubscribes itself after use, so a later reward granted elsewhere does not start another
    /// match.
    /// </summary>
    private void FreeEntry(){
        hasToStart = true;
        EndOfPayment();
        Adman.OnGetReward -= this.FreeEntry;
    }
}
