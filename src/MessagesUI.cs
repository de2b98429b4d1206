/*
 * Shows modal messages raised through two events: one passes translation indices, the other passes
 * ready text. System messages go to the frame that has only an exit, and every other type goes to
 * the frame with buttons. Accept on that frame leads on to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagesUI : MonoBehaviour {

    [Header("Modal Windows")]
    public GameObject messagesOnlyExitFrame;
    public GameObject messagesWithButtonsFrame;
    [Header ("Only Exit")]
	public Text titleLabel;
	public Text infoLabel;
    [Header ("With Buttons")]
    public Text titleLabelWB;
    public Text infoLabelWB;
    public Button btnCancel;
    public Button btnAccept;

	void OnEnable(){
		EventsKF.OnShowMessageStr += ShowMessageStr;
		EventsKF.OnShowMessageInt += ShowMessageInt;
        btnAccept.onClick.AddListener (ClickOnAccept);
	}

	void OnDisable(){
		EventsKF.OnShowMessageStr -= ShowMessageStr;
		EventsKF.OnShowMessageInt -= ShowMessageInt;
        btnAccept.onClick.RemoveListener (ClickOnAccept);
    }

    /// <summary>
    /// Both indices are turned into text by SentencesReader before display.
    /// </summary>
    void ShowMessageInt(LocalMessages messType, int titleIndex, int infoIndex) {
        if (messType == LocalMessages.SystemMessage) {
            titleLabel.text = SentencesReader.instance.Translation(titleIndex);
            infoLabel.text = SentencesReader.instance.Translation(infoIndex);
            messagesOnlyExitFrame.SetActive(true);
        } else {
            titleLabelWB.text = SentencesReader.instance.Translation(titleIndex);
            infoLabelWB.text = SentencesReader.instance.Translation(infoIndex);
            messagesWithButtonsFrame.SetActive(true);
        }
    }

    /// <summary>
    /// Despite their names, both parameters here are shown as given, with no translation.
    /// </summary>
    void ShowMessageStr(LocalMessages messType, string titleIndex, string infoIndex) {
        if (messType == LocalMessages.SystemMessage) {
            titleLabel.text = titleIndex;
            infoLabel.text = infoIndex;
            messagesOnlyExitFrame.SetActive(true);
        } else {
            titleLabelWB.text = titleIndex;
            infoLabelWB.text = infoIndex;
            messagesWithButtonsFrame.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the other-shop-button event, which MainMenuManager handles by opening the shop, then
    /// closes the frame with buttons; the cancel button gets no listener here.
    /// </summary>
    void ClickOnAccept() {
        print("Accept");
        EventsKF.CallOtherShopButtonClicked();
        messagesWithButtonsFrame.SetActive(false);
    }

}
