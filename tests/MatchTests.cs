/*
 * Match scenarios at an arcade table entered by ad cover player input, the CPU's chase and shot,
 * goals and position resets, pausing, exiting as a loss, and the scenery of table 3. StartMatch
 * seeds 1,000 SC, enters table 1 unless told otherwise, and waits 3.1 s before play is checked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;

public class MatchTests : GameTest
{
    private void StartMatch(int table = 1)
    {
        StartAfterFirstLaunch(sc: 1000);
        Enter("Arcade", 0, table, "btnFreeEntry");
        Run("wait 3.1");
    }

    [Fact]
    public void KeysMoveAndJumpShotsSetTheBallGoalsScoreAndExitCountsAsALoss()
    {
        StartMatch();
        Rigidbody2D player = Get<Rigidbody2D>("Player");

        EngineHost.PressKey(KeyCode.D);
        Run("wait 0.2");
        Assert.Equal(5f + 1f, player.velocity.x);
        EngineHost.ReleaseKey(KeyCode.D);
        Run("wait 0.1", "key W");
        Assert.Equal(0f, player.velocity.x);
        Assert.True(player.velocity.y > 0f);

        // btnShoot only sets the Shoot animator flag; the ball gets its velocity from the
        // AnimationShootEvent message sent next.
        Run("set Ball Transform.position -6,1.5", "wait 0.1", "click btnShoot");
        Assert.True(Get<Animator>("Bones").GetBool("Shoot"));
        Run("send Player AnimationShootEvent");
        Rigidbody2D ball = Get<Rigidbody2D>("Ball");
        // The expected value follows forceBallFactor's form of 15 + 4 × force level, at the
        // starting level 1; MenuTests checks 15 + 4 × 3 at level 3.
        Assert.Equal(15f + 4f, ball.velocity.x);
        Assert.True(ball.velocity.y > 0f);

        // A goal in Player1's zone scores for player 2; 1.6 s later the player is back at x −8 and
        // the ball at (0, 3.4).
        Run("set Player Transform.position -3,1.36", "send GoalZonePlayer1 OnTriggerEnter2D Ball", "wait 0.1");
        Assert.Equal("0", Label("scorePlayer1Label"));
        Assert.Equal("1", Label("scorePlayer2Label"));
        Assert.True(Active("goalMessage"));
        Run("wait 1.6");
        Assert.Equal(-8f, Find("Player").transform.position.x);
        Assert.Equal(new Vector3(0f, 3.4f), Find("Ball").transform.position);

        Run("wait 3", "click btnPause", "wait 2.5");
        Assert.True(Active("PausePanel"));
        string clock = Label("timerLabel");
        Run("wait 2");
        Assert.Equal(clock, Label("timerLabel"));
        Run("click btnResume", "wait 2.5");
        Assert.Equal(1f, Time.timeScale);
        // Exit while the pause panel still fades in: the menu runs at full speed.
        Run("click btnPause", "wait 1.3", "click btnExit", "wait 2");

        Assert.Equal("MainMenu", Scene);
        Assert.True(Active("Rewards"));
        // Leaving by Exit counts as a loss, with −2 trophies pending and goalsLimit reported as
        // the Defender score.
        Assert.Equal(-2, Data.addedTrophies);
        Assert.Equal(GameGlobals.goalsLimit, GameServicesManager.instance.scores["Defender"]);
    }

    [Fact]
    public void CpuWalksToTheBallAndShootsWhenItIsOnItsLeft()
    {
        StartMatch();
        Assert.True(Get<CharacterAction>("Cpu").isCpu);
        Run("wait 0.2");
        // The expression 5 + 2 × (0 + 1 − 1) evaluates to 5, so the Cpu's x velocity is expected
        // to be −5, moving left.
        Assert.Equal(-(5f + 2f * (0 + 1 - 1)), Get<Rigidbody2D>("Cpu").velocity.x);

        Run("set Ball Transform.position 5,1.5", "wait 2");
        Assert.True(Find("Cpu").transform.Find("Bones").GetComponent<Animator>().GetBool("Shoot"));
    }

    [Fact]
    public void SceneryFollowsTheTableTheBallAndTheGoals()
    {
        StartMatch(table: 3);

        for (int i = 0; i < 4; i++) Assert.True(Active("Stopper_" + i));
        Assert.True(Get<TrailRenderer>("Ball").enabled);

        Run("set Ball Transform.position 15,5", "set Ball Rigidbody2D.velocity 3,0", "wait 0.1");
        Assert.Equal(15f, Find("MainCamera").transform.position.x);
        Assert.Equal(Color.cyan, Get<SpriteRenderer>("BallEffect").color);
        Assert.Equal(15f, Find("ShadowBall").transform.position.x);
        // With the ball at height 5, the shadow's x scale is expected to be 1.7 / 5 = 0.34,
        // compared to three decimals.
        Assert.Equal(1.7f / 5f, Find("ShadowBall").transform.localScale.x, 3);

        float keeper = Find("GoalKeeperLeft").transform.position.y;
        Run("wait 0.5");
        Assert.NotEqual(keeper, Find("GoalKeeperLeft").transform.position.y);

        Run("send GoalZonePlayer2 OnTriggerEnter2D Ball");
        Assert.True(Active("Confetti_0"));
        Assert.True(Active("GoalFx"));
        Assert.True(Get<AudioSource>("CrowdGoal").isPlaying);

        ParticleSystem tornado = Get<ParticleSystem>("Tornado");
        // The test polls in 1 s steps for up to 41 s until the tornado plays, then up to 11 s
        // until it stops; the effector is active only while it plays.
        for (int i = 0; i < 41 && !tornado.isPlaying; i++) Run("wait 1");
        Assert.True(Active("TornadoEffector"));
        for (int i = 0; i < 11 && tornado.isPlaying; i++) Run("wait 1");
        Run("wait 0.1");
        Assert.False(Active("TornadoEffector"));
        // After one run the tornado is mirrored (z scale −1) and its effector force becomes −20.
        Assert.Equal(-1f, Find("Tornado").transform.localScale.z);
        Assert.Equal(-20f, Get<AreaEffector2D>("TornadoEffector").forceMagnitude);
    }
}
