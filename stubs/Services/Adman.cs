// Plain stand-in for the rewarded video ad service: no ad is shown; every ad counts as watched to its
// end, so OnGetReward is raised at once.
using System;
using UnityEngine;

public class Adman
{
    public static Adman instance = new Adman();

    public static event Action OnGetReward;

    public void ShowRewardedAd()
    {
        Debug.Log("Adman: rewarded ad watched");
        if (OnGetReward != null) OnGetReward();
    }
}
