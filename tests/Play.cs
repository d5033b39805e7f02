using GameAnalyticsSDK.Wrapper;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes from a clean state, as the example does.</summary>
static class Play
{
    public static void Load(int scene)
    {
        EngineStandIn.Reset();
        PlayerPrefs.DeleteAll();
        GA_Wrapper.Events.Clear();
        Random.InitState(3);
        Scenes.Register();
        EngineStandIn.Load(scene);
    }

    /// <summary>The game scene at a level, past the frames that start it; "tut" 1 keeps the tutorial off, lives 0 leaves no "lives" key.</summary>
    public static void Game1(int level = 1, int lives = 25, int piece = 0)
    {
        Load(Scenes.Menu);
        PlayerPrefs.SetInt("level", level);
        if (lives > 0) PlayerPrefs.SetInt("lives", lives);
        PlayerPrefs.SetInt("tut", 1);
        EngineStandIn.Load(Scenes.Game);
        // The game's test mode spawns only the piece at that index of game.sequence.
        Game.test = piece > 0;
        Game.testSelection = piece;
        EngineStandIn.Frames(2);
    }

    public static game Game => GameObject.Find("Main Camera").GetComponent<game>();

    public static runner Runner => Game.runner.GetComponent<runner>();

    /// <summary>The first active object of that name whose collider is on, as the example finds it.</summary>
    public static GameObject Named(string name) => Program.Collider(name);

    public static void Ground() => EngineStandIn.Hit(Game.runner, Named("floor(Clone)"));

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
