// Stand-in for the Unity engine (UnityEngine.SceneManagement), written from the project's callers.
// A scene is what the builder that the host registered under its name makes (Engine.RegisterScene).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public enum LoadSceneMode { Single, Additive }

public static class SceneManager
{
    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    /// <summary>Takes effect at the end of the frame.</summary>
    public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

    public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

    internal static void Loaded(string sceneName) => sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
}
