/*
 * Holds the game's static events for gameplay, input, shop, messages, roulette, tournaments and
 * the tutorial, and gives most of them a Call method that raises the event. Senders use the Call
 * method, and listeners add handlers to the event, as TutorialManager does in OnEnable and undoes
 * in OnDisable. Each Call method first checks that the event has subscribers, because invoking an
 * event with none throws a NullReferenceException. Handlers run synchronously on the caller in
 * subscription order, so a sender continues only after every listener has returned. A static event
 * keeps its handlers' objects referenced until they are removed.
 */
using UnityEngine;
using System.Collections.Generic;

public static class EventsKF 
{
	#region Events
	// GameManager, PlayerScript
	public delegate void OnGoalHandler(int playerIndex, int goal);
	/// <summary>
	/// Raised through CallGoalEvent, which passes the player index and goal value to handlers
	/// unchanged.
	/// </summary>
	public static event OnGoalHandler OnGoalEvent;

	/// <summary>
	/// Match start and end carry no arguments, so listeners must read any match state they need
	/// elsewhere.
	/// </summary>
	public static event NoParameters OnMatchStarts;

	public static event NoParameters OnMatchEnds;

	//UIManager, PlayerScript
	public static event NoParameters  OnLeft;
	public static event NoParameters  OnRight;
	/// <summary>
	/// UIManager raises OnJump and OnShoot from its buttons just before calling the player's own
	/// Jump and Shoot, so listeners run before the character acts.
	/// </summary>
	public static event NoParameters  OnJump;
	public static event NoParameters OnShoot;
	public static event NoParameters OnRoll;
	public static event NoParameters OnStunt;
	public static event NoParameters OnRollingStarts;
	public static event NoParameters OnRollingEnds;
    /// <summary>
    /// OnPartSelected sends a LayerMask and OnPartSelectedCharPart sends a CharacterParts value.
    /// They are separate events, so raising one does not raise the other.
    /// </summary>
    public delegate void OneParamLayer(LayerMask paramLm);
    public static event OneParamLayer OnPartSelected;
    /// <summary>
    /// OneParamInt is shared by OnCharacterSelected and OnRouletteSetPrizes, so one handler method
    /// can be attached to either event.
    /// </summary>
    public delegate void OneParamInt(int num);
    public static event OneParamInt OnCharacterSelected;
    public delegate void OneParamCharPart(CharacterParts cp);
    public static event OneParamCharPart OnPartSelectedCharPart;

    public static event NoParameters OnCharacterReset;

    /// <summary>
    /// OnShowMessageInt passes phrase indexes, and OnShowMessageStr passes finished strings. A
    /// listener that wants both kinds must subscribe to each.
    /// </summary>
    public delegate void ShowMessageWithInts(LocalMessages mt, int tIndex, int mIndex);
    public static event ShowMessageWithInts OnShowMessageInt;

    public delegate void ShowMessageWithStr(LocalMessages mt, string title, string mess);
    public static event ShowMessageWithStr OnShowMessageStr;

    public static event NoParameters OnSavePlayerSprites;

	/// <summary>
	/// Carries no data, so handlers that need the saved values have to read them back.
	/// </summary>
	public static event NoParameters OnPlayerDataSaved;

    public static event NoParameters OnOtherShopButtonClicked;

    public static event NoParameters OnGameSetupSelected;

	/// <summary>
	/// These loading events only signal. UIManager's ShowLoading and HideLoading fade its loading
	/// panel when they are called directly.
	/// </summary>
	public static event NoParameters OnShowLoading;

	public static event NoParameters OnHideLoading;

    public static event NoParameters OnRefreshEnds;

	public static event NoParameters OnExitMatch;

    public static event NoParameters OnRewardsOperationsEnd;

    public static event NoParameters OnRouletteStarts;

    public static event OneParamInt OnRouletteSetPrizes;

    public static event NoParameters OnRouletteEnds;

    /// <summary>
    /// OnRouletteShowPrize receives the two ints in the same order they were given to
    /// CallRouletteShowPrize.
    /// </summary>
    public delegate void TwoParamInt(int numA, int numB);
    public static event TwoParamInt OnRouletteShowPrize;

    public static event NoParameters OnTournamentStarted;

    /// <summary>
    /// The list is passed by reference, so every handler sees the same List instance. A change made
    /// by one handler is visible to the next handler and to the caller.
    /// </summary>
    public delegate void TwoParamsListInt(List<int> lst, int cIndex);
    public static event TwoParamsListInt OnTournamentWinnersSelected;

    public static event NoParameters OnCreateChars;
    public static event NoParameters OnReadChars;

    public static event NoParameters OnExternalRewardsInvoke;
    public static event NoParameters OnExternalRewardsClose;
    public static event NoParameters OnOpenRoulette;

    /// <summary>
    /// TutorialManager listens to the first-match-start and first-shoot events to open its
    /// first-time dialogues.
    /// </summary>
    public static event NoParameters OnFirstTimeMatchStarted;
    public static event NoParameters OnFirstTimeShoot;
    public static event NoParameters OnFirstTimeJump;
    #endregion

    /// <summary>
    /// Makes TutorialManager show its current step, but only while its loaded step counter is not
    /// above 0.
    /// </summary>
    public static void CallFirstTimeMatchStarted()
    {
        if (OnFirstTimeMatchStarted != null)
        {
            OnFirstTimeMatchStarted();
        }
    }

    /// <summary>
    /// Drives TutorialManager.FirstShoot, which shows a step only while its loaded step counter is
    /// 0 or 1.
    /// </summary>
    public static void CallFirstTimeShoot()
    {
        if (OnFirstTimeShoot != null)
        {
            OnFirstTimeShoot();
        }
    }

    public static void CallOpenRoulette()
    {
        if (OnOpenRoulette != null)
        {
            OnOpenRoulette();
        }
    }
    public static void CallExternalRewardsClose()
    {
        if (OnExternalRewardsClose != null)
        {
            OnExternalRewardsClose();
        }
    }

    public static void CallExternalRewardsInvoke()
    {
        if (OnExternalRewardsInvoke != null)
        {
            OnExternalRewardsInvoke();
        }
    }

	public static void CallRouletteStarts()
    {
        if (OnRouletteStarts != null)
        {
            OnRouletteStarts();
        }
    }

    public static void CallRouletteEnds()
    {
        if (OnRouletteEnds != null)
        {
            OnRouletteEnds();
        }
    }

    public static void CallRouletteShowPrize(int tryNumber, int lastLeft)
    {
        if (OnRouletteShowPrize != null)
        {
            OnRouletteShowPrize(tryNumber, lastLeft);
        }
    }

    public static void CallRouletteSetPrizes(int tryNumber)
    {
        if (OnRouletteSetPrizes != null)
        {
            OnRouletteSetPrizes(tryNumber);
        }
    }

	public static void CallReadChars()
    {
        if (OnReadChars != null)
        {
            OnReadChars();
        }
    }

	public static void CallCreateChars()
    {
        if (OnCreateChars != null)
        {
            OnCreateChars();
        }
    }

	/// <summary>
	/// Forwards the caller's list itself, not a copy. The roundIndex argument reaches handlers as
	/// cIndex.
	/// </summary>
	public static void CallTournamentWinnersSelected(List<int> lstWinners, int roundIndex)
    {
        if (OnTournamentWinnersSelected != null)
        {
            OnTournamentWinnersSelected(lstWinners, roundIndex);
        }
    }

    public static void CallTournamentStarted()
    {
        if (OnTournamentStarted != null)
        {
            OnTournamentStarted();
        }
    }

    /// <summary>
    /// UIManager.ExitGame raises this before it fades in the loading panel and loads MainMenu, so
    /// handlers run while the match scene is still loaded.
    /// </summary>
    public static void CallExitMatch()
    {
        if (OnExitMatch != null)
        {
            OnExitMatch();
        }
    }

	public static void CallGameSetupSelected()
    {
        if (OnGameSetupSelected != null)
        {
            OnGameSetupSelected();
        }
    }

	public static void CallRewardsOperationsEnd()
    {
        if (OnRewardsOperationsEnd != null)
        {
            OnRewardsOperationsEnd();
        }
    }

	public static void CallShowLoading()
    {
        if (OnShowLoading != null)
        {
            OnShowLoading();
        }
    }

	public static void CallHideLoading()
    {
        if (OnHideLoading != null)
        {
            OnHideLoading();
        }
    }

    public static void CallOtherShopButtonClicked()
    {
        if (OnOtherShopButtonClicked != null)
        {
            OnOtherShopButtonClicked();
        }
    }

	public static void CallRefreshEnds()
    {
        if (OnRefreshEnds != null)
        {
            OnRefreshEnds();
        }
    }

	public static void CallPlayerDataSaved()
    {
        if (OnPlayerDataSaved != null)
        {
            OnPlayerDataSaved();
        }
    }

    /// <summary>
    /// The indexes are forwarded as given, and no phrase lookup happens here.
    /// </summary>
    public static void CallShowMessageInt(LocalMessages mt, int titlePhraseIndex, int infoPhraseIndex)
    {
        if (OnShowMessageInt != null)
        {
            OnShowMessageInt(mt, titlePhraseIndex, infoPhraseIndex);
        }
    }

    public static void CallShowMessageStr(LocalMessages mt, string title, string mess)
    {
        if (OnShowMessageStr != null)
        {
            OnShowMessageStr(mt, title, mess);
        }
    }

    public static void CallSavePlayerSprites()
    {
        if (OnSavePlayerSprites != null)
        {
            OnSavePlayerSprites();
        }
    }

    public static void CallCharacterReset()
    {
        if (OnCharacterReset != null)
        {
            OnCharacterReset();
        }
    }

    public static void CallPartSelectedCharPart(CharacterParts cp)
    {
        if (OnPartSelectedCharPart != null)
        {
            OnPartSelectedCharPart(cp);
        }
    }

    public static void CallPartSelected(LayerMask layerSel)
    {
        if (OnPartSelected != null)
        {
            OnPartSelected(layerSel);
        }
    }

    public static void CallCharacterSelected(int charSel)
    {
        if (OnCharacterSelected != null)
        {
            OnCharacterSelected(charSel);
        }
    }

    public static void CallMatchStarts()
	{
		if (OnMatchStarts != null)
		{
			OnMatchStarts();
		}
	}

	public static void CallMatchEnds()
	{
		if (OnMatchEnds != null)
		{
			OnMatchEnds();
		}
	}

	public static event NoParameters OnPreferencesChange;
	/// <summary>
	/// UIManager.CloseAndRefreshValues raises this event.
	/// </summary>
	public static void CallPreferencesChange()
	{
		if (OnPreferencesChange != null)
		{
			OnPreferencesChange();
		}
	}

    public static void CallGoalEvent(int playerIndex, int goal)
    {
        if (OnGoalEvent != null)
        {
            OnGoalEvent(playerIndex, goal);
        }
    }

    public static void CallLeft ()
	{
        if (OnLeft != null)
        {
            OnLeft();
        }
    }

    public static void CallRight()
    {
        if (OnRight != null)
        {
            OnRight();
        }
    }

    public static void CallJump()
    {
        if (OnJump != null)
        {
            OnJump();
        }
    }

    public static void CallShoot()
    {
        if (OnShoot != null)
        {
            OnShoot();
        }
    }

    public static void CallRoll()
    {
        if (OnRoll != null)
        {
            OnRoll();
        }
    }

    public static void CallStunt()
    {
        if (OnStunt != null)
        {
            OnStunt();
        }
    }

    public static void CallRollingStarts()
    {
        if (OnRollingStarts != null)
        {
            OnRollingStarts();
        }
    }

    public static void CallRollingEnds()
    {
        if (OnRollingEnds != null)
        {
            OnRollingEnds();
        }
    }

    /// <summary>
    /// Declared at the end of the class but usable by every event above, because member order
    /// inside a C# class does not matter.
    /// </summary>
    public delegate void NoParameters();
    public delegate void OneParamObject(GameObject go);
    public delegate void OneParamList(List<int> lst);
}
