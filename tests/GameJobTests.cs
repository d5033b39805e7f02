using System.Linq;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game scene (jobs 1 to 17).</summary>
public class GameJobTests
{
    /// <summary>
    /// Objects tagged "seq" are the level pieces. Level start is expected to leave 1 + initAmt of
    /// them, and the tutorial leaves start, tutBlock and two ends.
    /// </summary>
    static GameObject[] Pieces => GameObject.FindGameObjectsWithTag("seq");

    [Fact]
    public void LevelStartBuildsAndChainsThePieces()
    {
        // With no "lives" key set, level start is expected to write 25 lives and a time scale of
        // 1.05 for level 6. Level 1 gives 0.925, as RuleTests shows.
        Play.Game1(level: 6, lives: 0);
        var g = Play.Game;
        Assert.Equal(g.transform, GameObject.Find("bag1(Clone)").transform.parent);
        // The sequence holds the start piece plus lvl (0) to lvl (2); these are the pieces the
        // spawner picks from at level 6.
        Assert.Equal(new[] { "start", "lvl (0)", "lvl (1)", "lvl (2)" }, g.sequence.Select(s => s.name));
        var pieces = Pieces;
        Assert.Equal(1 + g.initAmt, pieces.Length);
        // Each piece must start on x where the previous one ends, to 3 decimals, so the chained
        // pieces leave no gap.
        for (int i = 1; i < pieces.Length; i++)
            Assert.Equal(pieces[i - 1].GetComponent<Sequence>().end.transform.position.x, pieces[i].GetComponent<Sequence>().start.transform.position.x, 3);
        Assert.Equal(1.05f, PlayerPrefs.GetFloat("ts"), 3);
        Assert.Equal(1.05f, Time.timeScale, 3);
        Assert.Equal(25, PlayerPrefs.GetInt("lives"));
        Assert.True(PlayerPrefs.HasKey("highscore"));
        // Single() demands exactly one event after start. The empty trailing fields are the unused
        // progression parts.
        Assert.Equal("progression:Start:game::", GA_Wrapper.Events.Single());
    }

    [Fact]
    public void ScrollingMovesPiecesSpawnsAndShowsTheHud()
    {
        Play.Game1();
        var first = Pieces[0];
        float x = first.transform.position.x;
        EngineStandIn.Frames(60);
        // The expected shift is speed 4 (the respawn test checks that value) scaled by the level-1
        // time scale 0.925. Over these 60 frames that makes 3.7 units to the left.
        Assert.Equal(x - 4f * 0.925f, first.transform.position.x, 2);
        // The HUD shows the distance truncated to an int with " m", so 3.7 reads "3 m".
        Assert.Equal(((int)Play.Game.distance) + " m", Play.Get<Text>("distance").text);
        Assert.InRange(Play.Game.distance, 3f, 4f);
        Assert.Equal("25", Play.Get<Text>("lives").text);
        Assert.Equal("0", Play.Get<Text>("coins").text);
        // Early in a run the gauge is expected to be only partly filled.
        Assert.InRange(GameObject.Find("gauge").transform.localScale.x, 0.01f, 0.5f);
        EngineStandIn.Frames(300);
        // The test uses == here because Assert.Null would check the reference only.
        // UnityEngine.Object's equality is what these tests use to see that an object was
        // destroyed once it scrolled off.
        Assert.True(first == null);
        // Pieces that left are replaced, so the count stays at 4.
        Assert.Equal(4, Pieces.Length);
    }

    [Fact]
    public void JumpByKeyAndByTouchOnTheUpperHalf()
    {
        Play.Game1();
        Play.Ground();
        EngineStandIn.Press("space");
        EngineStandIn.Frame();
        // A grounded jump sets the vertical velocity to 6 and plays the runner's sound.
        Assert.Equal(6f, Play.Game.runner.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.True(Play.Game.runner.GetComponent<AudioSource>().isPlaying);
        // A touch at y 1500 counts as the upper half. The second jump adds another 6 to the first,
        // giving 12.
        EngineStandIn.Touch(500f, 1500f);
        EngineStandIn.Frame();
        Assert.Equal(12f, Play.Game.runner.GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void FlipByTouchOnTheLowerHalfAndBackByKey()
    {
        Play.Game1();
        Play.Ground();
        var r = Play.Game.runner;
        // A touch at y 300 is the lower half and flips the runner. Gravity turns to -1, the runner
        // moves to y 1.2, the sprite mirrors, the animator state becomes -1 and the material turns
        // white at 0.6 alpha.
        EngineStandIn.Touch(500f, 300f);
        EngineStandIn.Frame();
        Assert.False(Play.Game.up);
        Assert.Equal(-1f, r.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(1.2f, r.transform.position.y, 3);
        Assert.True(r.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1, r.GetComponent<Animator>().GetInteger("state"));
        Assert.Equal(new Color(1f, 1f, 1f, 0.6f), r.GetComponent<SpriteRenderer>().material.color);
        // The x key flips back: y 0 and a black material at 0.8 alpha.
        EngineStandIn.Press("x");
        EngineStandIn.Frame();
        Assert.True(Play.Game.up);
        Assert.Equal(0f, r.transform.position.y, 3);
        Assert.Equal(new Color(0f, 0f, 0f, 0.8f), r.GetComponent<SpriteRenderer>().material.color);
    }

    [Fact]
    public void RestartReloadsAndCGoesToTheMenu()
    {
        Play.Game1();
        var cam = GameObject.Find("Main Camera");
        // The r key reloads the game scene, so the old camera object is gone and a scene named
        // "game" stands. The c key then loads build index 0.
        EngineStandIn.Press("r");
        EngineStandIn.Frame();
        Assert.True(cam == null);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        EngineStandIn.Press("c");
        EngineStandIn.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TestCoinLandsAtTheRunnerInTheSelectedPiece()
    {
        // piece 1 selects index 1 of the sequence, lvl (0). The p key then spawns a gold coin
        // inside that piece, at most 0.1 left of the runner.
        Play.Game1(piece: 1);
        EngineStandIn.Press("p");
        EngineStandIn.Frame();
        var c = GameObject.Find("goldcoin(Clone)");
        Assert.Equal("lvl (0)(Clone)", c.transform.parent.name);
        Assert.InRange(c.transform.position.x - Play.Game.runner.transform.position.x, -0.1f, 0f);
    }

    [Fact]
    public void CoinsCountAndTheFifthLifeAndPowerCoinsAct()
    {
        Play.Game1();
        // The test takes six gold coins, makes the fourth a life coin and the sixth a power coin,
        // then collects the first five.
        var coins = Object.FindObjectsOfType<coin>().Where(c => c.name == "goldcoin").Take(6).ToArray();
        coins[3].life = true;
        coins[5].power = true;
        for (int i = 0; i < 5; i++) EngineStandIn.Trigger(Play.Game.runner, coins[i].gameObject);
        // Five pickups count 5 both in the "coin" key and in the runner's counter.
        Assert.Equal(5, PlayerPrefs.GetInt("coin"));
        Assert.Equal(5, Play.Runner.coincounter);
        // Only the fifth pickup plays its particle effect; the fourth coin's stays off.
        Assert.True(coins[4].spec.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(coins[3].spec.GetComponent<ParticleSystem>().isPlaying);
        // The life coin adds one life: 25 + 1 = 26.
        Assert.Equal(26, PlayerPrefs.GetInt("lives"));
        EngineStandIn.Trigger(Play.Game.runner, coins[5].gameObject);
        Assert.True(Play.Game.poweredup);
        Assert.True(Play.Runner.powerup);
    }

    [Fact]
    public void PowerUpPickupSlowsTimeDrawsBackAndEndsAfterFiveSeconds()
    {
        Play.Game1();
        // The slowmo pickup raises the time scale by 0.2 over the level's "ts" value and shows a
        // countdown text mesh.
        var pickup = Play.Named("slowmo(Clone)");
        EngineStandIn.Trigger(Play.Game.runner, pickup);
        Assert.Equal(PlayerPrefs.GetFloat("ts") + 0.2f, Time.timeScale, 3);
        Assert.NotNull(Object.FindObjectsOfType<TextMesh>().Single(t => t.name.StartsWith("slowtimenum")));
        EngineStandIn.Frames(8);
        // Eight frames in, lcc is expected to be 2.
        Assert.Equal(2, Play.Game.lcc);
        EngineStandIn.Frames(82);
        // After 90 frames in all, the pickup is destroyed, the countdown and "slowtime1" are gone,
        // and the camera sits near z -12.
        Assert.True(pickup == null);
        Assert.Null(GameObject.Find("slowtime1"));
        Assert.Empty(Object.FindObjectsOfType<TextMesh>());
        Assert.InRange(Play.Game.transform.position.z, -12.1f, -11.9f);
        // Colours are compared as text, at the precision ToString prints. The gradient should be
        // 29/30 of the way from clear to imGey.
        Assert.Equal(Color.Lerp(Color.clear, Play.Game.imGey, 29 / 30f).ToString(), GameObject.Find("grad").GetComponent<SpriteRenderer>().material.color.ToString());
        EngineStandIn.Frames(240);
        // After 330 frames the power-up has ended on both the game and the runner, and the time
        // scale is back to "ts".
        Assert.False(Play.Game.poweredup);
        Assert.False(Play.Runner.powerup);
        Assert.Equal(PlayerPrefs.GetFloat("ts"), Time.timeScale, 3);
        EngineStandIn.Frames(150);
        // 150 frames later the camera is back near z -10 and "grad1" has faded to almost no alpha.
        Assert.InRange(Play.Game.transform.position.z, -10f, -9.9f);
        Assert.InRange(GameObject.Find("grad1").GetComponent<SpriteRenderer>().material.color.a, 0f, 0.03f);
    }

    [Fact]
    public void CheckpointMovesToTheRunnerAndSavesTheDistance()
    {
        Play.Game1();
        EngineStandIn.Frames(30);
        float d = Play.Game.distance;
        var wall = Play.Named("wall(Clone)");
        // A wall at x -59 must survive the checkpoint, while the same wall at -61 is removed; this
        // places the cut-off between those two x values.
        wall.transform.position = new Vector3(-59f, 0f, 0f);
        EngineStandIn.Trigger(Play.Game.runner, Play.Named("checkp(Clone)"));
        EngineStandIn.Frame();
        var cp = Play.Game.checkp;
        // The checkpoint moves to the runner's x and keeps the distance from the moment it was
        // triggered.
        Assert.Equal(Play.Game.runner.transform.position.x, cp.transform.position.x, 3);
        Assert.Equal(d, cp.GetComponent<checkpoint>().savedDist);
        Assert.False(wall == null);
        wall.transform.position = new Vector3(-61f, 0f, 0f);
        EngineStandIn.Trigger(Play.Game.runner, Play.Named("checkp(Clone)"));
        EngineStandIn.Frame();
        Assert.True(wall == null);
    }

    [Fact]
    public void DeathWithLivesLeftFadesAndRespawnsAtTheCheckpoint()
    {
        Play.Game1();
        var old = Play.Game.runner;
        EngineStandIn.Trigger(old, Play.Named("checkp(Clone)"));
        EngineStandIn.Frames(30);
        // Hitting a wall with lives left stops the scroll, takes one life (25 to 24) and knocks
        // the runner back with velocity (-1, -1).
        EngineStandIn.Hit(old, Play.Named("wall(Clone)"));
        Assert.Equal(0f, Play.Game.speed);
        Assert.Equal(24, PlayerPrefs.GetInt("lives"));
        Assert.Equal(new Vector2(-1f, -1f).ToString(), old.GetComponent<Rigidbody2D>().velocity.ToString());
        EngineStandIn.Frames(60);
        // Sixty frames later the dead runner is half faded and its animator state is 2.
        Assert.InRange(old.GetComponent<SpriteRenderer>().material.color.a, 0.4f, 0.6f);
        Assert.Equal(2, old.GetComponent<Animator>().GetInteger("state"));
        // The loop is capped at 70 frames, so a runner that is never destroyed fails the next
        // assertion instead of looping forever.
        for (int i = 0; i < 70 && old != null; i++) EngineStandIn.Frame();
        Assert.True(old == null);
        var fresh = Play.Game.runner;
        Assert.Equal("runner(Clone)", fresh.name);
        // The new runner's "cameracenter" child becomes the camera target, the speed returns to 4,
        // and the distance resets to the checkpoint's saved value.
        Assert.Equal(fresh.transform.Find("cameracenter"), Play.Game.target);
        Assert.Equal(4f, Play.Game.speed);
        Assert.Equal(Play.Game.checkp.GetComponent<checkpoint>().savedDist, Play.Game.distance);
    }

    [Fact]
    public void LavaShowsTheEndScreenAndLowersTheLevel()
    {
        Play.Game1(level: 3);
        EngineStandIn.Frames(30);
        float d = Play.Game.distance;
        // Lava ends the run: the end screen appears, "Canvas1" is disabled and the distance
        // freezes at its value when triggered.
        EngineStandIn.Trigger(Play.Game.runner, Play.Named("lava(Clone)"));
        EngineStandIn.Frames(30);
        Assert.Single(Object.FindObjectsOfType<DeathUI>());
        Assert.False(Play.Get<Canvas>("Canvas1").enabled);
        // The Complete event carries the distance d as its third part.
        Assert.Equal(new[] { "progression:Start:game::", "progression:Complete:game:" + d + ":" }, GA_Wrapper.Events);
        Assert.Equal(d, Play.Game.distance);
        // The level falls by two, from 3 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void EndScreenAfterTheLastLifeShowsTheRunAndResets()
    {
        // With a single life, the wall hit below ends the run.
        Play.Game1(level: 2, lives: 1);
        EngineStandIn.Frames(120);
        EngineStandIn.Hit(Play.Game.runner, Play.Named("wall(Clone)"));
        EngineStandIn.Frames(125);
        var screen = GameObject.Find("endScreen(Clone)").GetComponent<DeathUI>();
        int d = (int)Play.Game.distance;
        Assert.Equal(d + " m", screen.distText.GetComponent<Text>().text);
        // The prefs start empty, so this run's distance is also the new best shown.
        Assert.Equal("best: " + d + " m", screen.highscoreText.GetComponent<Text>().text);
        Assert.Equal(0f, Play.Get<Animator>("sun").speed);
        Assert.Equal(0f, Play.Get<Animator>("moon").speed);
        Assert.Equal(25, PlayerPrefs.GetInt("lives"));
        // The end screen stops the sun and moon animators, refills lives to 25 and sets "sc" to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("sc"));
    }

    [Fact]
    public void LevelEndCompletesSavesAndCelebrates()
    {
        Play.Game1();
        EngineStandIn.Frames(60);
        float d = Play.Game.distance;
        // The "finish" trigger completes level 1 at once, without any extra frame.
        EngineStandIn.Trigger(Play.Game.runner, Play.Named("finish"));
        Assert.True(Play.Game.isDone);
        // The score field holds the distance cast to int.
        Assert.Equal("progression:Complete:Level:1::" + (int)d, GA_Wrapper.Events.Last());
        // The distance is saved under the key "1", the current level's number, and the level moves
        // to 2.
        Assert.Equal(d, PlayerPrefs.GetFloat("1"));
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.True(GameObject.Find("firework").GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(Play.Get<Text>("lvlcomplete").enabled);
        Assert.Equal(d, PlayerPrefs.GetFloat("cd"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelwin"));
        // After 61 more frames the overlay is fully opaque and the gauge is full.
        EngineStandIn.Frames(61);
        Assert.Equal(1f, Play.Get<Image>("overlay").color.a);
        Assert.Equal(1f, GameObject.Find("gauge").transform.localScale.x);
    }

    [Fact]
    public void TutorialShowsArrowsTogglesOnTheSecondPressAndReloadsOnDeath()
    {
        // The menu scene runs first so its defaults exist; then the tutorial loads directly and
        // sets "tut" to 0.
        Play.Load(Scenes.Menu);
        EngineStandIn.Load(Scenes.Tutorial);
        EngineStandIn.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("tut"));
        Assert.True(GameObject.Find("tutPanel").activeSelf);
        Assert.True(Play.Get<SpriteRenderer>("downArrow").enabled);
        Assert.Equal(new[] { "start(Clone)", "tutBlock(Clone)", "end(Clone)", "end(Clone)" }, Pieces.Select(p => p.name));
        EngineStandIn.Touch(500f, 300f);
        EngineStandIn.Frame();
        // The first lower-half touch leaves up true; only the second one flips down and clears the
        // up arrow.
        Assert.True(Play.Game.up);
        EngineStandIn.Touch(500f, 300f);
        EngineStandIn.Frame();
        Assert.False(Play.Game.up);
        Assert.Equal(Color.clear, Play.Get<SpriteRenderer>("upArrow").material.color);
        Play.Ground();
        float d = Play.Game.distance;
        EngineStandIn.Frame();
        // Once grounded, the tutorial runs at time scale 1 and the distance grows.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Game.distance > d);
        var cam = Play.Game;
        EngineStandIn.Hit(Play.Game.runner, Play.Named("wall(Clone)"));
        EngineStandIn.Frame();
        // Dying in the tutorial reloads the "tutorial" scene, so the old camera's game component
        // is gone.
        Assert.True(cam == null);
        Assert.Equal("tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ColoursFollowTheBeatAndBlendOverColorTime()
    {
        Play.Game1();
        var g = Play.Game;
        EngineStandIn.Frames(100);
        // After 100 frames lcc is 1, and by 170 frames color1 has reached levelColors[0].
        Assert.Equal(1, g.lcc);
        EngineStandIn.Frames(70);
        Assert.Equal(g.levelColors[0], g.color1);
        Assert.Equal(g.color1, g.GetComponent<Camera>().backgroundColor);
        var sky = GameObject.Find("sky").GetComponent<SpriteRenderer>().color;
        // The sky is expected to keep color1's channels with alpha set to 255, not 1.
        Assert.Equal(new Color(g.color1.r, g.color1.g, g.color1.b, 255f), sky);
        Assert.Equal(g.color2, GameObject.Find("ground").GetComponent<SpriteRenderer>().color);
        Assert.Equal(g.color2, Play.Runner.parts.GetComponent<ParticleSystem>().main.startColor.color);
        Play.Runner.death = true;
        // Once the runner is dead, a colour change is expected to blend color1 to black within 150
        // frames.
        g.targetColorChange();
        EngineStandIn.Frames(150);
        Assert.Equal(new Color(0f, 0f, 0f), g.color1);
    }

    [Fact]
    public void BackgroundLayersCloudsHillsAndParallaxMove()
    {
        Play.Game1();
        var far = GameObject.Find("far clouds").transform;
        float x = far.position.x;
        var clouds = GameObject.Find("clouds").transform;
        // Clouds placed just past -20 are expected to wrap to between 19 and 20.
        clouds.position = new Vector3(-20.01f, 3f, 0f);
        var hills = Object.FindObjectsOfType<layer>().Where(l => l.name.StartsWith("hill(")).Select(l => l.transform).ToArray();
        Assert.Equal(5, hills.Length);
        // The first hill, placed at -101, is expected to wrap to 4 units right of the fifth hill.
        hills[0].localPosition = new Vector3(-101f, -3f, 0f);
        var mountains = GameObject.Find("mountains").transform;
        // Moving the camera up by 1 is what makes the mountains and the particle system leave x 0.
        Play.Game.transform.position += new Vector3(0f, 1f, 0f);
        var ps = Play.Game.ps.transform;
        EngineStandIn.Frames(2);
        Assert.True(far.position.x < x);
        Assert.InRange(clouds.position.x, 19f, 20f);
        Assert.Equal(hills[4].localPosition.x + 4f, hills[0].localPosition.x, 2);
        Assert.NotEqual(0f, mountains.position.x);
        Assert.NotEqual(0f, ps.position.x);
    }

    [Fact]
    public void MusicFollowsTheSettingStaysOneAndFades()
    {
        Play.Load(Scenes.Menu);
        EngineStandIn.Frame();
        var music = GameObject.FindGameObjectWithTag("music");
        // The menu music plays at 0.015 volume.
        Assert.Equal(0.015f, music.GetComponent<AudioSource>().volume);
        PlayerPrefs.SetInt("tut", 1);
        EngineStandIn.Load(Scenes.Game);
        EngineStandIn.Frames(60);
        // Loading the game keeps the menu's single music object, with no second copy.
        Assert.Equal(music, GameObject.FindGameObjectsWithTag("music").Single());
        Assert.True(GameObject.Find("music") == music);
        var cam = Play.Game.GetComponent<AudioSource>();
        // The camera's own audio is expected to sit near 0.5 after 60 frames.
        Assert.InRange(cam.volume, 0.5f, 0.52f);
        EngineStandIn.Hit(Play.Game.runner, Play.Named("wall(Clone)"));
        EngineStandIn.Frames(60);
        // After a death, the camera audio fades to 0 within 60 frames.
        Assert.Equal(0f, cam.volume);
        PlayerPrefs.SetInt("music", 0);
        // The "music" key is set before Reset and still applies afterwards, because Play.Load
        // clears PlayerPrefs in a separate call.
        EngineStandIn.Reset();
        EngineStandIn.Load(Scenes.Menu);
        EngineStandIn.Frame();
        Assert.Equal(0f, GameObject.Find("music").GetComponent<AudioSource>().volume);
    }
}
