/*
 * Tracks seconds since the last offline-reward collection using a PlayerPrefs int that holds local
 * time as seconds counted from 1 January 2000. Save and CollectReward stamp the current time, and
 * SecondsSinceLastCollection recomputes the gap on every read.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineReward : MonoBehaviour
{

    public static OfflineReward Instance;


    private const string Key_LastChangeTime = "Offline_LastChangeTime";

    private int lastRemaining;

    private int diffInSeconds;

    public int SecondsSinceLastCollection
    {
        get
        {
            LoadSecondsSinceLastCollection();
            return diffInSeconds;
        }
    }

    private void Awake()
    {
        Instance = this;
        LoadSecondsSinceLastCollection();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadSecondsSinceLastCollection()
    {
        // A missing key is filled with the current time, so the first measurement is zero.
        if (!PlayerPrefs.HasKey(Key_LastChangeTime))
        {
            Initialize();
        }

        // Whole days since 2000 times 86400, plus today's hours, minutes and seconds.
        int timeNow = (System.DateTime.Now - new System.DateTime(2000, 1, 1)).Days * 24 * 60 * 60
            + System.DateTime.Now.Hour * 60 * 60
            + System.DateTime.Now.Minute * 60
            + System.DateTime.Now.Second;

        int lastChangeTime = PlayerPrefs.GetInt(Key_LastChangeTime);

        // Abs keeps the gap positive if the clock moved backwards; a stored 100 and a current 3700
        // give 3600.
        diffInSeconds = Mathf.Abs(timeNow - lastChangeTime);
    }


    private void Initialize()
    {
        int timeNow = (System.DateTime.Now - new System.DateTime(2000, 1, 1)).Days * 24 * 60 * 60
            + System.DateTime.Now.Hour * 60 * 60
            + System.DateTime.Now.Minute * 60
            + System.DateTime.Now.Second;

        PlayerPrefs.SetInt(Key_LastChangeTime, timeNow);

        Save();
    }

    public void Save()
    {
        int timeNow = (System.DateTime.Now - new System.DateTime(2000, 1, 1)).Days * 24 * 60 * 60
          + System.DateTime.Now.Hour * 60 * 60
          + System.DateTime.Now.Minute * 60
          + System.DateTime.Now.Second;
        PlayerPrefs.SetInt(Key_LastChangeTime, timeNow);
    }


    public void CollectReward()
    {
        Save();
    }

}
