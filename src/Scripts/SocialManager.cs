using UnityEngine;

public class SocialManager : MonoBehaviour
{
   
    public static SocialManager Instance;
    void Start()
    {
    }
    private void Awake()
    {
        // Killer doublons
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        
       GameAnalyticsSDK.GameAnalytics.Initialize();

        Instance = this;
        // Both calls keep the same GameObject across scene loads.
        DontDestroyOnLoad(gameObject);

        //Tampon the same object to be sure
        DontDestroyOnLoad(this);

        // Facebook

        if (!Facebook.Unity.FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        // Init can complete without succeeding, so this is checked again.
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Called when the Facebook overlay hides or shows the game. A timeScale of 0 freezes scaled
    /// time.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
			Debug.LogError("Paused game");
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
			Debug.LogError("Resumed game");
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
        void Update()
    {
   
    }

}
