/*
 * Menu scenarios cover character customization with hard-coin prices and pending spending, shop
 * purchases that fail unpaid or succeed when paid, and stat upgrades priced by level. They also
 * cover volumes kept across a restart, pending balances counting up, message frames, the loading
 * fade, and the BetaTest inspector tools. Some tests write Preferences directly with
 * SavePlayerDataNoEvent to set pending amounts without raising the saved event.
 */
using Anima2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Looks up one body part's SpriteMeshInstance under CharacterRender by its child name, such as
    /// Head or LegL.
    /// </summary>
    private static SpriteMeshInstance Part(string part)
    {
        return Find("CharacterRender").transform.Find(part).GetComponent<SpriteMeshInstance>();
    }

    [Fact]
    public void CustomizationShowsPricesBuysEquipsAndResets()
    {
        StartAfterFirstLaunch(hc: 30);
        Run("click btnCustom", "wait 1", "click btnHead", "wait 0.2");

        Assert.Equal("Head", Label("customLabel"));
        Assert.True(Active("customFrame"));
        // The selected part shows in white while the other parts are tinted.
        Assert.Equal(Color.white, Part("Head").color);
        Assert.NotEqual(Color.white, Part("LegL").color);

        Run("click btnChar_2", "wait 0.3");
        // Choosing character 2 swaps only the head mesh; the body stays on character 0's mesh.
        Assert.Same(FilesOperations.GetSpriteMeshByName(2, "Head"), Part("Head").spriteMesh);
        Assert.Same(FilesOperations.GetSpriteMeshByName(0, "Body"), Part("Body").spriteMesh);
        Assert.Equal("Price: 20", Label("actionLabel"));
        Assert.True(Active("btnBuy"));

        Run("click btnBuy");
        // Buying records −20 as pending HC instead of lowering the balance at once.
        Assert.Equal(-20, Data.addedHC);
        Assert.True(FilesOperations.IsCharacterPartOwned(2, CharacterParts.Head));
        Assert.Equal(2, FilesOperations.ReadPlayerSprites()["Head"]);
        Assert.True(Active("btnEquip"));

        Run("click btnLegs", "click btnChar_3", "wait 0.3");
        Assert.Same(FilesOperations.GetSpriteMeshByName(3, "LegL"), Part("LegL").spriteMesh);
        // The head's 20 HC are still pending, so the 10 left do not buy the legs (30).
        Run("click btnBuy");
        Assert.False(FilesOperations.IsCharacterPartOwned(3, CharacterParts.Legs));
        // Reset returns the unbought legs to character 0 but keeps the bought head.
        Run("click btnReset");
        Assert.Same(FilesOperations.GetSpriteMeshByName(0, "LegL"), Part("LegL").spriteMesh);
        Assert.Same(FilesOperations.GetSpriteMeshByName(2, "Head"), Part("Head").spriteMesh);
    }

    [Fact]
    public void BuyingWithTooFewHardCoinsOffersTheShop()
    {
        StartAfterFirstLaunch(hc: 10);
        Run("click btnCustom", "wait 1", "click btnFullParts", "click btnChar_1", "wait 0.3", "click btnBuy");

        Assert.True(Active("MessagesWithButtons"));
        Assert.Equal("You don't have enough HC. Go to the shop?", Label("infoLabelWB"));
        Assert.False(FilesOperations.IsCharacterPartOwned(1, CharacterParts.Full));
        Run("click btnAccept", "wait 1");
        Assert.False(Active("MessagesWithButtons"));
        Assert.True(Active("Shop"));
    }

    [Fact]
    public void ShopPurchaseFailsUnpaidAndAddsThePackWhenPaid()
    {
        StartAfterFirstLaunch();
        Run("click btnShop", "wait 1", "click btnHc_3");

        // Without PayForTests(true) the purchase fails and no HC is added.
        Assert.Equal("The purchase could not be completed.", Label("infoLabelWB"));
        Assert.Equal(0, Data.addedHC);

        InAppPurchaseManager.instance.PayForTests(true);
        Run("click btnHc_3");
        Assert.Equal("Purchase done!", Label("infoLabelWB"));
        Run("wait 3");
        // Pack 3 gives 250 HC once the pending amount settles.
        Assert.Equal(250, Data.playerHC);
        Assert.Equal("250", Label("HCAmount"));
    }

    [Fact]
    public void UpgradesCostTwoThousandTimesTheLevelAndStopAtMax()
    {
        StartAfterFirstLaunch(sc: 2500);
        Run("click btnShop", "wait 1");
        // The price is 2,000 × level: 2,000 at level 1 and 4,000 at level 2.
        Assert.Equal("2,000", Label("powerUpgradePrice"));

        Preferences pending = Data;
        // With 100 SC pending, the upgrade is paid from balance plus pending: 2,500 + 100 − 2,000
        // = 600.
        pending.addedSC = 100;
        FilesOperations.SavePlayerDataNoEvent(pending);
        Run("click btnUpgradePower", "wait 0.5");
        // Partway through the animation the bar is past 10 %; it ends at 20 % for level 2, where
        // level 10 shows MAX.
        Assert.True(Get<ProgressBar>("powerProgress").currentPercent > 10f);
        Run("wait 3.5");
        Assert.Equal(2, Data.currentForceLevel);
        Assert.Equal(600, Data.playerSC);
        Assert.Equal("4,000", Label("powerUpgradePrice"));
        Assert.Equal(20f, Get<ProgressBar>("powerProgress").currentPercent);

        Run("click btnUpgradeSpeed");
        // The 600 SC left is below the 2,000 that a level-1 speed upgrade costs.
        Assert.Equal("You don't have enough SC for this upgrade.", Label("infoLabelWB"));
        Assert.Equal(1, Data.currentSpeedLevel);

        Preferences p = Data;
        p.currenJumpLevel = 10;
        p.playerSC = 6000;
        FilesOperations.SavePlayerDataNoEvent(p);
        // The shop is reopened after the direct save so its labels show jump level 10 and the
        // 6,000 SC.
        Run("click btnGame", "wait 1", "click btnShop", "wait 1");
        Assert.Equal("MAX", Label("jumpUpgradePrice"));
        Assert.False(Get<Button>("btnUpgradeJump").interactable);

        // A second upgrade during the first one's animation keeps both.
        Run("click btnUpgradePower", "wait 1", "click btnUpgradeSpeed", "wait 4");
        Assert.Equal(3, Data.currentForceLevel);
        Assert.Equal(2, Data.currentSpeedLevel);
        // The 6,000 SC pays power from level 2 to 3 (4,000) and speed from 1 to 2 (2,000), leaving
        // 0.
        Assert.Equal(0, Data.playerSC);

        Run("click btnGame", "wait 1");
        Enter("Arcade", 0, 1, "btnFreeEntry");
        // Force level 3 gives 15 + 4 × 3, and jump level 10 gives 750 + 65 × 10.
        Assert.Equal(15 + 4 * 3, Get<UnityStandardAssets._2D.CharacterAction>("Player").forceBallFactor);
        Assert.Equal(750f + 65f * 10, Get<UnityStandardAssets._2D.PlatformerCharacter2D>("Player").m_JumpForceFactor);
    }

    [Fact]
    public void VolumesReachTheMixerAndComeBackOnTheNextStart()
    {
        StartAfterFirstLaunch();
        Run("click btnOptions", "wait 1", "set musicSlider Slider.value -20", "set fxSlider Slider.value -5");
        UnityEngine.Audio.AudioMixer mixer = Get<OptionsManager>("OptionsManager").masterMixer;
        Assert.Equal(-20f, mixer.parameters["musicVolume"]);
        Assert.Equal(-5f, mixer.parameters["fxVolume"]);

        // A fresh engine and a cleared SentencesReader start the game again on the same save
        // folder.
        EngineHost.Reset();
        SentencesReader.instance = null;
        Program.Start(saveFolder);
        Run("wait 0.5");
        Assert.Equal(-20f, Get<Slider>("musicSlider").value);
        // The saved volume comes back on both the slider and the mixer.
        Assert.Equal(-5f, Get<OptionsManager>("OptionsManager").masterMixer.parameters["fxVolume"]);
    }

    [Fact]
    public void PendingAmountsCountOnTheirLabelsAndFoldIntoTheBalances()
    {
        StartAfterFirstLaunch(sc: 100, trophies: 20);
        Preferences p = Data;
        p.addedSC = 300;
        p.addedTrophies = -5;
        FilesOperations.SavePlayerDataNoEvent(p);

        // Shortly after the click, SCAmount shows a value between 101 and 499. It ends at 500,
        // which is 100 above the 100 balance plus 300 pending, while trophies settle at 20 − 5 =
        // 15.
        Run("click btnSoftCoinsVideo", "wait 0.5");
        int shown = int.Parse(Label("SCAmount").Replace(",", ""));
        Assert.InRange(shown, 101, 499);
        Run("wait 3");
        Assert.Equal("500", Label("SCAmount"));
        Assert.Equal("15", Label("TrophiesAmount"));
        Assert.Equal(0, Data.addedSC);
        Assert.Equal(15, Data.playerTrophies);

        Run("click btnMoreHardCoins", "wait 1");
        Assert.True(Active("Shop"));
    }

    [Fact]
    public void MessagesOpenTheirFramesAndLoadingFadesInAndOut()
    {
        StartAfterFirstLaunch();
        // The LocalMessages kind picks the frame: SystemMessage opens MessagesOnlyExit and
        // WithButtons opens MessagesWithButtons.
        EventsKF.CallShowMessageInt(LocalMessages.SystemMessage, 6, 50);
        Assert.True(Active("MessagesOnlyExit"));
        Assert.Equal("Shop", Label("titleLabel"));
        Assert.Equal("Purchase done!", Label("infoLabel"));
        Assert.False(Active("MessagesWithButtons"));
        Run("click btnExitMessage");
        Assert.False(Active("MessagesOnlyExit"));

        EventsKF.CallShowMessageStr(LocalMessages.WithButtons, "Title", "Text");
        Assert.Equal("Text", Label("infoLabelWB"));
        Run("click btnCancel");
        Assert.False(Active("MessagesWithButtons"));

        EventsKF.CallShowLoading();
        Run("wait 1.1");
        // After 1.1 s the fade-in has reached full alpha; after hiding, another 1.1 s deactivates
        // the panel.
        Assert.Equal(1f, Get<CanvasGroup>("Loading").alpha);
        EventsKF.CallHideLoading();
        Run("wait 1.1");
        Assert.False(Active("Loading"));
    }

    [Fact]
    public void InspectorToolsAddPendingAmountsShowIconsAndForwardCallbacks()
    {
        StartAfterFirstLaunch(sc: 100);
        // Setting the amounts alone changes nothing; setChanges is what applies them as pending
        // coins.
        Run("set BetaTest BetaTest.addedHardCoins 40", "set BetaTest BetaTest.addedSoftCoins 60", "wait 0.1");
        Assert.Equal(0, Data.addedHC);
        Run("set BetaTest BetaTest.setChanges true", "wait 0.1");
        Assert.Equal(40, Data.addedHC + Data.playerHC);
        Assert.Equal(160, Data.addedSC + Data.playerSC);

        Assert.Equal("icon_preview", Find("icon0").GetComponent<Image>().sprite.name);

        Enter("Arcade", 0, 1, "btnFreeEntry");
        Run("send Crossbar OnCollisionEnter2D Ball");
        Assert.True(Active("CrossbarFx"));
    }
}
