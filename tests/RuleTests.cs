/*
 * These tests check the rules beneath the job tests. Covered are the limits on spawning pieces,
 * level penalties, lives and highscore on the end screen, and the gauge cap. So are the cases
 * where flips and jumps are refused, smoke and fall deaths, the time scale after landing, and
 * which background layers stop. Each test starts from a fresh Play.Game1 or, for the analytics
 * checks, from a cleared event list.
 */
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Body reads the current runner each time, so a respawned runner is picked up.
    /// </summary>
    static Rigidbody2D Body => Play.Game.runner.GetComponent<Rigidbody2D>();

    [Fact]
    public void SpawnRerollsPiecesAboveTheLevelAndSpawnsTheEndOnce()
    {
        Play.Game1(level: 1);
        var seen = new HashSet<GameObject>();
        // Over 1500 frames every piece ever seen is collected. Level 1 must never offer lvl (2),
        // must spawn the end piece once, and must spawn the start piece more than three times.
        for (int i = 0; i < 1500; i++)
        {
            seen.UnionWith(GameObject.FindGameObjectsWithTag("seq"));
            EngineStandIn.Frame();
        }
        var names = seen.Select(s => s.name).ToList();
        Assert.Single(names, "end(Clone)");
        Assert.DoesNotContain("lvl (2)(Clone)", names);
        Assert.True(names.Count(n => n == "start(Clone)") > 3);
    }

    [Fact]
    public void OutOfLivesLowersTheLevelByTwoFlooredAtZero()
    {
        Play.Game1(level: 5);
        // Each call lowers the level by two: 5 to 3, 3 to 1, then 1 to 0 instead of -1.
        Play.Game.outOfLives();
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Play.Game.outOfLives();
        Play.Game.outOfLives();
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void DeathwallTakesOneLifeAndTheTriggerGivesNoKnockBack()
    {
        Play.Game1();
        var wall = Play.Named("wall(Clone)");
        // A trigger followed by a hit on the same wall takes only one life, 25 to 24. The x
        // velocity stays 0, so no knock-back, and the runner's particles stop emitting.
        EngineStandIn.Trigger(Play.Game.runner, wall);
        EngineStandIn.Hit(Play.Game.runner, wall);
        Assert.Equal(24, PlayerPrefs.GetInt("lives"));
        Assert.True(Play.Runner.death);
        Assert.Equal(0f, Body.velocity.x);
        Assert.False(Play.Runner.parts.GetComponent<ParticleSystem>().enableEmission);
    }

    [Fact]
    public void EndScreenWithLivesLeftKeepsThemAndAHighscoreThatNeverFalls()
    {
        Play.Game1(level: 4, lives: 3);
        PlayerPrefs.SetInt("highscore", 100);
        // With lives left, the end screen keeps lives at 3, leaves the stored highscore of 100
        // above this run and sets "ad" to 0.
        Play.Game.outOfLives();
        EngineStandIn.Frames(2);
        var screen = GameObject.Find("endScreen(Clone)").GetComponent<DeathUI>();
        Assert.Equal(100, PlayerPrefs.GetInt("highscore"));
        Assert.Equal("best: 100 m", screen.highscoreText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(3, PlayerPrefs.GetInt("lives"));
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
    }

    [Fact]
    public void GaugeIsCappedAtOne()
    {
        Play.Game1();
        // "sc" 10 would overfill the gauge, so its x scale stops at 1.
        PlayerPrefs.SetInt("sc", 10);
        EngineStandIn.Frame();
        Assert.Equal(1f, GameObject.Find("gauge").transform.localScale.x);
    }

    [Fact]
    public void FlipIsBlockedInTheAirOnAPlatformWhenDeadAndWhenCanFlipIsOff()
    {
        // piece 3 selects lvl (2), the piece with a platform. Each Flip call asserts that the flip
        // was refused: up stays true and gravity stays 1.
        Play.Game1(level: 7, piece: 3);
        void Flip()
        {
            EngineStandIn.Press("x");
            EngineStandIn.Frame();
            Assert.True(Play.Game.up);
            Assert.Equal(1f, Body.gravityScale);
        }
        // The first attempt comes right after start, with no Ground hit, so the runner is in the
        // air.
        Flip();
        var platform = Play.Named("platform(Clone)");
        EngineStandIn.Hit(Play.Game.runner, platform);
        // Landing on the platform parents the runner to it. Even with canFlip on, that blocks the
        // flip.
        Assert.Equal(platform.transform, Play.Game.runner.transform.parent);
        Play.Runner.canFlip = true;
        Flip();
        EngineStandIn.Leave(Play.Game.runner, platform);
        Play.Ground();
        Play.Runner.canFlip = false;
        Flip();
        Play.Ground();
        Play.Runner.death = true;
        Flip();
    }

    [Fact]
    public void JumpInTheAirSetsJumpingButAddsNoForceAndNothingWhenDead()
    {
        Play.Game1();
        // In the air, space sets jumping but adds no velocity and plays no sound; 40 frames later
        // jumping is cleared.
        EngineStandIn.Press("space");
        EngineStandIn.Frame();
        Assert.True(Play.Runner.jumping);
        Assert.Equal(0f, Body.velocity.y);
        Assert.False(Play.Game.runner.GetComponent<AudioSource>().isPlaying);
        EngineStandIn.Frames(40);
        Assert.False(Play.Runner.jumping);
        Play.Ground();
        // A dead runner on the ground neither jumps nor sets jumping.
        Play.Runner.death = true;
        EngineStandIn.Press("space");
        EngineStandIn.Frame();
        Assert.False(Play.Runner.jumping);
        Assert.Equal(0f, Body.velocity.y);
    }

    [Fact]
    public void TouchWhileDownJumpsDownwardOnTheLowerHalf()
    {
        Play.Game1();
        Play.Ground();
        // The x key flips the grounded runner down. A lower-half touch then jumps downward at -6
        // and leaves it down.
        EngineStandIn.Press("x");
        EngineStandIn.Frame();
        EngineStandIn.Touch(500f, 300f);
        EngineStandIn.Frame();
        Assert.Equal(-6f, Body.velocity.y, 3);
        Assert.False(Play.Game.up);
    }

    [Fact]
    public void ProgressionAndDesignEventsKeepAZeroApartFromNone()
    {
        GA_Wrapper.Events.Clear();
        // A score of 0 is written as "0" in the fifth field, while a missing score leaves that
        // field empty. Design value 0f prints as "0".
        GA_Progression.NewEvent(GAProgressionStatus.Complete, "a", 0);
        GA_Progression.NewEvent(GAProgressionStatus.Complete, "a");
        GA_Progression.NewEvent(GAProgressionStatus.Start, "a", "b", "c");
        GA_Design.NewEvent("d", 0f);
        GA_Business.NewEvent("EUR", 1, "t", "i", "c");
        Assert.Equal(new[] { "progression:Complete:a:::0", "progression:Complete:a::", "progression:Start:a:b:c", "design:d:0", "business:EUR:1:t:i:c" }, GA_Wrapper.Events);
    }

    [Fact]
    public void SmokeKillsOnlyAnUprightRunnerWithoutPower()
    {
        // piece 2 selects lvl (1), the piece with smoke. The smoke is touched three times: powered
        // up, upside down (negative y scale), and upright.
        Play.Game1(piece: 2);
        var smoke = Play.Named("smoke(Clone)");
        Play.Runner.powerup = true;
        EngineStandIn.Trigger(Play.Game.runner, smoke);
        Play.Runner.powerup = false;
        Play.Game.runner.transform.localScale = new Vector3(0.8f, -0.8f, 0.8f);
        EngineStandIn.Trigger(Play.Game.runner, smoke);
        Assert.Null(GameObject.Find("endScreen(Clone)"));
        Play.Game.runner.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        EngineStandIn.Trigger(Play.Game.runner, smoke);
        // Only the third, upright unpowered touch kills the runner and brings the end screen.
        Assert.True(Play.Runner.killed);
        Assert.NotNull(GameObject.Find("endScreen(Clone)"));
    }

    [Fact]
    public void FallingBehindTheCheckpointResetsTheLevelAndAFallDestroysTheRunner()
    {
        Play.Game1(level: 4);
        var r = Play.Game.runner;
        // Placing the runner at x -1.2 behind the start drops level 4 straight to 0, not by two,
        // and kills the runner.
        r.transform.position = new Vector3(-1.2f, 0f, 0f);
        EngineStandIn.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Assert.True(Play.Runner.death);

        Play.Game1();
        r = Play.Game.runner;
        // Being 6.5 below the camera destroys the runner, spawns "dead(Clone)" and shows the end
        // screen.
        r.transform.position = new Vector3(0f, Play.Game.transform.position.y - 6.5f, 0f);
        EngineStandIn.Frame();
        Assert.True(r == null);
        Assert.NotNull(GameObject.Find("dead(Clone)"));
        Assert.NotNull(GameObject.Find("endScreen(Clone)"));
    }

    [Fact]
    public void LandingDuringThePowerUpRestoresTheLevelTimeScale()
    {
        Play.Game1();
        Play.Game.powerUp();
        Play.Game.powerUp();
        // A second powerUp sets z2 to 0.5; the time scale is 0.925 + 0.2 = 1.125.
        Assert.Equal(0.5f, Play.Game.z2);
        Assert.Equal(1.125f, Time.timeScale, 3);
        Play.Ground();
        // Landing drops it back to level 1's 0.925.
        Assert.Equal(0.925f, Time.timeScale, 3);
    }

    [Fact]
    public void LayersStopOnceDoneAndDeadButCloudsDriftOn()
    {
        Play.Game1();
        var hill = GameObject.Find("hill").transform;
        var far = GameObject.Find("far clouds").transform;
        // The hill stops once the level is done and the runner dead, while the far clouds keep
        // moving left.
        Play.Game.isDone = true;
        EngineStandIn.Frame();
        float hillX = hill.localPosition.x, farX = far.localPosition.x;
        Play.Runner.death = true;
        EngineStandIn.Frames(2);
        Assert.Equal(hillX, hill.localPosition.x);
        Assert.True(far.localPosition.x < farX);
    }
}
