/*
 * Keeps, for each part of the 2D character rig, the index of the character whose sprite mesh it
 * wears, and applies that choice. The saved dictionary is keyed by each part's GameObject name.
 * Selecting a character previews its meshes on the parts whose layer is in the selected mask, and
 * Reset restores the saved choice. Only the OnSavePlayerSprites event writes the current choice to
 * file.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSprites : MonoBehaviour {
	public GameObject fx;
	public GameObject charRender;

	private LayerMask lm;

	private Transform chTrf;
	private Anima2D.SpriteMeshInstance[] chParts;
	private Dictionary <string, Anima2D.SpriteMesh> chPartsDict = new Dictionary<string, Anima2D.SpriteMesh> ();
	private int cs;

	private Dictionary <string, int> playerParts = new Dictionary <string, int>();

	void Awake ()
	{
		chTrf = charRender.transform;
		chParts = chTrf.GetComponentsInChildren<Anima2D.SpriteMeshInstance> ();
	}

	void OnEnable ()
	{
		foreach (Anima2D.SpriteMeshInstance _smi in chParts) {
			chPartsDict [_smi.name] = _smi.spriteMesh;
		}

		EventsKF.OnPartSelected += SelectedPart;
		EventsKF.OnCharacterSelected += SelectedCharacter;
		EventsKF.OnCharacterReset += Reset;

		EventsKF.OnSavePlayerSprites += SavePlayerSprites;

		playerParts = FilesOperations.ReadPlayerSprites ();

		// With no saved choice, every part found under the rig defaults to character 0 and is
		// saved at once.
		if (playerParts == null) {
			playerParts = new Dictionary<string, int> ();

			foreach (string _s in chPartsDict.Keys) {
				playerParts.Add (_s, 0);
			}

			FilesOperations.SavePlayerSprites (playerParts);
		}

		LoadFromDictionary ();
	}

	void OnDisable ()
	{
		EventsKF.OnPartSelected -= SelectedPart;
		EventsKF.OnCharacterSelected -= SelectedCharacter;
		EventsKF.OnCharacterReset -= Reset;

		EventsKF.OnSavePlayerSprites -= SavePlayerSprites;

	}

	void LoadFromDictionary ()
	{
		foreach (KeyValuePair<string,int> _kvp in playerParts) {
			Anima2D.SpriteMesh _tsm = FilesOperations.GetSpriteMeshByName (_kvp.Value, _kvp.Key);
			chPartsDict [_kvp.Key] = _tsm;
		}
		// Each rig part's name must be a key in the saved dictionary, or the indexer throws.
		foreach (Anima2D.SpriteMeshInstance _smi in chParts) {
			_smi.spriteMesh = FilesOperations.GetSpriteMeshByName (playerParts [_smi.name], _smi.name);
		}
	}

	void Reset ()
	{
		playerParts = FilesOperations.ReadPlayerSprites ();
		LoadFromDictionary ();
		cs = -1;
	}

	void LogPlayerParts ()
	{
		foreach (KeyValuePair<string,int> _kvp in playerParts) {
			Debug.Log (_kvp.Key + " -> " + _kvp.Value.ToString ());
		}
	}

	void SelectedPart (LayerMask _lm)
	{
		lm = _lm;
	}

	void SelectedCharacter (int charSel)
	{
		cs = charSel;
		// With an effect object present, the swap waits 0.2 seconds so it happens under the
		// effect.
		if (fx) {
			fx.SetActive (true);
			Invoke ("ChangeSprites", 0.2f);
		} else {
			ChangeSprites ();
		}
	}

	void ChangeSprites ()
	{
		CharacterKF cKF = Resources.Load<CharacterKF> ("Characters/CharacterKF_" + cs.ToString ());

		foreach (Anima2D.SpriteMeshInstance smi in chParts) {
			// << binds tighter than &, so this tests the part's layer bit in the mask; a part on
			// layer 9 needs bit 512 set.
			if ((1 << smi.gameObject.layer & lm) != 0) {
				smi.spriteMesh = FilesOperations.GetSpriteMeshByName (cs, smi.name);
				chPartsDict [smi.name] = FilesOperations.GetSpriteMeshByName (cs, smi.name);
				// Held in memory only, so the file keeps the old choice until SavePlayerSprites
				// runs and Reset can undo the preview.
				playerParts [smi.name] = cs;
			}
		}
	}

	void SavePlayerSprites ()
	{
		FilesOperations.SavePlayerSprites (playerParts);
	}

}
