/*
 * Handles the character buttons and the buy, equip and reset actions of the parts shop. Character
 * clicks do nothing until a part has been selected through OnPartSelectedCharPart. A click then
 * previews that character through CharacterSelected and shows Buy or Equip depending on whether
 * the chosen part is owned. Buying, equipping and resetting raise the events PlayerSprites uses to
 * save or restore the previewed sprites.
 */
using UnityEngine.UI;

public class SelectorPartsManager : UnityEngine.MonoBehaviour {
	[UnityEngine.Header ("Character")]
	public Button[] btnChars;

	public Button btnBuy;
	public Button btnEquip;
	public Button btnReset;

	public Text actionLabel;

	private int lastCharSel = -10;

	CharacterParts cp;

	private int price;

	private bool areLocked = true;

	void Awake ()
	{
	}

	void OnEnable ()
	{
		EventsKF.OnPartSelectedCharPart += SelectedPart;

		// Anonymous delegates cannot be matched by RemoveListener, so OnDisable clears each button
		// with RemoveAllListeners. btnChars needs at least four entries.
		btnChars [0].onClick.AddListener (delegate {
			CharacterSelected (0);
		});
		btnChars [1].onClick.AddListener (delegate {
			CharacterSelected (1);
		});
		btnChars [2].onClick.AddListener (delegate {
			CharacterSelected (2);
		});
		btnChars [3].onClick.AddListener (delegate {
			CharacterSelected (3);
		});

		// Each enable starts with the full-character part until a part selection arrives.
		cp = CharacterParts.Full;

		btnBuy.onClick.AddListener (Buy);
		btnEquip.onClick.AddListener (Equip);
		btnReset.onClick.AddListener (Reset);
	}

	void OnDisable ()
	{
		EventsKF.OnPartSelectedCharPart -= SelectedPart;

		btnChars [0].onClick.RemoveAllListeners ();
		btnChars [1].onClick.RemoveAllListeners ();
		btnChars [2].onClick.RemoveAllListeners ();
		btnChars [3].onClick.RemoveAllListeners ();

		btnBuy.onClick.RemoveListener (Buy);
		btnEquip.onClick.RemoveListener (Equip);
		btnReset.onClick.RemoveListener (Reset);
	}

	void CharacterSelected (int charIndex)
	{
		bool isOwned = false;

		if (areLocked) {
			return;
		}

		EventsKF.CallCharacterSelected (charIndex);
		lastCharSel = charIndex;

		// Character 0 counts as owned and skips the price lookup, so the label and price keep
		// their previous values.
		if (lastCharSel > 0) {
			price = FilesOperations.ReadCharacterPartPrice (lastCharSel, cp);
			isOwned = lastCharSel > 0 ? FilesOperations.IsCharacterPartOwned (lastCharSel, cp) : true;
			actionLabel.text = SentencesReader.instance.Translation (8, -1) + price.ToString ("N0");

		} else {
			isOwned = true;
		}

		btnBuy.gameObject.SetActive (!isOwned);
		btnEquip.gameObject.SetActive (isOwned);
		btnReset.gameObject.SetActive (true);
	}

	void SelectedPart (CharacterParts _cp)
	{
		cp = _cp;
		areLocked = false;
	}

	void Buy ()
	{

		Preferences p = FilesOperations.ReadPlayerData ();

		// The check counts the pending changes with the stored premium balance.
		if (p.playerHC + p.addedHC < price) {
			// Example: playerHC 120 and addedHC -50 leave 70, so a price of 80 shows the message
			// and reverts the preview.
			EventsKF.CallShowMessageInt (LocalMessages.WithButtons, 5, 10);
			Reset ();
		} else {
			
			// Charged as a pending delta so PlayerDataUI animates the cost. The part is then
			// marked owned and the previewed look saved.
			p.addedHC -= price;
			FilesOperations.SavePlayerData (p);
			FilesOperations.BuyCharacterPart (lastCharSel, cp);
			EventsKF.CallSavePlayerSprites ();
			btnBuy.gameObject.SetActive (false);
			btnEquip.gameObject.SetActive (true);
		}
	}

	void Equip ()
	{
		EventsKF.CallSavePlayerSprites ();
		btnEquip.gameObject.SetActive (false);
	}

	void Reset ()
	{
		// PlayerSprites answers this event by reloading the saved sprites, which discards the
		// unsaved preview.
		EventsKF.CallCharacterReset ();
		lastCharSel = -1;
	}

}
