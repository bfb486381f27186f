using System.Collections.Generic;
using UnityEngine;

/// <summary> Manager that handles lottery mechanics </summary>
public class LotteryManager : MonoBehaviour {

    public static LotteryManager Instance;

    [Header ("Spins")]
    /// <summary> Maximum number of times the player can spin the lottery wheel before closing</summary>
    public int maxSpinsPossible;
    /// <summary> Current number of times the player has spun the lottery </summary>
    private int currentSpins;

    [Header ("Rewards")]
    /// <summary> the current possible rewards of the lottery </summary>
    public List<LotteryReward> currentLotteryRewards = new List<LotteryReward> ();
    /// <summary>
    /// Only this list is drawn from in SelectPrize. The winner also needs its slice transform and a
    /// non-null rewardPivot, because SpinWheel reads both.
    /// </summary>
    public List<LotteryReward> LotteryRewardsRarityOrder = new List<LotteryReward> ();
    /// <summary> The reward the player won </summary>
    public LotteryReward wonReward;


    [Header ("Buttons")]
    public GameObject spinButton;
    public GameObject spinAgainButton;
    public GameObject continueButton;

    [Header ("Feedback")]
    public GameObject prizeWheel;
    public ParticleSystem collectRewardParticles;


    // Awake is called when the script instance is being loaded.
    void Awake () {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        currentSpins = 0;
    }

    // Update is called once per frame
    void Update () {
		// Pressing L rebuilds the wheel.
		if (Input.GetKeyDown (KeyCode.L))
        {
            Initialize ();
        }
	}

    /// <summary>
    /// Initializes and sets up up the wheel of luxury.
    /// </summary>
    public void Initialize ()
    {

        spinButton.SetActive (true);
        spinAgainButton.SetActive (false);
        continueButton.SetActive (false);

        // The spin tween rotates relative to the current pose, so the wheel must start from
        // identity for slice angles to match the target.
        prizeWheel.transform.localRotation = Quaternion.identity;

        for (int i = 0; i < currentLotteryRewards.Count ; i++)
        {
            // Each slice spans 360/count degrees. Example: 4 rewards give angles 0, 90, 180 and
            // 270, each with a fill of 0.25.
            float angle = (360f / currentLotteryRewards.Count) * i;
            currentLotteryRewards[i].Initialize (angle, 1f / (currentLotteryRewards.Count), 360f / currentLotteryRewards.Count);
        }
    }

    /// <summary>
    /// Leaves the slices as they are, so their rewardValue amounts from the last Initialize are
    /// kept.
    /// </summary>
    public void InitializeBySpinAgain ()
    {

        spinButton.SetActive (true);
        prizeWheel.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Selects the winner prize
    /// </summary>
    void SelectPrize()
    {
        float maxRarity = 0;
        foreach (LotteryReward lr in LotteryRewardsRarityOrder)
        {
            maxRarity += lr.rewardRarity;
        }
        // Rarities act as weights, and a reward with rarity 0 never wins. Example: weights 5, 3, 2
        // total 10; a draw of 6.4 selects the second entry.
        float percent = Random.Range (0, maxRarity);
        float acc = 0;

        for (int i = 0; i < LotteryRewardsRarityOrder.Count; i++)
        {
            acc += LotteryRewardsRarityOrder[i].rewardRarity;
            if (percent < acc)
            {
                wonReward = LotteryRewardsRarityOrder[i];
                return;
            }
        }
    }
    /// <summary>
    /// Spins the wheel, sets the current reward and rotates the wheel accordingly to the selected prize
    /// </summary>
    public void SpinWheel ()
    {
        SelectPrize ();
        spinButton.SetActive (false);

        
        // Undoes the slice and pivot angles so the won pivot ends at the wheel's zero. eulerAngles
        // reads in 0..360. Example: slice 90 and pivot 315 give -405, which is -45 plus a full
        // turn.
        float newZRotation = ((wonReward.transform.localRotation.eulerAngles.z * -1f) + (wonReward.rewardPivot.transform.localRotation.eulerAngles.z * -1f));

        Debug.LogError ("final angle: " + newZRotation.ToString ());
        Debug.LogError ("prize lolcal rotation Z:" + wonReward.transform.localRotation.eulerAngles.z.ToString ());
        Debug.LogError ("prize pivot local rotation Z:" + wonReward.rewardPivot.transform.localRotation.eulerAngles.z.ToString ());


        // Adds 4 to 6 extra full turns (the integer maximum is exclusive) over 3 seconds.
        // CollectReward runs when the tween ends.
        LeanTween.rotateAroundLocal (prizeWheel, Vector3.forward, newZRotation + Random.Range (4, 7) * 360f, 3)
            .setEaseOutSine ()
            .setOnComplete (CollectReward);
    
    }

    /// <summary>
    /// Collects the reward.
    /// </summary>
    public void CollectReward ()
    {
        wonReward.CollectLotteryReward ();
        currentSpins++;

        // Spin again is offered only while spins stay below the maximum; continue is always shown.
        if (currentSpins < maxSpinsPossible)
        {
            spinAgainButton.SetActive (true);
        }

        continueButton.SetActive (true);
        collectRewardParticles.Play ();
    }
}
