/*
 * Drives the roulette panel: spending, buying and earning tickets, passing prizes on as pending
 * coins, and counting down to the next free ticket. Ticket and coin changes are written as pending
 * deltas so PlayerDataUI animates them. PlayerDataUI then raises RefreshEnds, and
 * UpdateButtonState enables spin and buy from the stored totals. When tickets reach zero, the
 * ticket clock starts unless its saved running flag says it already has, and when the clock
 * finishes it grants one free ticket.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RouletteUI : MonoBehaviour {
	[Header ("Tickets params")]
	public int hcTicketsPrice;
	public int buyTicketsAmount;
	public ClockManager ticketsClock;

	[Header ("UI Elements")]
	public RawImage rouRawImage;
	public Text ticketsAmountLabel;
	public GameObject rewardGroup;
	public CanvasGroup ticketsOptionsGroup;

	public Button btnSpin;

	public Button btnBuy;
	public Text btnBuyLabel;

	public Button btnFreeTicket;

	public Text nextFreeTicketInfo;

	private Preferences pd;
	private bool showTimeLeft;

	void OnEnable ()
	{
		EventsKF.OnOpenRoulette += ShowPanel;
		EventsKF.OnRouletteShowPrize += ShowPrize;
		EventsKF.OnExternalRewardsClose += RewardsPanelClosed;
		EventsKF.OnRefreshEnds += UpdateButtonState;

		ticketsClock.OnRestart += ClockStarts;
		ticketsClock.OnFinishWait += ClockFinish;

		btnSpin.onClick.AddListener (Spin);
		btnBuy.onClick.AddListener (BuyTickets);
		btnFreeTicket.onClick.AddListener (ShowRewardedVideo);
	}

	void OnDisable ()
	{
		EventsKF.OnOpenRoulette -= ShowPanel;
		EventsKF.OnRouletteShowPrize -= ShowPrize;
		EventsKF.OnExternalRewardsClose -= RewardsPanelClosed;
		EventsKF.OnRefreshEnds -= UpdateButtonState;

		ticketsClock.OnRestart -= ClockStarts;
		ticketsClock.OnFinishWait -= ClockFinish;

		btnSpin.onClick.RemoveListener (Spin);
		btnBuy.onClick.RemoveListener (BuyTickets);
		btnFreeTicket.onClick.RemoveListener (ShowRewardedVideo);
	}

	void LateUpdate ()
	{
		if (showTimeLeft) {
			// Refreshes the countdown text every frame while the clock is shown.
			nextFreeTicketInfo.text = ticketsClock.GetCurrentTime (false);
		}
	}

	void Spin ()
	{
		pd = FilesOperations.ReadPlayerData ();

		// Spending is a pending delta of -1 so the ticket counter animates the loss. The button
		// stays off until RefreshEnds re-enables it from the new total.
		pd.addedTickets += -1;
		FilesOperations.SavePlayerData (pd);

		btnSpin.interactable = false;

		EventsKF.CallRouletteStarts ();
	}

	void ShowPrize (int tCount, int lIndex)
	{
		int ganancia = RouletteTriesManager.GetRewardByIndexes (tCount, lIndex);
		Preferences d = FilesOperations.ReadPlayerData ();
		d.addedSC += ganancia;
		// Saved without the event, so the prize stays pending and no count-up runs until a claim
		// raises PlayerDataSaved.
		FilesOperations.SavePlayerDataNoEvent (d);

		EventsKF.CallExternalRewardsInvoke ();

		// Hides the roulette image while the prize is handled; RewardsPanelClosed restores it.
		rouRawImage.color = Color.clear;
	}

	void RewardsPanelClosed ()
	{
		ShowPanel ();
		rouRawImage.color = Color.white;
	}

	void UpdateButtonState ()
	{
		pd = FilesOperations.ReadPlayerData ();

		// Both checks use stored totals rather than pending deltas, so they match the display only
		// after PlayerDataUI has merged them.
		btnSpin.interactable = pd.playerTickets > 0;
		btnBuy.interactable = pd.playerHC >= hcTicketsPrice;

		if (pd.playerTickets == 0) {
			// The saved flag stops a reopened panel from restarting a countdown already under way.
			if (!FilesOperations.ReadTicketsClockRunning ()) {
				ticketsClock.RestartTime ();
			}

			showTimeLeft = true;
		}
	}

	void RouletteEnds ()
	{
		UpdateButtonState ();
	}

	public void ShowPanel ()
	{
		pd = FilesOperations.ReadPlayerData ();
		if (pd.playerTickets == 0) {
			StartCoroutine (FadeIn (ticketsOptionsGroup));
		}

		UpdateButtonState ();
	}

	void BuyTickets ()
	{
		pd = FilesOperations.ReadPlayerData ();
		// Example: a price of 50 and an amount of 3 give addedHC -50 and addedTickets +3, both
		// animated by PlayerDataUI.
		pd.addedHC += hcTicketsPrice * -1;
		pd.addedTickets += buyTicketsAmount;
		FilesOperations.SavePlayerData (pd);

		btnBuy.interactable = false;

		StartCoroutine (FadeOut (ticketsOptionsGroup));
	}

	void ShowRewardedVideo ()
	{
		Adman.OnGetReward -= RewardedTicket;
		Adman.OnGetReward += RewardedTicket;
		Adman.instance.ShowRewardedAd ();
	}

	void RewardedTicket ()
	{
		GetFreeTicket ();
	}

	void ClockStarts ()
	{
		FilesOperations.SaveTicketsClockRunning (true);
		showTimeLeft = true;
		NotificationsManager.CreateNotification ("RouletteTicket", SentencesReader.instance.Translation (7, -1), SentencesReader.instance.Translation (54, -1), 3605);
	}

	void ClockFinish ()
	{
		FilesOperations.SaveTicketsClockRunning (false);
		// Clearing the flag first lets the next run-out of tickets start a new countdown.
		GetFreeTicket ();
		showTimeLeft = false;
		NotificationsManager.CancelNotification ("RouletteTicket");
	}

	void GetFreeTicket ()
	{
		pd = FilesOperations.ReadPlayerData ();
		pd.addedTickets += 1;
		FilesOperations.SavePlayerData (pd);
		StartCoroutine (FadeOut (ticketsOptionsGroup));
		Adman.OnGetReward -= RewardedTicket;
	}

	IEnumerator FadeIn (CanvasGroup cg)
	{
		float cTime = 0;

		cg.gameObject.SetActive (true);

		while (cTime < 1f) {
			// Unscaled time keeps the fade running even when the time scale is zero, and each fade
			// takes about one second. FadeIn activates the group before fading in; FadeOut
			// deactivates it after fading out.
			cTime += Time.unscaledDeltaTime;
			cg.alpha = Mathf.Lerp (0f, 1f, cTime);
			yield return new WaitForEndOfFrame ();
		}

		yield break;
	}

	IEnumerator FadeOut (CanvasGroup cg)
	{
		float cTime = 0;

		while (cTime < 1f) {
			cTime += Time.unscaledDeltaTime;
			cg.alpha = Mathf.Lerp (1f, 0f, cTime);
			yield return new WaitForEndOfFrame ();
		}

		cg.gameObject.SetActive (false);

		yield break;
	}

}
