/*
 * Singleton that shows or hides the respawn button, which SceneSetup creates hidden on the ingame
 * screen.
 */
using UnityEngine;

public class RespawnButtonManager : MonoBehaviour
{
    public static RespawnButtonManager Instance;

    public GameObject RespawnButton;

    void Awake()
    {
        Instance = this;
    }

    public void SetRespawnButtonActive(bool Active)
    {
        RespawnButton.SetActive(Active);
    }
}
