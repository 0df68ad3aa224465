// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Scenes are built by code registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName)
    {
        if (Known(sceneName))
        {
            EngineHost.Load(sceneName);
        }
    }

    // Progress climbs 0.1 a frame up to 0.9; the frame after, the scene is built and isDone set.
    public static AsyncOperation LoadSceneAsync(string sceneName)
    {
        if (!Known(sceneName))
        {
            return null;
        }
        var op = new AsyncOperation(sceneName);
        EngineHost.loads.Add(op);
        return op;
    }

    static bool Known(string sceneName)
    {
        if (EngineHost.scenes.ContainsKey(sceneName))
        {
            return true;
        }
        Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
        return false;
    }
}
