/*
 * Singleton holding the question popup container; choosing No hides that container.
 */
using UnityEngine;

public class QuestionPopupManager : MonoBehaviour
{
    public static QuestionPopupManager Instance;

    public GameObject MessageContainer;

    void Awake()
    {
        Instance = this;
    }

    public void OnNoClick()
    {
        MessageContainer.SetActive(false);
    }
}
