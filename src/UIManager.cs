/*
 * Runs the in-match HUD: a running timer, score labels, a goal banner, loading and pause panels,
 * and the jump and shoot buttons. OnEnable loads player data, finds the GameManagerKF and both
 * characters by tag, and wires the buttons; OnDisable unwires them. The pause and resume buttons
 * share one toggle that ramps timeScale down or up over about a second of real time and fades the
 * pause panel. Exit pauses the game, raises the exit event, fades in the loading panel and then
 * loads MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
using System;

public class UIManager : MonoBehaviour
{

    public static UIManager instance;

    [Header("Groups")]
    public CanvasGroup loadingGroup;
    public CanvasGroup pauseGroup;

    [Header("UI Elements")]
    public Text timerLabel;
    public Text targetLabel;
    public Text scorePlayer1Label, scorePlayer2Label;
    public Text countdownMessage;
    public GameObject goalMessage;

    public Button btnPause;
    public Button btnExit;
    public Button btnResume;

    [Header("Action Buttons")]
    public Button btnLeft;
    public Button btnRight;
    public Button btnJump;
    public Button btnShoot;

    [Header("Sound")]
    public AudioClip minuteClip;
    public AudioClip secondsClip;

    GameManagerKF gm;
    Text autoShootLabel;

    Preferences p;
    bool tmpAutoShoot;
    bool pausedGame;

    Color timerColor;
    int lastSeconds;

    AudioSource theAudioSource;
    CharacterAction player;
    CharacterAction cpu;

    float accTime;
    int minutes;
    int seconds;

    void Awake()
    {
        instance = this;
        theAudioSource = GetComponent<AudioSource>();

    }

    void OnEnable()
    {
        p = FilesOperations.ReadPlayerData();

        gm = FindObjectOfType<GameManagerKF>();
        scorePlayer1Label.text = gm.goalsPlayer1.ToString();
        scorePlayer2Label.text = gm.goalsPlayer2.ToString();

        btnPause.onClick.AddListener(Pause);
        // Pause and resume share the same toggle, so either button flips the current state.
        btnResume.onClick.AddListener(Pause);
        btnExit.onClick.AddListener(Exit);
        btnJump.onClick.AddListener(Jump);
        btnShoot.onClick.AddListener(Shoot);

        timerColor = timerLabel.color;

        targetLabel.text = GameGlobals.goalsLimit.ToString() + " Goals";

        // player and cpu stay unset when no object carries the tag.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterAction>();
        }
        if (GameObject.FindGameObjectWithTag("Player2") != null)
        {
            cpu = GameObject.FindGameObjectWithTag("Player2").GetComponent<CharacterAction>();
        }
    }

    void OnDisable()
    {
        btnPause.onClick.RemoveListener(Pause);
        btnResume.onClick.RemoveListener(Pause);
        btnExit.onClick.RemoveListener(Exit);
        btnJump.onClick.RemoveListener(Jump);
        btnShoot.onClick.RemoveListener(Shoot);
    }



    void Update()
    {
        if (!gm.matchStarts)
        {
            return;
        }

        // Time.deltaTime is scaled, so the clock nearly stops while the game is paused. CeilToInt
        // rounds up: after 0.2 s the label shows 00:01, and after 61.3 s it shows 01:02.
        accTime += Time.deltaTime;
        seconds = Mathf.CeilToInt(accTime) % 60;
        minutes = Mathf.CeilToInt(accTime) / 60;
        timerLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }


    /// <summary>
    /// Cambia a la escena del menú.
    /// </summary>
    void Exit()
    {
        // pausedGame flips only when a ramp ends. From a running game, this call and the one in
        // ExitGame therefore both start a pause ramp.
        Pause();
        StartCoroutine(ExitGame());
    }

    IEnumerator ExitGame()
    {
        Pause();
        EventsKF.CallExitMatch();
        yield return StartCoroutine(FadeIn(loadingGroup));
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Pausa o reanuda el juego.
    /// </summary>
    void Pause()
    {

        StartCoroutine(PauseGame());
    }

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
    /// <summary>
    /// Actualiza los valores del script de control del jugador para salto, velocidad y fuerza.
    /// </summary>

    void CloseAndRefreshValues()
    {
        // Only raises the event; this method changes no values itself.
        EventsKF.CallPreferencesChange();

    }

    IEnumerator SetPauseTimeScale()
    {
        // t grows with real time and passes 1 after about a second, at which point the scale is
        // set to 0.0001.
        float accPauseTime = 0f;

        while (accPauseTime < 1f)
        {
            accPauseTime += Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0.001f, accPauseTime);

            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 0.0001f;
        // pausedGame is set before the pause panel fades in, so its buttons resume even during the
        // fade.
        pausedGame = true;
        yield return StartCoroutine(FadeIn(pauseGroup));
    }

    IEnumerator RestoreTimeScale()
    {
        float accPauseTime = 0f;

        // Mirrors the pause ramp. pausedGame stays true until the panel has faded out, so a click
        // during the resume starts another restore instead of a pause.
        while (accPauseTime < 1f)
        {
            accPauseTime += Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, accPauseTime);

            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = 1f;
        yield return StartCoroutine(FadeOut(pauseGroup));
        pausedGame = false;
    }


    public void ShowLoading()
    {
        StartCoroutine(FadeIn(loadingGroup));
    }

    public void HideLoading()
    {
        StartCoroutine(FadeOut(loadingGroup));
    }

    /// <summary>
    /// Both fades run on unscaled time, so they last about one real second even at timeScale
    /// 0.0001. FadeIn activates the group first, and FadeOut deactivates it last.
    /// </summary>
    IEnumerator FadeIn(CanvasGroup cg)
    {
        float cTime = 0f;

        cg.gameObject.SetActive(true);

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

    void PlayClockSFx(AudioClip _clip)
    {
        // PlayOneShot lets clock sounds overlap instead of cutting each other off.
        theAudioSource.PlayOneShot(_clip);
    }

    public void UpdateScores()
    {
        scorePlayer1Label.text = gm.goalsPlayer1.ToString();
        scorePlayer2Label.text = gm.goalsPlayer2.ToString();
    }

    /// <summary>
    /// Each call starts its own hide timer, so when a second goal comes within 0.8 s the banner
    /// hides as soon as the first timer ends.
    /// </summary>
    public void ShowGoalMessage()
    {
        goalMessage.SetActive(true);
        StartCoroutine(HideGoalMessage());
    }

    IEnumerator HideGoalMessage()
    {
        float cTime = 0f;

        // Counts scaled time, so the 0.8 s banner stays up much longer while the game is paused.
        while (cTime < .8f)
        {
            cTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        goalMessage.SetActive(false);
    }

    void Shoot()
    {
        // The event is raised before the player's Shoot, so listeners run first.
        EventsKF.CallShoot();
        player.Shoot();
    }

    public void Jump()
    {
        EventsKF.CallJump();
        player.Jump();
    }

    IEnumerator JumpSleep()
    {
        float timeSleeping = 0f;
        btnJump.interactable = false;

        // Keeps the jump button non-interactable for 3 s of scaled time while its image fill grows
        // from 0 to 1, reaching 0.5 after 1.5 s.
        while (timeSleeping < 3f)
        {
            timeSleeping += Time.deltaTime;
            btnJump.GetComponent<Image>().fillAmount = timeSleeping / 3f;
            yield return new WaitForEndOfFrame();
        }

        btnJump.interactable = true;
    }
}
