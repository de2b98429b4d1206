/*
 * Lets a developer add to saved player currencies from the Inspector. Ticking setChanges makes the
 * next LateUpdate read the saved player data and add the three amounts to its added counters. It
 * then saves the data and reloads all three setups so the Inspector shows what is stored.
 */
using UnityEngine;

public class BetaTest : MonoBehaviour
{
	[Header("Serialized")]
	[SerializeField] private int addedHardCoins;
	[SerializeField] private int addedSoftCoins;
	[SerializeField] private int addedTrophies;
	public bool setChanges;

	[Space]
	[SerializeField] private Preferences playerData;
	[SerializeField] private GameSetup gs;
	[SerializeField] private TournamentSetup ts;

	private void RefreshData()
	{
		playerData = FilesOperations.ReadPlayerData ();
		gs = FilesOperations.ReadGameSetup ();
		ts = FilesOperations.ReadTournamentSetup ();
	}

	void LateUpdate()
	{
		if (setChanges) 
		{
			playerData = FilesOperations.ReadPlayerData ();
			playerData.addedHC += addedHardCoins;
			playerData.addedSC += addedSoftCoins;
			playerData.addedTrophies += addedTrophies;
			// The flag is cleared before saving so the change runs in a single frame, and the
			// amounts are zeroed afterwards so a later tick cannot add them a second time.
			setChanges = false;

			FilesOperations.SavePlayerData (playerData);

			RefreshData ();

			addedHardCoins = 0;
			addedSoftCoins = 0;
			addedTrophies = 0;
		}
	}

}
