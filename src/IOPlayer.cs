/*
 * Holds one player's score, rank, alive flag and level progress. AddScore counts only while a
 * session is running, refreshes the leaderboard, and levels up the controlled tank when the score
 * passes the next threshold; for a human whose tank has LevelUpScale set, the camera field of view
 * also widens by 5 over one second. Die clears the alive flag and asks the leaderboard to check
 * for game end.
 */
using UnityEngine;

public class IOPlayer : MonoBehaviour
{
    public bool HumanPlayer;
    public bool IsAlive = true;

    public Color PlayerColor;
    public Tank ControlledTank;

    public string PlayerName;
    public int CurrentScore
    {
        get
        {
            return m_CurrentScore;
        }
    }
    protected int m_CurrentScore;
    /// <summary>
    /// Rank stays 6 until SetRank is called.
    /// </summary>
    protected int m_CurrentRank = 6;

    public int CurrentRank
    {
        get
        {
            return m_CurrentRank;
        }
    }

    protected void Awake()
    {
        // AI players get a generated name; a human keeps the name set on the component.
        if (!HumanPlayer)
            PlayerName = FakeNameGenerator.GetFakeName();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Index of the next threshold in PlayerLevelThresholds, and the count of level-ups so far.
    /// </summary>
    int currentLevel;

    public void AddScore(int n)
    {
        if (!IOGameManager.Instance.InGame) return;
        m_CurrentScore += n;
        if (IOLeaderboard.Instance != null) IOLeaderboard.Instance.UpdateScoreboard();

        // Strict comparison, one level per call: with thresholds [100, 250], a score of 100 does
        // not level up; a jump from 0 to 300 reaches level 1 only, and the 250 check waits for the
        // next AddScore.
        if (currentLevel < IOGameManager.Instance.PlayerLevelThresholds.Count
            && m_CurrentScore > IOGameManager.Instance.PlayerLevelThresholds[currentLevel])
        {
            currentLevel +=1;
            ControlledTank.LevelUp();  
            if (HumanPlayer && ControlledTank.LevelUpScale)
            {
                // Tweens from the current field of view to +5 over one second, feeding each step
                // to updateCamSize.
                LeanTween.value(gameObject, updateCamSize, Camera.main.fieldOfView, Camera.main.fieldOfView + 5, 1f).setEase(LeanTweenType.easeInOutSine);
            }
        }
    }

    void updateCamSize(float t)
    {
        Camera.main.fieldOfView = t;
    }

    public void SetRank(int i)
    {
        m_CurrentRank = i;
    }

    public void Die()
    {
        IsAlive = false;
        IOLeaderboard.Instance.CheckGameEnd();
    }
}
