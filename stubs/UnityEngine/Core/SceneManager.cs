// Stands in for the Unity engine's scene loading. Scenes are engine assets and are not written: loading one drops
// the old scene's objects (those kept with DontDestroyOnLoad stay) and the new scene holds what the code then makes.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Start", buildIndex = 0 };
        static AsyncOperation pendingOp;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { LoadScene("Scene" + sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            return pendingOp = new AsyncOperation();
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync("Scene" + sceneBuildIndex); }

        // Runs at the start of the frame after the request, as Unity loads a scene on the next frame.
        internal static void Switch()
        {
            string name = Engine.pendingScene;
            Engine.pendingScene = null;
            Engine.DropScene();
            int index = name.StartsWith("Scene") && int.TryParse(name.Substring(5), out var i) ? i : -1;
            active = new Scene { name = name, buildIndex = index };
            Time.levelLoadTime = Time.time;
            if (pendingOp != null) { pendingOp.isDone = true; pendingOp = null; }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
