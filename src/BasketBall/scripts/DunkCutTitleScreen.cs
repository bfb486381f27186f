/*
 * A title-screen singleton whose one job here is hiding the tutorial object.
 */
using UnityEngine;

public class DunkCutTitleScreen : MonoBehaviour
{
    public static DunkCutTitleScreen Instance;

    public GameObject TutorialGO;

    void Awake()
    {
        Instance = this;
    }

    public void HideTutorial()
    {
        TutorialGO.SetActive(false);
    }
}
