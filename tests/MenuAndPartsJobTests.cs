/*
 * These tests cover the menu scene and shared parts: first-start defaults, button navigation, the
 * unlock purchase, menu colours, and the text that each analytics facade leaves in
 * GA_Wrapper.Events. They also cover MaterialFactory's cache and ExampleWheelController. Buttons
 * are pressed by invoking onClick directly, and a scene change is checked only after the following
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the menu scene and of the parts other code uses (jobs 18 to 24).</summary>
public class MenuAndPartsJobTests
{
    /// <summary>
    /// Click calls the button's listeners directly, with no pointer or input involved.
    /// </summary>
    static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Clicks, runs the frame that loads a scene, and checks which scene stands.</summary>
    static void ClickLeadsTo(string name, int scene)
    {
        Click(name);
        EngineStandIn.Frame();
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void FirstStartWritesDefaultsAndNeverOverwrites()
    {
        Play.Load(Scenes.Menu);
        // A "level" value written before the menu's first frame must survive it, while the other
        // keys receive defaults: tut 1, music 1, unlock 0, scene 1, coin 0.
        PlayerPrefs.SetInt("level", 7);
        EngineStandIn.Frame();
        Assert.Equal(7, PlayerPrefs.GetInt("level"));
        Assert.Equal(new[] { 1, 1, 0, 1, 0 }, new[] { "tut", "music", "unlock", "scene", "coin" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void MenuButtonsNavigate()
    {
        Play.Load(Scenes.Menu);
        EngineStandIn.Frame();
        var opened = new List<string>();
        // This collects each URL opened, so the link button's target can be checked.
        EngineStandIn.UrlOpened = opened.Add;
        Click("link");
        Assert.Equal("https://example.com/more-games", opened.Single());
        // The clicks run in sequence within one scene session, so the prefs that earlier clicks
        // set decide later targets: "play" goes to the tutorial while "tut" is 1 and to the game
        // once "tutorial" sets it to 0.
        ClickLeadsTo("ad", Scenes.Menu);
        ClickLeadsTo("game", Scenes.Game);
        EngineStandIn.Load(Scenes.Menu);
        ClickLeadsTo("play", Scenes.Tutorial);
        EngineStandIn.Load(Scenes.Menu);
        Click("tutorial");
        Assert.Equal(0, PlayerPrefs.GetInt("tut"));
        ClickLeadsTo("play", Scenes.Game);
        ClickLeadsTo("leave", Scenes.Menu);
        // "leave" returns to the menu and sets "sc" to -1. "continue" later sets "lives" to 2.
        Assert.Equal(-1, PlayerPrefs.GetInt("sc"));
        ClickLeadsTo("scene 1", Scenes.Game);
        EngineStandIn.Load(Scenes.Menu);
        ClickLeadsTo("continue", Scenes.Game);
        Assert.Equal(2, PlayerPrefs.GetInt("lives"));
    }

    [Fact]
    public void UnlockButtonIsDisabledOnlyOncePurchased()
    {
        Play.Load(Scenes.Menu);
        EngineStandIn.Frame();
        var button = GameObject.Find("unlock").GetComponent<Button>();
        // A click alone leaves "unlock" at 0 and the button active; only the purchase callback
        // disables it.
        Click("unlock");
        Assert.Equal(0, PlayerPrefs.GetInt("unlock"));
        Assert.True(button.interactable);
        // The store's callback: only this call of the test's reaches it.
        GameObject.Find("menu").GetComponent<unlockLoader>().onPurchaseComplete();
        Assert.False(button.interactable);
        EngineStandIn.Load(Scenes.Menu);
        EngineStandIn.Frame();
        // After a reload the button stays disabled and the label reads "game unlocked".
        Assert.False(GameObject.Find("unlock").GetComponent<Button>().interactable);
        Assert.Equal("game unlocked", GameObject.Find("unlock label").GetComponent<Text>().text);
    }

    [Fact]
    public void MenuColoursBlendToRandomTargets()
    {
        Play.Load(Scenes.Menu);
        EngineStandIn.Frames(181);
        var bg = GameObject.Find("Main Camera").GetComponent<Camera>().backgroundColor;
        // After 181 frames the camera colour has left its start value, the alpha-255 colour the
        // scene writes.
        Assert.NotEqual(new Color(0.3f, 0.5f, 0.7f, 255f), bg);
        // Each RGB channel lies between 0.2 and 0.8, and the title and light share the camera's
        // colour.
        foreach (float c in new[] { bg.r, bg.g, bg.b }) Assert.InRange(c, 0.2f, 0.8f);
        Assert.Equal(bg, GameObject.Find("title").GetComponent<Text>().color);
        Assert.Equal(bg, GameObject.Find("light").GetComponent<Light>().color);
    }

    [Fact]
    public void AnalyticsFacadesReachTheWrapper()
    {
        // This test does not call Play.Load, so it clears the recorded events itself.
        GA_Wrapper.Events.Clear();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level", "4", 120);
        GA_Business.NewEventGooglePlay("USD", 99, "pack", "gems", "shop", "r", "s");
        GA_Design.NewEvent("tap");
        GA_Error.NewEvent(GAErrorSeverity.Error, "oops");
        GA_Resource.NewEvent(GAResourceFlowType.Source, "gold", 5f, "loot", "chest");
        // Each facade writes its fields joined by colons. The Google Play business call puts
        // "google_play" between the receipt and the signature, and 5f prints as "5".
        Assert.Equal(new[]
        {
            "progression:Complete:Level:4::120", "business:USD:99:pack:gems:shop:r:google_play:s", "design:tap",
            "error:Error:oops", "resource:Source:gold:5:loot:chest",
        }, GA_Wrapper.Events);
    }

    [Fact]
    public void MaterialFactoryCachesNamesAndDisposes()
    {
        Play.Load(Scenes.Menu);
        EngineStandIn.AddShader("Hidden/Post FX/Uber Shader");
        var factory = new MaterialFactory();
        var m = factory.Get("Hidden/Post FX/Uber Shader");
        // The same shader name returns the cached material. The material's name takes the text
        // after the last slash, prefixed with "PostFX - ".
        Assert.Same(m, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Equal("PostFX - Uber Shader", m.name);
        Assert.Equal(HideFlags.DontSave, m.hideFlags);
        // A shader name that was never registered throws ArgumentException.
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        EngineStandIn.Frame();
        // Dispose destroys the cached material, which shows as == null after the next frame.
        Assert.True(m == null);
    }

    [Fact]
    public void WheelSpinsWithTheArrowKeysAndDrivesMotionAmount()
    {
        Play.Load(Scenes.Menu);
        var wheel = new GameObject("wheel");
        var body = wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 500f;
        controller.motionVectorRenderer = wheel.AddComponent<SpriteRenderer>();
        EngineStandIn.Press("up");
        EngineStandIn.Frame();
        // One frame of the up key with acceleration 500 gives an angular velocity of -10 on x and
        // a motion amount of 0.1.
        Assert.Equal(-10f, body.angularVelocity.x, 3);
        int id = Shader.PropertyToID("_MotionAmount");
        Assert.Equal(0.1f, controller.motionVectorRenderer.material.GetFloat(id), 3);
        for (int i = 0; i < 12; i++) { EngineStandIn.Press("up"); EngineStandIn.Frame(); }
        // After 12 more up frames the motion amount is expected to stop at 0.25.
        Assert.Equal(0.25f, controller.motionVectorRenderer.material.GetFloat(id), 3);
        EngineStandIn.Press("down");
        EngineStandIn.Frame();
        // One down frame then brings x to -90.
        Assert.Equal(-90f, body.angularVelocity.x, 3);
    }
}
