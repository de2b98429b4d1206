/*
 * Sells roulette tickets for hard currency. The purchase button checks the balance, moves the cost
 * and tickets through the saved player data, then refreshes the locker that hides the roulette
 * while the player has no tickets. The refresh also runs after every spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoulettePurchasesManager : MonoBehaviour
{
    #region PURCHASE_REFERENCES
    [Header("Purchases Reference")]
    public string ticketPurchasesId = "tickets_0";
    #endregion
    public int ticketsPrice = 25;
    public int ticketsAmount = 0;
    #region UI_REFERENCE_OBJECTS
    [Header("UI Reference Objects")]
    public GameObject rouletteLocker;
    public GameObject rewardsGroup;
    #endregion
    #region UI_PURCHASES_OBJECTS
    [Header("UI Purchases Objects")]
    public GameObject roulettePurchasesLocker;
    public Button btnPurchaseTickets;
    public Text ticketsPriceLabel;
    #endregion

    Preferences p;

    private void OnEnable()
    {
        EventsKF.OnRouletteEnds += ReloadData;
        btnPurchaseTickets.onClick.AddListener(PurchaseTickets);
        ReloadData();
    }

    public void ReloadData()
    {
        p = FilesOperations.ReadPlayerData();
        if (p.playerTickets == 0)
        {
            ticketsPriceLabel.text = SentencesReader.instance.Translation(0).Replace("#VAR#", ticketsPrice.ToString("N0"));
        }

        // The locker shows only when playerTickets is exactly zero.
        roulettePurchasesLocker.SetActive((p.playerTickets == 0) ? true : false);
    }

    private void PurchaseTickets()
    {
        p = FilesOperations.ReadPlayerData();
        // The spendable balance is the sum of both fields: 20 plus 10 covers a price of 25.
        if (p.playerHC + p.addedHC < ticketsPrice)
        {
            ActionPurchaseCompleted(false);
            return;
        }

        ActionPurchaseCompleted(true);
    }

    private void OnDisable()
    {
        EventsKF.OnRouletteEnds -= ReloadData;
        btnPurchaseTickets.onClick.RemoveListener(PurchaseTickets);
    }

    void ActionPurchaseCompleted(bool success)
    {
        if (success)
        {
            // Data is read again so the change is applied to the latest saved values.
            p = FilesOperations.ReadPlayerData();
            p.addedTickets += ticketsAmount;
            // The cost is recorded as a negative addedHC rather than by changing playerHC.
            p.addedHC += -ticketsPrice;
            FilesOperations.SavePlayerData(p);
            EventsKF.CallShowMessageInt(LocalMessages.OnlyExit, 0, 0);
        }
        else
        {
            EventsKF.CallShowMessageInt(LocalMessages.WithButtons, 5, 10);
        }

        ReloadData();
    }
}
