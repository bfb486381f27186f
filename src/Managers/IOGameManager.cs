/*
 * Singleton that holds the session state and timing. StartSession records the start time, enters
 * IN_GAME, shows the gameplay panel, schedules time-up and the 30 s and 10 s announcements, then
 * raises OnGameStarted. StopSession cancels those pending calls and either shows the dead screen
 * after 2 seconds or the session-end panel at once, raising OnGameEnded either way. The time
 * properties are derived from gameStartTime only while IN_GAME. Escape or Retry reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IOGameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the most recent manager to wake replaces it.
    /// </summary>
    public static IOGameManager Instance;
    public bool RespawnOnDeath;
    public float SessionTime = 60;
    public List<IOPlayer> PlayersInGame = new List<IOPlayer>();
    public List<AI_Mind> AI_Minds = new List<AI_Mind>();

    public List<int> PlayerLevelThresholds; 

    public IOGameState CurrentGameState;

    public bool InGame
    {
        get
        {
            return CurrentGameState == IOGameState.IN_GAME;
        }
    }

    public float RemainingSessionTime
    {
        get
        {
            // Outside a session the full SessionTime remains and elapsed reads 0.
            if(!InGame)
            return SessionTime ;
            return Mathf.Max(0,SessionTime - ElapsedSessionTime);
        }
    }
    public float ElapsedSessionTime
    {
        get
        {
            if (!InGame)
                return 0;
            // SessionTime 60, started at time 100: at 145 elapsed is 45 and remaining 15; at 170
            // elapsed clamps to 60 and remaining to 0.
            return Mathf.Min(SessionTime, (Time.time - gameStartTime));
        }
    }

    public delegate void GameStartedDelegate();
    public delegate void GameEndedDelegate();
    public static event GameStartedDelegate OnGameStarted;
    public static event GameStartedDelegate OnGameEnded;

    float gameStartTime;

    private void Awake()
    {
        // Resets the time scale on each scene load.
        Time.timeScale = 1;
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        UIController.Instance.ShowPanelInstantly(UIPanelName.TITLE_SCREEN);
        if(MonetizationManager.CurrentSession>0)
        {
            Debug.Log("Trying to show ad");
            MonetizationManager.Instance.ShowInterstitial();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevel(Application.loadedLevel);
    }

    public void InitGame()
    {
        foreach (var p in PlayersInGame)
        {

        }
    }

    public void StartSession()
    {
        // Guards against a second start resetting gameStartTime and scheduling duplicate calls.
        if (CurrentGameState == IOGameState.IN_GAME)
            return;
        gameStartTime = Time.time;
        CurrentGameState = IOGameState.IN_GAME;
        UIController.Instance.ShowPanel(UIPanelName.GAMEPLAY);
        Invoke("StopSession", SessionTime);
        // With SessionTime 60 the 30 s notice fires at 30 and the 10 s notice at 50; with 25 only
        // the 10 s notice fires, at 15; with exactly 30 the 30 s notice is skipped.
        if (SessionTime > 30)
            Invoke("show30sAnnouncement", SessionTime - 30);
        if (SessionTime > 10)
            Invoke("showCriticalTimeAnnouncement", SessionTime - 10);

        if (OnGameStarted != null) OnGameStarted();
    }

    void show30sAnnouncement()
    {
        AnnouncementManager.Instance.DisplayAnnouncement("30 Seconds Left!", AnnouncementIconName.TIMER_UPDATE, 2);
    }
    void showCriticalTimeAnnouncement()
    {
        AnnouncementManager.Instance.DisplayAnnouncement("10 Seconds Left!", AnnouncementIconName.TIMER_UPDATE, 2);
    }

    /// <summary>
    /// Invoke calls by name without arguments, so scheduled time-up goes through here as a
    /// non-death stop.
    /// </summary>
    void StopSession()
    {
        StopSession(false);
    }

    public void StopSession(bool humanDead)
    {
        Debug.LogError("StopSession : " + humanDead);
        // Cancelling stops a death before time-up from also firing time-up or later announcements.
        CancelInvoke("StopSession");
        CancelInvoke("show30sAnnouncement");
        CancelInvoke("showCriticalTimeAnnouncement");
        if (humanDead)
        {
            // On death the state stays IN_GAME for 2 more seconds, so timers keep running and
            // AddScore still counts until delayedKillGameOver.
            Invoke("delayedKillGameOver",2);
        }
        else
        {
            UIController.Instance.ShowPanel(UIPanelName.IO_SESSION_END);
            CurrentGameState = IOGameState.TIME_UP;
        }

        // Raised immediately in both branches, before the dead panel appears.
        if (OnGameEnded != null) OnGameEnded();
    }

    void delayedKillGameOver()
    {
        UIController.Instance.ShowPanel(UIPanelName.IO_DEAD);
        CurrentGameState = IOGameState.HUMAN_DEAD;
    }

    public void Retry()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
