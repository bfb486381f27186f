/*
 * Gives each level a repeatable success percentage that falls from 100 by about
 * 100/LevelsToReachZero per level, clamped to 0–100.
 */
using UnityEngine;

public class ProgressFaker : MonoBehaviour {

    public static ProgressFaker Instance;

    public float CurrentSuccessPercentage
    {
        get
        {
            return GetPercentageForLevel(LevelManager.Instance.CurrentLevelIndex);
        }
    }

    public int LevelsToReachZero = 100;

	// Use this for initialization
	void Awake () {
        Instance = this;
	}


    public float GetPercentageForLevel(int n)
    {
        Random.State oldstate = Random.state;
        // The fixed seed makes each level always get the same value. Restoring the saved state
        // afterwards leaves other Random users unaffected.
        Random.InitState(117);
        
        float percentage = 100;
        float p = 100f / LevelsToReachZero;
        for(int i =0; i< n; i++)
        {
            percentage -= p * Random.Range(0.75f, 1.25f);
        }
        Random.state = oldstate;
        return Mathf.Clamp(percentage, 0, 100);
    }

}
