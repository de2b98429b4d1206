/*
 * Shows tournament progress when winners are announced. Round 0 plays the current-match animation
 * on the last character's bracket group. Rounds 1 and 2 copy each winner's portrait into that
 * round's slots, then play the animation on the last filled slot.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TournamentAnimations : MonoBehaviour
{
    TournamentSetup ts;

    [SerializeField]
    List<int> winnersIndexes;
    public List<GameObject> charsObjects = new List<GameObject>();

    public List<RawImage> trfRoundTwo = new List<RawImage>();
    public List<RawImage> trfRoundThree = new List<RawImage>();
    List<RawImage> lstTrfTemp = new List<RawImage>();

    private void OnEnable()
    {
        EventsKF.OnTournamentWinnersSelected += WinnersUpdated;
    }

    private void OnDisable()
    {
        EventsKF.OnTournamentWinnersSelected -= WinnersUpdated;
    }

    private void WinnersUpdated(List<int> lst, int tsRound)
    {
        // The list is copied so later changes to the caller's list do not affect the slots.
        winnersIndexes = new List<int>(lst);

        ts = FilesOperations.ReadTournamentSetup();

        if (tsRound == 0)
        {
            charsObjects[charsObjects.Count - 1].transform.parent.GetComponent<DOTweenAnimation>().DOPlayById("CurrentMatch");
        }
        
        if (tsRound == 1)
        {
            lstTrfTemp = new List<RawImage>(trfRoundTwo);
            DoAnimation();
        }

        if (tsRound == 2)
        {
            lstTrfTemp = new List<RawImage>(trfRoundThree);
            DoAnimation();
        }
    }

    private void DoAnimation()
    {
        for (int i = 0; i < winnersIndexes.Count; i++)
        {
            // Slot i takes the texture of character winnersIndexes[i], so winners 1, 2, 5, 7 fill
            // four slots with characters 1, 2, 5 and 7. charsObjects needs an entry for every
            // index used, and the slot list needs one per winner.
            lstTrfTemp[i].texture = charsObjects[winnersIndexes[i]].GetComponent<RawImage>().texture;
            lstTrfTemp[i].gameObject.SetActive(true);
        }
        lstTrfTemp[winnersIndexes.Count-1].transform.parent.GetComponent<DOTweenAnimation>().DOPlayById("CurrentMatch");
    }
}
