/*
 * Runs one match. On enable it finds both sides' characters and the ball by tag, reads the saved
 * game setup and player data, and writes derived speed, jump, shot force and reload values into
 * each character's CharacterAction and PlatformerCharacter2D. Update runs a kickoff countdown
 * whenever matchStarts is false, and raises the match-start event when the countdown finishes.
 * Goal events increment the scores, then either reset positions through OnGoalActions, which
 * clears matchStarts to restart the countdown, or call EndMatch. EndMatch runs once: it computes
 * currency and trophy rewards, saves player and tournament data, and returns to the main menu
 * after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Hellmade.Sound;
using GooglePlayGames;

public class GameManagerKF : MonoBehaviour
{
    [Header("Game Parameters")]
    public float timeToStart = 3.0f;
    public float timerLimit;
    /// <summary>
    /// Captured in OnEnable; OnGoalActions moves the ball back here after every goal that does not
    /// end the match.
    /// </summary>
    private Vector2 bPosAtStart = Vector2.zero;

    [Header("Player & CPU")]
    public GameObject[] playerChars;
    public GameObject[] cpuChars;

    /// <summary>
    /// Only the first character found on each side has its start position stored and restored.
    /// </summary>
    private Vector2 playerStartPos = Vector2.zero;
    private Vector2 cpuStartPos = Vector2.zero;

    [Header("Sounds")]
    public AudioClip secSound;
    public AudioClip startSound;
    public AudioClip goalSound;
    public AudioClip endSound;

    [Header("Confetti FX")]
    public Transform confettiFX;

    [Header("Tutorial Element")]
    public TutorialManager tutManager;


    [HideInInspector]
    public int goalsPlayer1;
    [HideInInspector]
    public int goalsPlayer2;
    [HideInInspector]
    public bool matchStarts;

    private Transform afterGoalPlayer;
    private Transform afterGoalCpu;
    private GameObject b;

    /// <summary>
    /// Seconds elapsed in the current countdown, reset to 0 at each kickoff.
    /// </summary>
    private float cTime;
    /// <summary>
    /// Sum of all finished countdowns, so it stays zero only until the first kickoff; after that
    /// the countdown shows a translated message instead of digits.
    /// </summary>
    private float accTime;
    private int cTimeInt;

    private Preferences p;

    /// <summary>
    /// Set by EndMatch so that rewards and saving happen once, even if another goal, an exit event
    /// or the Tab key arrives afterwards.
    /// </summary>
    private bool gameIsFinished;

    [SerializeField] private GameSetup gs;
    private TournamentSetup ts;

    private StatsBase sb;

    /// <summary>
    /// The tag lookups run in Awake so the arrays and the ball are set before OnEnable reads their
    /// first elements and positions.
    /// </summary>
    private void Awake()
    {
        playerChars = GameObject.FindGameObjectsWithTag("Player");
        cpuChars = GameObject.FindGameObjectsWithTag("Player2");

        afterGoalCpu = GameObject.Find("GoalCpu").transform;
        afterGoalPlayer = GameObject.Find("GoalPlayer").transform;

        b = GameObject.FindGameObjectWithTag("Ball");
    }

    private void OnEnable()
    {
        // Paired with the unsubscriptions in OnDisable, so a disabled manager no longer reacts to
        // global events.
        EventsKF.OnPreferencesChange += ApplyPreferences;
        EventsKF.OnGoalEvent += GoalScored;
        EventsKF.OnExitMatch += ExitMatch;

        if (playerChars.Length > 0)
        {
            playerStartPos = playerChars[0].transform.position;
        }

        if (cpuChars.Length > 0)
        {
            cpuStartPos = cpuChars[0].transform.position;
        }

        bPosAtStart = b.transform.position;

        gs = FilesOperations.ReadGameSetup();

        // Without a saved setup the match cannot be configured, so it goes back to the menu before
        // any preferences are applied.
        if (gs == null)
        {
            SceneManager.LoadScene("MainMenu");
            return;
        }

        // The FirstTime flag selects the boosted first-match setup and turns on the tutorial.
        if (SerializationManager.ReadFileBool("FirstTime"))
        {
            ApplyPreferencesFirstMatch();
            tutManager.enabled = true;
        }
        else
        {
            ApplyPreferences();

        }

    }

    private void Update()
    {
        // Once finished, the countdown and the debug key no longer run, so no new kickoff can
        // fire.
        if (gameIsFinished)
        {
            matchStarts = false;
            return;
        }

        if (!matchStarts)
        {
            cTime += Time.deltaTime;
            cTimeInt = Mathf.FloorToInt(cTime);

            // With timeToStart 3 the digits go 3, 2, 1 as cTime passes 0, 1 and 2 seconds. After a
            // goal, timeToStart is 1.5, but accTime is already above zero, so only the text
            // appears.
            UIManager.instance.countdownMessage.text = accTime > 0 ? SentencesReader.instance.Translation(34) :
                (Mathf.FloorToInt(timeToStart) - Mathf.FloorToInt(cTime)).ToString("N0");

            // Kickoff: the sound plays, the message is cleared and the match-start event is raised
            // before matchStarts is set.
            if (cTime >= timeToStart)
            {
                GetComponent<AudioSource>().PlayOneShot(startSound);

                UIManager.instance.countdownMessage.text = string.Empty;

                StartMatch();

                accTime += cTime;

                cTime = 0f;

                matchStarts = true;

                if (GameGlobals.firstTime)
                {
                    TutorialManager.instance.tutStep = TutorialManager.TutorialStep.Previous;
                }
            }

            return;
        }

        // para debug
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (!matchStarts)
            {
                StartMatch();
            }
            else
            {
                EndMatch();
            }
        }
    }

    private void OnDisable()
    {
        EventsKF.OnPreferencesChange -= ApplyPreferences;
        EventsKF.OnGoalEvent -= GoalScored;
        EventsKF.OnExitMatch -= ExitMatch;
    }    

    /// <summary>
    /// Sets all three levels to 9 on the in-memory copy before configuring the characters. With
    /// force 9 the shot factor gets +36, jump +585 and speed +9. Afterwards the stored player data
    /// is overwritten with a new Preferences object.
    /// </summary>
    private void ApplyPreferencesFirstMatch()
    {
        p = FilesOperations.ReadPlayerData();

        sb = Resources.Load<StatsBase>("StatsBase/StatsBase_0");

        p.currenJumpLevel = 9;
        p.currentForceLevel = 9;
        p.currentSpeedLevel = 9;
        FilesOperations.SavePlayerData(p);

        SetupPlayerParameters();

        // Any game type other than Arcade is configured from the saved tournament setup.
        SetupAIParameters(gs.gameType == (int)GameMode.Arcade);

        FilesOperations.SavePlayerData(new Preferences());

    }

    private void ApplyPreferences()
    {
        p = FilesOperations.ReadPlayerData();

        sb = Resources.Load<StatsBase>("StatsBase/StatsBase_0");

        SetupPlayerParameters();

        SetupAIParameters(gs.gameType == (int)GameMode.Arcade);
    }

    /// <summary>
    /// Each level adds to a StatsBase base value: 4 shot force per force level, 1 speed per speed
    /// level, and 65 jump force per jump level. For example, level 2 gives base +8, +2 and +130.
    /// </summary>
    private void SetupPlayerParameters()
    {
        float ball = 0f;
        float reaction = 0f;
        float speed = 0f;
        float jump = 0f;

        ball = sb.paramBallFactor + (4f * p.currentForceLevel);
        reaction = sb.paramReactionTime;
        speed = sb.paramSpeedFactor + p.currentSpeedLevel;
        jump = sb.paramJumpFactor + (65f * p.currenJumpLevel);

        foreach (var item in playerChars)
        {
            CharacterAction ca = item.GetComponent<CharacterAction>();
            PlatformerCharacter2D pc2D = item.GetComponent<PlatformerCharacter2D>();

            ca.autoMove = false;
            ca.isCpu = false;

            // The shot factor is floored, so a base of 10.5 plus 36 gives 46.
            ca.forceBallFactor = Mathf.FloorToInt(ball);
            ca.cpuReactionTime = reaction;
            pc2D.m_MaxSpeed = speed;
            pc2D.m_JumpForceFactor = jump;
        }
    }

    /// <summary>
    /// Strength grows with category + subLevel - 1. Category 2, sub-level 3 gives 4, so shot +16,
    /// speed +8 and jump +260. Reload drops 0.1 per category, here base - 0.2.
    /// </summary>
    private void SetupAIParameters(bool isArcade)
    {
        float ball = 0f;
        float reaction = 0f;
        float reload = 0f;
        float speed = 0f;
        float jump = 0f;

        if (isArcade)
        {
            ball = sb.paramBallFactor + (4 * ((gs.gameCategory + gs.gameSubLevel) - 1));
            reload = sb.paramReloadFactor - (0.1f * gs.gameCategory);
            speed = sb.paramSpeedFactor + (2 * ((gs.gameCategory + gs.gameSubLevel) - 1));
            jump = sb.paramJumpFactor + (65f * ((gs.gameCategory + gs.gameSubLevel) - 1));

        }
        else
        { 
            // The tournament's CPU strength comes from the saved tournament setup.
            ts = FilesOperations.ReadTournamentSetup();
            ball = sb.paramBallFactor + (4 * ((ts.category + ts.subLevel) - 1));
            reload = sb.paramReloadFactor - (0.1f * ts.category);
            speed = sb.paramSpeedFactor + (2 * ((ts.category + ts.subLevel) - 1));
            jump = sb.paramJumpFactor + (65f * ((ts.category + ts.subLevel) - 1));
        }

        // Reuses the reaction time the player characters just received. This needs
        // SetupPlayerParameters to have run first, and at least one player character to exist.
        reaction = playerChars[0].GetComponent<CharacterAction>().cpuReactionTime;
        // Reload never goes below 1.6 seconds, so high categories cannot make the CPU shoot faster
        // than that.
        reload = reload < 1.6f ? 1.6f : reload;

        foreach (var item in cpuChars)
        {
            CharacterAction ca = item.GetComponent<CharacterAction>();
            PlatformerCharacter2D pc2D = item.GetComponent<PlatformerCharacter2D>();

            ca.autoMove = true;
            ca.isCpu = true;

            ca.forceBallFactor = Mathf.FloorToInt(ball);
            ca.cpuReactionTime = reaction;
            ca.shootReloadTime = reload;

            pc2D.m_MaxSpeed = speed;
            pc2D.m_JumpForceFactor = jump;
        }
    }

    private void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void StartMatch()
    {
        EventsKF.CallMatchStarts();

    }

    /// <summary>
    /// Forces a 0 to goal-limit score, so EndMatch treats leaving the match as a loss.
    /// </summary>
    private void ExitMatch()
    {
        goalsPlayer1 = 0;
        goalsPlayer2 = GameGlobals.goalsLimit;

        EndMatch();
    }

    private void EndMatch()
    {
        p = FilesOperations.ReadPlayerData();
        ts = FilesOperations.ReadTournamentSetup();
        
        Debug.Log("GameMode: " + GameGlobals.gm.ToString());
        
        int playerCat = 0;
        int rewardSC = 0;
        int trophiesOnWin = 0;
        int trophiesOnLose = 0;

        // Repeat calls stop here, after the player and tournament data have been read but before
        // anything is changed or saved.
        if (gameIsFinished) return;

        gameIsFinished = true;

        EventsKF.CallMatchEnds();

        EventsKF.CallShowLoading();


        // First-match path: it grants fixed starting amounts, resets the three levels to 1, and
        // skips the normal rewards.
        if (SerializationManager.ReadFileBool("FirstTime"))
        {
            p.addedHC = 10;
            p.addedSC = 1100;
            p.currenJumpLevel = 1;
            p.currentForceLevel = 1;
            p.currentSpeedLevel = 1;

            GameGlobals.matchEnded = true;

            FilesOperations.SavePlayerDataNoEvent(p);

            GameGlobals.gm = GameMode.None;

            Invoke("BackToMenu", 3);

            return;
        }

        // The player's category from trophy count is compared below with the setup's category.
        playerCat = GetCurrentCategory((int)GameGlobals.gm, p.playerTrophies);

        if (GameGlobals.gm == GameMode.Arcade)
        {
            rewardSC = gs.gameSCReward;
            trophiesOnWin = gs.trophiesOnWin;
            trophiesOnLose = gs.trophiesOnLose;

            // Completing sub-level 3 reports one achievement per category; categories outside 0 to
            // 5 report the default name.
            if (gs.gameSubLevel == 3)
            {
                string achName = "TheBeginning";

                switch (gs.gameCategory)
                {
                    case 0:
                        achName = "TheBeginning";
                        break;

                    case 1:
                        achName = "KeepGoing";
                        break;

                    case 2:
                        achName = "Climbing";
                        break;

                    case 3:
                        achName = "SeeTheTop";
                        break;

                    case 4:
                        achName = "AlmosThere";
                        break;

                    case 5:
                        achName = "TheTop";
                        break;
                }

                GameServicesManager.instance.ReportAchievement(achName);
            }

        }
        else
        {
            // Tournament rounds 0 and 1 give no currency or trophies; only round 2 and later pay
            // out.
            if (ts.round >= 2)
            {
                rewardSC = ts.scReward;
                trophiesOnWin = ts.trophiesOnWin;
                trophiesOnLose = ts.trophiesOnLose;
            }
        }

        // Playing below the player's own category earns and loses no trophies; currency is still
        // granted on a win.
        if (playerCat > gs.gameCategory)
        {            
            trophiesOnWin = 0;
            trophiesOnLose = 0;
        }

        // A draw falls into the loss branch and adds trophiesOnLose.
        if (goalsPlayer1 > goalsPlayer2)
        {
            p.addedSC += rewardSC;
            p.addedTrophies += trophiesOnWin;

            GameGlobals.matchEnded = GameGlobals.gm == GameMode.Arcade;          
        }
        else
        {
            p.addedTrophies += trophiesOnLose;

            GameGlobals.matchEnded = true;
        }

        // A win in round 0 leaves the tournament open and advances to round 1. A win in round 2,
        // or any loss, ends it. A draw before round 2 also advances the round.
        if (GameGlobals.gm == GameMode.Tournament)
        {
            GameGlobals.matchEnded = ts.round >= 2 || goalsPlayer1 < goalsPlayer2;
            ts.isEnded = ts.round >= 2 || goalsPlayer1 < goalsPlayer2;
            ts.round = ts.isEnded ? ts.round : ts.round + 1;
        }

        // The tournament setup is saved in every mode, not only in tournaments.
        FilesOperations.SaveTournamentSetup(ts);

        FilesOperations.SavePlayerDataNoEvent(p);

        GameGlobals.gm = GameMode.None;       

        GameServicesManager.instance.SubmitScore("Goaler", goalsPlayer1);
        GameServicesManager.instance.SubmitScore("Defender", goalsPlayer2);

        Invoke("BackToMenu", 2);
    }

    /// <summary>
    /// Returns the catIndex of the last asset, in the order LoadAll returns them, whose threshold
    /// is met. For example, with thresholds 0, 100 and 300 in that order, 150 trophies gives the
    /// 100 entry's index. With none met, the result is 0.
    /// </summary>
    private int GetCurrentCategory(int gm, int pTrophies)
    {
        string strGM = string.Empty;
        int cat = 0;

        strGM = gm == (int)GameMode.Arcade ? GameMode.Arcade.ToString() : GameMode.Tournament.ToString();

        var instances = Resources.LoadAll<Categoria>("Categories/" + strGM);

        foreach (var item in instances)
        {
            if (pTrophies >= item.catTrophies) //si en su respectivo modo tiene los trofeos suficientes
            {
                cat = item.catIndex;
            }
        }

        return cat;
    }

    private void BackToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Goal 2 always credits player 1 and shows confetti, and goal 1 always credits player 2. The
    /// player argument decides only which branch matches.
    /// </summary>
    private void GoalScored(int player, int goal)
    {
        if (GameGlobals.firstTime)
        {
            TutorialManager.instance.tutStep = TutorialManager.TutorialStep.Rules;
        }

        if (player == 1 && goal == 2)
        {
            goalsPlayer1++;

            ActivateConfettiFX();
        }
        else
        if (player == 2 && goal == 1)
        {
            goalsPlayer2++;
        }
        else
        if (player == 1 && goal == 1)
        {
            goalsPlayer2++;
        }
        else
        if (player == 2 && goal == 2)
        {
            goalsPlayer1++;

            ActivateConfettiFX();            
        }

        UIManager.instance.UpdateScores();

        UIManager.instance.ShowGoalMessage();

        // Kickoffs after a goal use a shorter 1.5-second countdown.
        timeToStart = 1.5f;

        if (goalsPlayer1 >= GameGlobals.goalsLimit || goalsPlayer2 >= GameGlobals.goalsLimit)
        {
            // The ball is hidden so it cannot enter a goal zone again while EndMatch runs.
            b.SetActive(false);
            EndMatch();
        }
        else
        {
            StartCoroutine(OnGoalActions());
        }
    }

    private void ActivateConfettiFX()
    {
        // Enables every direct child of confettiFX.
        foreach (Transform item in confettiFX)
        {
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the ball for 1.5 seconds, then restores the first character of each side and the ball
    /// to their start positions. Clearing matchStarts makes Update start the next countdown.
    /// </summary>
    IEnumerator OnGoalActions()
    {
        b.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        if (playerChars.Length > 0)
        {
            playerChars[0].transform.position = playerStartPos;
        }

        if (cpuChars.Length > 0)
        {
            cpuChars[0].transform.position = cpuStartPos;
        }

        b.transform.position = bPosAtStart;

        matchStarts = false;

        yield return new WaitForEndOfFrame();

        // The ball is re-enabled one frame after being moved back.
        b.SetActive(true);
    }    
}
