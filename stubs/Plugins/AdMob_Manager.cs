// Stand-in for the AdMob ads plugin: records what was asked for; no ads are ever ready.
using UnityEngine;

public class AdMob_Manager : MonoBehaviour
{
    public static AdMob_Manager Instance;

    // Always false: no ads here.
    public bool IntIsReady
    {
        get { return false; }
    }

    // Whether the last interstitial request asked for it to be shown.
    public bool IntWantedVisible { get; private set; }

    public bool BannerVisible { get; private set; }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
    }

    public void LoadInterstitial(bool load, bool wantVisible)
    {
        IntWantedVisible = wantVisible;
    }

    public void CancelInterstitial()
    {
        IntWantedVisible = false;
    }

    // Either way the banner is hidden; true is used on secondary screens.
    public void HideBanner(bool force)
    {
        BannerVisible = false;
    }

    public void ShowBanner()
    {
        BannerVisible = true;
    }
}
