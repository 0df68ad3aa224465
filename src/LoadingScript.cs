/*
 * Starts services at launch, then loads the menu scene asynchronously while showing progress. The
 * coroutine initialises GoogleAnalytics and AdMob_Manager a frame apart. It waits for IAS_Manager
 * to report Ready for at most three unscaled seconds, then polls the scene load each frame to
 * update the label.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour 
{
    public Camera SelfCamera;

    public UILabel ProgressPercent;

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(LoadGameScene());
	}

    IEnumerator LoadGameScene()
    {
        float TimeWaited = 0.0f;

        GoogleAnalytics.Instance.Init();
        yield return new WaitForEndOfFrame();
        AdMob_Manager.Instance.Init();
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        TimeWaited = 0.0f;
        IAS_Manager.Instance.Init();

        while (!IAS_Manager.Instance.Ready && TimeWaited < 3.0f)
        {
            TimeWaited += Time.unscaledDeltaTime;
            yield return null;
        }

        TimeWaited = 0.0f;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        AsyncOperation LoadLevelAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("scene_menu");

        while (!LoadLevelAsync.isDone)
        {
            // Update our progress bar manually here.
            ProgressPercent.text = "Loading.. (" + Mathf.RoundToInt(Mathf.Clamp(LoadLevelAsync.progress + (LoadLevelAsync.progress / 10.0f), 0.0f, 1.0f) * 100.0f) + "%)";

            yield return null;
        }

        
    }

}
