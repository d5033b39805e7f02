// A stand-in for the Unity engine's modules the scripts use: UI, events, scene management, ads and the
// post-processing helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame, as the engine does.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineStandIn.pendingLoad = sceneBuildIndex;

        public static void LoadScene(string sceneName) => LoadScene(EngineStandIn.SceneIndex(sceneName));

        public static Scene GetActiveScene() => EngineStandIn.activeScene;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>The ad service is not here: it is never ready and shows nothing.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => false;

        public static void Show() { }
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
