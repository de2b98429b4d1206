/*
 * Rewards panel for roulette prizes, showing only the pending coins under its own title. On claim
 * it raises ExternalRewardsClose, which RouletteUI uses to show its panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteRewards : Rewards {

	void OnEnable ()
	{
		p = FilesOperations.ReadPlayerData ();

		lastMatchResult.text = SentencesReader.instance.Translation (7, -1);
		coinsAmountLabel.text = p.addedSC.ToString ("N0");

		btnClaim.onClick.AddListener (RouletteClaim);
		btnDuplicate.onClick.AddListener (WantsToDuplicate);

		btnClaim.interactable = p.addedSC > 0;
		btnDuplicate.interactable = p.addedSC > 0;

		if (p.addedSC == 0) {
			Invoke ("RouletteClaim", 2f);
		}
	}

	/// <summary>
	/// Overrides the base removal so the RouletteClaim listener added here is the one taken off.
	/// </summary>
	protected override void OnDisable ()
	{
		btnClaim.onClick.RemoveListener (RouletteClaim);
		btnDuplicate.onClick.RemoveListener (WantsToDuplicate);
		Adman.OnGetReward -= Duplicate;
	}

	void RouletteClaim ()
	{
		EventsKF.CallPlayerDataSaved ();
		Invoke ("Close", 1f);
	}

	void Close ()
	{
		EventsKF.CallExternalRewardsClose ();
	}

}
