/*
 * Lets the player buy power, speed and jump levels with soft currency, up to level 10 each. Init
 * draws each stat's bars, button state and price from the saved data. A button press reloads the
 * data, charges through CheckAndBuy, raises the level and saves. An animation then grows the bar
 * before saving again and redrawing everything through Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour
{
    #region PROGRESS_BARS_DECLARATIONS
    [Header("UI Progress Bars")]
    public ProgressBar powerProgress;
    public ProgressBar powerProgressNext;
    public ProgressBar speedProgress;
    public ProgressBar speedProgressNext;
    public ProgressBar jumpProgress;
    public ProgressBar jumpProgressNext;
    #endregion
    #region UI_BUTTONS_DECLARATIONS
    [Header("Upgrade Buttons")]
    public Button btnUpgradePower;
    public Button btnUpgradeSpeed;
    public Button btnUpgradeJump;
    #endregion
    #region PRICES_DECLARATIONS
    [Header("Prices")]
    public Text powerUpgradePrice;
    public Text speedUpgradePrice;
    public Text jumpUpgradePrice;
    #endregion

    Preferences playerData;

    public float upgradeStep = 10;

    private void OnEnable()
    {
        btnUpgradePower.onClick.AddListener(delegate { UpgradeStat(0); });
        btnUpgradeSpeed.onClick.AddListener(delegate { UpgradeStat(1); });
        btnUpgradeJump.onClick.AddListener(delegate { UpgradeStat(2); });

        Init();
    }

    private void Init()
    {
        playerData = FilesOperations.ReadPlayerData();

        // Barra de progreso actual
        powerProgress.currentPercent = (playerData.currentForceLevel * 10);
        speedProgress.currentPercent = (playerData.currentSpeedLevel * 10);
        jumpProgress.currentPercent = (playerData.currenJumpLevel * 10);

        // Barra de progreso próximo nivel 
        powerProgressNext.currentPercent = (playerData.currentForceLevel < 10) ? (playerData.currentForceLevel + 1) * 10 : 100;
        speedProgressNext.currentPercent = (playerData.currentSpeedLevel < 10) ? (playerData.currentSpeedLevel + 1) * 10 : 100;
        jumpProgressNext.currentPercent = (playerData.currenJumpLevel < 10) ? (playerData.currenJumpLevel + 1) * 10 : 100;

        // At level 3 the current bar shows 30, the next-level bar 40 and the price 6,000. At level
        // 10 both bars show 100, the button is off and the price reads MAX.
        btnUpgradePower.interactable = (playerData.currentForceLevel < 10);
        btnUpgradeSpeed.interactable = (playerData.currentSpeedLevel < 10);
        btnUpgradeJump.interactable = (playerData.currenJumpLevel < 10);

        // Setting prices
        powerUpgradePrice.text = (playerData.currentForceLevel < 10) ? (2000 *  playerData.currentForceLevel).ToString("N0"): "MAX";
        speedUpgradePrice.text = (playerData.currentSpeedLevel < 10) ? (2000 * playerData.currentSpeedLevel).ToString("N0") : "MAX";
        jumpUpgradePrice.text = (playerData.currenJumpLevel < 10) ? (2000 * playerData.currenJumpLevel).ToString("N0") : "MAX";
    }

    private void OnDisable()
    {
        btnUpgradePower.onClick.RemoveAllListeners();
        btnUpgradeSpeed.onClick.RemoveAllListeners();
        btnUpgradeJump.onClick.RemoveAllListeners();
    }

    void UpgradeStat(int stat)
    {
        // The data is reloaded so the purchase works on the latest saved values; CheckAndBuy edits
        // this same field, so it must follow this read.
        playerData = FilesOperations.ReadPlayerData();

        switch (stat)
        {
            case 0: // Power
                if (CheckAndBuy(playerData.currentForceLevel))
                {
                    playerData.currentForceLevel++;
                    // The stat value is ten times its level, e.g. level 4 gives 40.
                    playerData.powerForce = (playerData.currentForceLevel * 10);
                    StartCoroutine(ProgressBarAnim(powerProgress));
                }
                break;
            case 1: // Speed
                if (CheckAndBuy(playerData.currentSpeedLevel))
                {
                    playerData.currentSpeedLevel++;
                    playerData.speedForce = (playerData.currentSpeedLevel * 10);
                    StartCoroutine(ProgressBarAnim(speedProgress));
                }
                break;
            case 2: // Jump
                if (CheckAndBuy(playerData.currenJumpLevel))
                {
                    playerData.currenJumpLevel++;
                    playerData.jumpForce = (playerData.currenJumpLevel * 10);
                    StartCoroutine(ProgressBarAnim(jumpProgress));
                }
                break;
        }

        // Saved at once without the save event, even when nothing was bought; the bar animation
        // saves again later with the event.
        FilesOperations.SavePlayerDataNoEvent(playerData);
    }

    bool CheckAndBuy(int cLevel)
    {
        // The cost is 2000 times the level before the upgrade. At level 3, a balance of 5000 plus
        // 2000 pays 6000, taken from addedSC.
        if (playerData.playerSC + playerData.addedSC < (cLevel * 2000))
        {
            EventsKF.CallShowMessageInt(LocalMessages.OnlyExit, 5, 11);
            return false;
        }
        else
        {
            playerData.addedSC -= (2000 * cLevel);
            return true;
        }
    }

    IEnumerator ProgressBarAnim(ProgressBar pb)
    {
        float cTime = 0, dValue = 0;

        pb.gameObject.GetComponent<AudioSource>().Play();

        while (cTime < 2)
        {
            cTime += Time.deltaTime;
            // Lerp with a t of deltaTime/2 yields 5 times deltaTime, so over about two seconds the
            // bar gains about 10 percent, one level's worth.
            dValue = Mathf.Lerp(0f, 10f, Time.deltaTime / 2);
            pb.currentPercent += dValue;
            yield return new WaitForEndOfFrame();
        }

        FilesOperations.SavePlayerData(playerData);
        // Init then sets every bar to the exact value for the new level.
        Init();
    }
}
