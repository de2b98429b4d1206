/*
 * Presents the soft coins and trophies still pending from the last match and lets the player claim
 * them or watch a rewarded ad to double the coins. Claiming raises PlayerDataSaved, which starts
 * the count-up in PlayerDataUI, and one second later the panel reports that it has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rewards : MonoBehaviour {
	[Header ("UI Elements")]
	public Text lastMatchResult;
	public Text coinsAmountLabel;
	public Text trophiesAmountLabel;
	public GameObject btnsGroup;
	public Button btnClaim;
	public Button btnDuplicate;

	protected Preferences p;

	void OnEnable ()
	{
		p = FilesOperations.ReadPlayerData ();

		coinsAmountLabel.text = p.addedSC.ToString ("N0");
		trophiesAmountLabel.text = p.addedTrophies.ToString ("N0");
		lastMatchResult.text = p.addedSC > 0 ? SentencesReader.instance.Translation (33, -1) : SentencesReader.instance.Translation (32, -1);

		btnClaim.onClick.AddListener (Claim);
		btnDuplicate.onClick.AddListener (WantsToDuplicate);

		// With no coins to claim, both buttons stay disabled and the panel claims by itself after
		// two seconds.
		btnClaim.interactable = p.addedSC > 0;
		btnDuplicate.interactable = p.addedSC > 0;

		if (p.addedSC == 0) {
			Invoke ("Claim", 2f);
		}
	}

	protected virtual void OnDisable ()
	{
		btnClaim.onClick.RemoveListener (Claim);
		btnDuplicate.onClick.RemoveListener (WantsToDuplicate);
		Adman.OnGetReward -= Duplicate;
	}

	protected void Claim ()
	{
		EventsKF.CallPlayerDataSaved ();
		Invoke ("Close", 1f);
	}

	protected void WantsToDuplicate ()
	{
		Adman.OnGetReward -= Duplicate;
		Adman.OnGetReward += Duplicate;
		Adman.instance.ShowRewardedAd ();
	}

	protected void Duplicate ()
	{
		p = FilesOperations.ReadPlayerData ();
		// Only the pending coins double, so 40 becomes 80, while pending trophies stay as they
		// were.
		p.addedSC *= 2;
		FilesOperations.SavePlayerData (p);
		Invoke ("Close", 1f);
		Adman.OnGetReward -= Duplicate;
	}

	void Close ()
	{
		EventsKF.CallRewardsOperationsEnd ();
	}

}
