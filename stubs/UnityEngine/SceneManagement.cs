// Stand-in for UnityEngine.SceneManagement: LoadScene by name or build index takes effect at the end
// of the frame, through the scene builder that the start registers (Engine.SceneBuilder).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
        public int buildIndex => Array.IndexOf(Engine.BuildScenes, name);
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneName);
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
        public static void LoadScene(int buildIndex) =>
            Engine.RequestScene(buildIndex >= 0 && buildIndex < Engine.BuildScenes.Length ? Engine.BuildScenes[buildIndex] : "#" + buildIndex);
    }
}
