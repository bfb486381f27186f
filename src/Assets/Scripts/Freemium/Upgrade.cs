using UnityEngine;

/// <summary>
/// A purchasable upgrade : its cost grows with its saved level
/// </summary>
public class Upgrade : MonoBehaviour
{
    public string UpgradeID;
    public float BaseCost = 100;
    public float CostMultiplier = 1.15f;

    private int currentLevel
    {
        get
        {
            string id = string.IsNullOrEmpty(UpgradeID) ? gameObject.name : UpgradeID;
            return PlayerPrefs.GetInt("Upgrade_" + id, 0);
        }
    }

    public float CurrentUpgradeCost
    {
        get
        {
            return (float)System.Math.Round(BaseCost * System.Math.Pow(CostMultiplier, currentLevel));
        }
    }
}
