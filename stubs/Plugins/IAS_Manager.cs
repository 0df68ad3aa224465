// Stand-in for the IAS cross-promotion banner plugin: ready at once, shows nothing.
using UnityEngine;

public class IAS_Manager : MonoBehaviour
{
    public static IAS_Manager Instance;

    public bool Ready { get; private set; }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        Ready = true;
    }

    public void ResetMainBanners()
    {
    }

    public void ResetBackscreenBanners()
    {
    }
}
