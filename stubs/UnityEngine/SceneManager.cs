// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Scenes are built by code registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName)
    {
        if (IsRegistered(sceneName))
        {
            EngineHost.LoadScene(sceneName);
        }
    }

    // Progress climbs 0.1 a frame up to 0.9; the frame after, the scene is built and isDone set.
    public static AsyncOperation LoadSceneAsync(string sceneName)
    {
        if (!IsRegistered(sceneName))
        {
            return null;
        }
        var Operation = new AsyncOperation(sceneName);
        EngineHost.PendingLoads.Add(Operation);
        return Operation;
    }

    static bool IsRegistered(string SceneName)
    {
        if (EngineHost.SceneBuilders.ContainsKey(SceneName))
        {
            return true;
        }
        Debug.LogError("Scene '" + SceneName + "' couldn't be loaded because it has not been registered.");
        return false;
    }
}
