using UnityEngine.SceneManagement;

public static class LoadingCanvasController
{
    /// <summary>
    /// Time runs again once the scene has loaded.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(sceneName);
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        TimeManager.SetTimeScale(1f);
    }
}
