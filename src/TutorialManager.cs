/*
 * Shows first-time tutorial dialogues during a match and pauses the game while each one is
 * visible. It becomes the instance only while the saved FirstTime flag reads true, and it reacts
 * to EventsKF's first-match-start and first-shoot events. Each dialogue reads the saved
 * TutorialStep, looks up a title and a description by index, and writes the step back through the
 * tutStep property. It then slows time to near zero and fades the panel in. Closing the dialogue
 * fades the panel out and toggles the pause back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{

    public static TutorialManager instance;

    public enum TutorialStep
    {
        None = -1,
        Previous,
        Shoot,
        Rules,
        MatchEnded,
        BackToMenu,
        Bets,
        Customization
    }

    [Header("Graphics")]
    public GameObject fingerObject;
    public CanvasGroup dialogueObject;
    public Text dialogueTitle;
    public Text dialogueDesc;
    public Button btnCloseDialogue;


    void Awake()
    {
        if (SerializationManager.ReadFileBool("FirstTime", true))
        {
            instance = this;
        }
        else
        {
            dialogueObject.gameObject.SetActive(false);
            enabled = false;
        }

    }

    void OnEnable()
    {
        EventsKF.OnFirstTimeMatchStarted += MatchStarts;
        EventsKF.OnFirstTimeShoot += FirstShoot;
        btnCloseDialogue.onClick.AddListener(CloseDialogue);
    }

    void OnDisable()
    {
        EventsKF.OnFirstTimeMatchStarted -= MatchStarts;
        EventsKF.OnFirstTimeShoot -= FirstShoot;
        btnCloseDialogue.onClick.RemoveListener(CloseDialogue);
    }

    void MatchStarts()
    {
        // curTutStep holds the step last loaded by SetCurrentStep, which is 0 before any load.
        // Once it passes 0, later match starts show nothing.
        if (curTutStep > 0)
        {
            return;
        }
        SetCurrentStep();
    }

    void FirstShoot()
    {
        // Shots open a dialogue only while the loaded step is 0 or 1.
        if (curTutStep > 1)
        {
            return;
        }
        SetCurrentStep();
    }

    void SetCurrentStep()
    {
        int titleId = 0;
        int descId = 0;

        curTutStep = SerializationManager.ReadFileInt("TutorialStep", 0);

        // Each step uses two consecutive phrase indexes starting at 60: step 0 uses 60 and 61, and
        // step 2 uses 64 and 65.
        titleId = curTutStep * 2 + 60;
        descId = curTutStep * 2 + 61;

        dialogueTitle.text = SentencesReader.instance.Translation(titleId);
        dialogueDesc.text = SentencesReader.instance.Translation(descId);

        // Enum.GetValues orders by unsigned value, so None (-1) lands last and position curTutStep
        // maps 0 to Previous and 1 to Shoot. Assigning tutStep can save the step and run this
        // method again.
        tutStep = (TutorialStep)System.Enum.GetValues(typeof(TutorialStep)).GetValue(curTutStep);
        Pause();

        StartCoroutine(FadeIn(dialogueObject));
    }

    /// <summary>
    /// Pause is a toggle, so this call undoes the pause started when the dialogue opened.
    /// </summary>
    void CloseDialogue()
    {
        StartCoroutine(FadeOut(dialogueObject));
        Pause();
    }

    IEnumerator FadeIn(CanvasGroup cg)
    {
        float cTime = 0f;

        cg.gameObject.SetActive(true);

        // Unscaled time keeps the one-second fade running while timeScale is near zero.
        while (cTime < 1f)
        {
            cTime += Time.unscaledDeltaTime;
            cg.alpha = Mathf.Lerp(0f, 1f, cTime);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FadeOut(CanvasGroup cg)
    {
        float cTime = 0f;

        while (cTime < 1f)
        {
            cTime += Time.unscaledDeltaTime;
            cg.alpha = Mathf.Lerp(1f, 0f, cTime);
            yield return new WaitForEndOfFrame();
        }

        cg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pausa o reanuda el juego.
    /// </summary>
    void Pause()
    {

        StartCoroutine(PauseGame());
    }

    /// <summary>
    /// Each call toggles the pause. The flag flips when the ramp starts, so a second call during a
    /// ramp turns the other way.
    /// </summary>
    IEnumerator PauseGame()
    {
        if (!pausedGame)
        {
            yield return StartCoroutine(SetPauseTimeScale());
        }
        else
        {
            yield return StartCoroutine(RestoreTimeScale());
        }
    }

    IEnumerator SetPauseTimeScale()
    {
        float accPauseTime = 0f;
        pausedGame = true;

        while (accPauseTime < 1f)
        {
            accPauseTime += Time.unscaledDeltaTime;
            // Lerping from the current scale with a growing t reaches the target once about a
            // second of real time has passed. The scale is then pinned to 0.0001.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0.001f, accPauseTime);

            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 0.0001f;
    }

    IEnumerator RestoreTimeScale()
    {
        float accPauseTime = 0f;
        pausedGame = false;

        while (accPauseTime < 1f)
        {
            accPauseTime += Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, accPauseTime);

            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = 1f;
    }

    bool pausedGame;
    /// <summary>
    /// Copy of the step read in SetCurrentStep. The event handlers check it to ignore later events.
    /// </summary>
    int curTutStep;

    public TutorialStep tutStep
    {
        get
        {
            // The getter passes -1, which matches None, where SetCurrentStep passes 0.
            return (TutorialStep)SerializationManager.ReadFileInt("TutorialStep", -1);
        }
        set
        {
            bool goNext;
            goNext = !(SerializationManager.ReadFileInt("TutorialStep", -1) == (int)value);

            // Only a value above the stored one is saved, so this setter cannot move the tutorial
            // backward. When it saves, SetCurrentStep runs again with the new step.
            if ((int)value > SerializationManager.ReadFileInt("TutorialStep", -1))
            {
                SerializationManager.SaveFile("TutorialStep", (int)value);
                if (goNext)
                {
                    SetCurrentStep();
                }
            }
        }
    }


}
