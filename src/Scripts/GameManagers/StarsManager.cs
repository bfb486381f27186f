/*
 * Keeps the player's star count, loading it from PlayerPrefs on Start and saving it after each
 * AddStar and on destroy, and refreshes the display text on every change. Instance is set in
 * Awake, so the last one to wake is the one used.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsManager : MonoBehaviour
{
    public static StarsManager Instance;

    public int stars;
    public Text starsDisplayer;


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        stars = PlayerPrefs.GetInt("StarsDunk", 0);
        UpdateStarsText();
    }

    public int StarsNumber
    {
        get { return stars; }
    }

    public void AddStar(int starsToAdd)
    {
        stars += starsToAdd;
        UpdateStarsText();
        Save();
    }

    public void UpdateStarsText()
    {
        starsDisplayer.text = "" + stars;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("StarsDunk", stars);
    }

    void OnDestroy()
    {
        Save();
    }
}
