using UnityEngine;



/// <summary>
/// Calls game services relative to the main game loop (start session, game over..)
/// </summary>
public class GameManager : MonoBehaviour
{

    // Singleton Design pattern : there can be only 1 GameManager at the time
    public static GameManager Instance;

    //Delegate and Events creation
    public delegate void GameStartedDelegate();
    public static event GameStartedDelegate OnGameStarted;

    public delegate void GameEndedDelegate();
    public static event GameStartedDelegate OnGameEnded;

    public delegate void ScoreChangedDelegate(int n);
    public static event ScoreChangedDelegate OnScoreUpdate;

	//various game states
    public GameState CurrentGameState;

	//game's score
	private int m_CurrentScore = 0;


    public bool InGame
    {
        get
        {
            return CurrentGameState == GameState.IN_GAME;
        }
    }

    // the game's current score
    public int CurrentScore
    {
        get
        {
            return m_CurrentScore;
        }
    }



    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // Time.timeScale survives scene reloads, so it is reset here and in Retry.
        Time.timeScale = 1.0f;
        Application.targetFrameRate = 60;

        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        UIController.Instance.ShowPanelInstantly(UIPanelName.TITLE_SCREEN);
        // The interstitial is skipped while CurrentSession is 0.
        if (MonetizationManager.CurrentSession > 0)
        {
            Debug.Log("Trying to show ad");

            MonetizationManager.Instance.ShowInterstitial();
        }
    }



    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape reloads the current scene.
            Application.LoadLevel(Application.loadedLevel);
        }
    }



    public void StartSession()
    {
        // Guard so OnGameStarted fires once per session.
        if (CurrentGameState == GameState.IN_GAME)
        {
            return;
        }

        CurrentGameState = GameState.IN_GAME;

        if (OnGameStarted != null)
        {
            OnGameStarted.Invoke();
        }

        // UI Update
        UIController.Instance.ShowPanel(UIPanelName.GAMEPLAY);
    }

    /// <summary>
    /// Returns to play without firing OnGameStarted again.
    /// </summary>
    public void Revive ()
    {
        CurrentGameState = GameState.IN_GAME;
        UIController.Instance.ShowPanel(UIPanelName.GAMEPLAY);
    }

    public void GameOver()
    {

        // A death during play with a rewarded ad ready only asks to revive. The ASK_REVIVE state
        // makes the next GameOver call show game over and fire OnGameEnded. After Revive the state
        // is IN_GAME again, so a later death asks again.
        if (CurrentGameState == GameState.IN_GAME && MonetizationManager.Instance != null && MonetizationManager.Instance.isRewardedAdAvailable)
        {
            UIController.Instance.ShowPanel(UIPanelName.ASK_REVIVE);
            CurrentGameState = GameState.ASK_REVIVE;

            return;
        }
        else {


        // UI Update
        UIController.Instance.ShowPanel(UIPanelName.GAME_OVER);
        CurrentGameState = GameState.GAME_OVER;

        if (OnGameEnded != null)
        {
            OnGameEnded.Invoke();
        }
        }
    }

    public void LevelSuccess()
    {
        // UI Update
        UIController.Instance.ShowPanel(UIPanelName.LEVEL_SUCCESS);
        CurrentGameState = GameState.LEVEL_SUCCESS;

        if (OnGameEnded != null)
        {
            OnGameEnded.Invoke();
        }
    }

    public void Retry()
    {
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void AddScore(int i)
    {
        m_CurrentScore += i;

        // Subscribers receive the running total, not the increment.
        if (OnScoreUpdate != null)
            OnScoreUpdate.Invoke(m_CurrentScore);
    }

}
