/*
 * Buys hard-currency packs. Each of six buttons passes its index to Purchase, which remembers it
 * and asks InAppPurchaseManager for the matching product. The purchase-ended callback then credits
 * the pack for that remembered index to the saved player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    #region UI_BUTTONS_DECLARATIONS
    [Header("Shop Buttons")]
    public Button btnHc_0;
    public Button btnHc_1;
    public Button btnHc_2;
    public Button btnHc_3;
    public Button btnHc_4;
    public Button btnHc_5;
    #endregion
    int btnIdx = -1;

    private void OnEnable()
    {
        btnHc_0.onClick.AddListener(delegate { Purchase(0); });
        btnHc_1.onClick.AddListener(delegate { Purchase(1); });
        btnHc_2.onClick.AddListener(delegate { Purchase(2); });
        btnHc_3.onClick.AddListener(delegate { Purchase(3); });
        btnHc_4.onClick.AddListener(delegate { Purchase(4); });
        btnHc_5.onClick.AddListener(delegate { Purchase(5); });

        InAppPurchaseManager.instance.OnPurchaseEnded += OnPurchaseEnded;
    }

    private void OnDisable()
    {
        // This clears every listener on these buttons, not only the ones added in OnEnable.
        btnHc_0.onClick.RemoveAllListeners();
        btnHc_1.onClick.RemoveAllListeners();
        btnHc_2.onClick.RemoveAllListeners();
        btnHc_3.onClick.RemoveAllListeners();
        btnHc_4.onClick.RemoveAllListeners();
        btnHc_5.onClick.RemoveAllListeners();

        InAppPurchaseManager.instance.OnPurchaseEnded -= OnPurchaseEnded;
    }

    private void Purchase(int idx)
    {
        btnIdx = idx;
        // Index 2 requests the product "hc_2_khf".
        InAppPurchaseManager.instance.Purchase("hc_" + idx + "_khf");
    }

    private void OnPurchaseEnded(bool r, string idx)
    {
        if (!r)
        {
            EventsKF.CallShowMessageInt(LocalMessages.OnlyExit, 6, 53);
            return;
        }

        Preferences p;
        int addHC = -1;
        // The amount comes from the stored btnIdx, so button 3 grants 250.
        switch (btnIdx)
        {
            case 0:
                addHC = 10;
                break;
            case 1:
                addHC = 50;
                break;
            case 2:
                addHC = 100;
                break;
            case 3:
                addHC = 250;
                break;
            case 4:
                addHC = 500;
                break;
            case 5:
                addHC = 1500;
                break;
        }

        // An index outside 0 to 5 leaves addHC at -1, and nothing is saved.
        if (addHC > 0)
        {
            p = FilesOperations.ReadPlayerData();
            p.addedHC += addHC;
            FilesOperations.SavePlayerData(p);

            EventsKF.CallShowMessageInt(LocalMessages.OnlyExit, 6, 50);
        }

        // Resetting means a later end event with no new Purchase call credits nothing.
        btnIdx = -1;

    }
}
