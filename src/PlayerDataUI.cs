/*
 * Shows the player's stored totals for soft coins, hard coins, trophies and tickets, and animates
 * pending changes into them. Other code writes deltas to the added fields of the saved Preferences
 * and raises OnPlayerDataSaved. CheckPlayerData then picks the first nonzero delta, in the order
 * soft coins, hard coins, trophies, tickets, and CounterAnim counts that label from the old total
 * to the new one. When the count ends, the delta is merged into the total and saved without the
 * event, and CheckPlayerData runs again. Several pending deltas therefore animate one after
 * another until all are zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class PlayerDataUI : MonoBehaviour {
	[Header ("Groups")]
	public GameObject scGroup;
	public GameObject hcGroup;
	public GameObject trophiesGroup;
	public GameObject ticketsGroup;

	[Header ("Labels")]
	public Text hcAmount;
	public Text scAmount;
	public Text trophiesAmount;
	public Text ticketsAmount;

	[Header ("Buttons")]
	public Button btnSoftCoinsVideo;
	public Button btnMoreHardCoins;

	[Header ("FX")]
	public GameObject fxSoftCoinsIn;
	public GameObject fxSoftCoinsOut;
	public GameObject fxHardCoinsIn;
	public GameObject fxHardCoinsOut;
	public GameObject fxTrophiesIn;
	public GameObject fxTrophiesOut;

	[SerializeField]
	private Preferences playerData;

	void OnEnable ()
	{
		EventsKF.OnPlayerDataSaved += CheckPlayerData;

		btnSoftCoinsVideo.onClick.AddListener (PlayRewardedVideo);
		btnMoreHardCoins.onClick.AddListener (MoreHardCoins);

		LoadPlayerData ();
	}

	void OnDisable ()
	{
		EventsKF.OnPlayerDataSaved -= CheckPlayerData;

		btnSoftCoinsVideo.onClick.RemoveListener (PlayRewardedVideo);
		btnMoreHardCoins.onClick.RemoveListener (MoreHardCoins);

	}

	void PlayRewardedVideo ()
	{
		// Removing before adding leaves at most one subscription, even if the button is pressed
		// again before an ad pays out.
		Adman.OnGetReward -= VideoWatched;
		Adman.OnGetReward += VideoWatched;
		Adman.instance.ShowRewardedAd ();
	}

	/// <summary>
	/// Adds a fixed 100 soft coins as a pending delta rather than to the total, so the count-up
	/// shows it. The handler then unsubscribes itself, so later ads do not credit it again.
	/// </summary>
	void VideoWatched ()
	{
		playerData = FilesOperations.ReadPlayerData ();
		playerData.addedSC += 100;
		FilesOperations.SavePlayerData (playerData);
		Adman.OnGetReward -= VideoWatched;
	}

	void MoreHardCoins ()
	{
		EventsKF.CallOtherShopButtonClicked ();
	}

	void LoadPlayerData ()
	{
		playerData = FilesOperations.ReadPlayerData ();
		// Labels show stored totals only, and pending deltas appear once CounterAnim counts them
		// in. N0 adds group separators and no decimals.
		hcAmount.text = playerData.playerHC.ToString ("N0");
		scAmount.text = playerData.playerSC.ToString ("N0");
		trophiesAmount.text = playerData.playerTrophies.ToString ("N0");
		ticketsAmount.text = playerData.playerTickets.ToString ("N0");
	}

	void CheckPlayerData ()
	{
		LoadPlayerData ();

		// Only one resource animates per call, and the others wait until EndOfCounterAnim calls
		// back here. Tickets have no in or out effect objects.
		if (playerData.addedSC != 0) {
			fxSoftCoinsIn.SetActive (playerData.addedSC > 0);
			fxSoftCoinsOut.SetActive (playerData.addedSC < 0);
			StartCoroutine (CounterAnim (scGroup));
		} else if (playerData.addedHC != 0) {
			fxHardCoinsIn.SetActive (playerData.addedHC > 0);
			fxHardCoinsOut.SetActive (playerData.addedHC < 0);
			StartCoroutine (CounterAnim (hcGroup));
		} else if (playerData.addedTrophies != 0) {
			fxTrophiesIn.SetActive (playerData.addedTrophies > 0);
			fxTrophiesOut.SetActive (playerData.addedTrophies < 0);
			StartCoroutine (CounterAnim (trophiesGroup));
		} else if (playerData.addedTickets != 0) {
			StartCoroutine (CounterAnim (ticketsGroup));
		}
	}

	/// <summary>
	/// Persists the merged total with the no-event save so OnPlayerDataSaved does not fire again.
	/// It then loops through CheckPlayerData for the next delta and raises RefreshEnds, which
	/// RouletteUI uses to update its buttons.
	/// </summary>
	void EndOfCounterAnim ()
	{
		FilesOperations.SavePlayerDataNoEvent (playerData);

		CheckPlayerData ();
		EventsKF.CallRefreshEnds ();
	}

	IEnumerator CounterAnim (GameObject cg)
	{
		playerData = FilesOperations.ReadPlayerData ();

		float fIni = 0;
		float fFin = 0;
		Text cLabel = scAmount;

		float fCur = 0;
		float cTime = 0;
		Vector3 cHighScale = new Vector3 (1.08f, 1.1f, 1f);

		if (cg == scGroup) {
			fIni = playerData.playerSC;
			fFin = playerData.playerSC + playerData.addedSC;
			cLabel = scAmount;
		} else if (cg == hcGroup) {
			fIni = playerData.playerHC;
			fFin = playerData.playerHC + playerData.addedHC;
			cLabel = hcAmount;
		} else if (cg == trophiesGroup) {
			fIni = playerData.playerTrophies;
			fFin = playerData.playerTrophies + playerData.addedTrophies;
			cLabel = trophiesAmount;
		} else if (cg == ticketsGroup) {
			fIni = playerData.playerTickets;
			fFin = playerData.playerTickets + playerData.addedTickets;
			cLabel = ticketsAmount;
		}

		iTween.ScaleTo (cg, iTween.Hash ("name", "punchScale",
		                                 "time", 0.1f, "scale", cHighScale, "loopType", iTween.LoopType.pingPong));


		// Clamped so a loss larger than the balance counts down to zero, the same floor applied to
		// the stored total afterwards. Example: playerSC 30 and addedSC -50 show 30 falling to 0
		// and store 0.
		fFin = fFin < 0 ? 0 : fFin;

		// cTime grows by scaled frame time, so the count lasts about one second. Lerp clamps its
		// factor at 1, so the last frame shows the exact target. Example: 250 to 350 reads about
		// 300 at half a second.
		while (cTime < 1f) {
			cTime += Time.deltaTime;
			fCur = Mathf.Lerp (fIni, fFin, cTime);
			cLabel.text = Mathf.FloorToInt (fCur).ToString ("N0");
			yield return new WaitForEndOfFrame ();
		}

		// The group passed in chooses which total absorbs its delta. The delta is then zeroed so
		// CheckPlayerData moves on to the next one.
		if (cg == scGroup) {
			playerData.playerSC += playerData.addedSC;
			playerData.playerSC = playerData.playerSC < 0 ? 0 : playerData.playerSC;
			playerData.addedSC = 0;
		} else if (cg == hcGroup) {
			playerData.playerHC += playerData.addedHC;
			playerData.playerHC = playerData.playerHC < 0 ? 0 : playerData.playerHC;
			playerData.addedHC = 0;
		} else if (cg == trophiesGroup) {
			playerData.playerTrophies += playerData.addedTrophies;
			playerData.playerTrophies = playerData.playerTrophies < 0 ? 0 : playerData.playerTrophies;
			playerData.addedTrophies = 0;
		} else if (cg == ticketsGroup) {
			playerData.playerTickets += playerData.addedTickets;
			playerData.playerTickets = playerData.playerTickets < 0 ? 0 : playerData.playerTickets;
			playerData.addedTickets = 0;
		}

		// Stops the ping-pong pulse and puts the group back to unit scale, so it is not left
		// enlarged.
		iTween.Stop ();
		cg.GetComponent<RectTransform> ().localScale = Vector3.one;

		EndOfCounterAnim ();

		yield break;
	}
}
