/*
 * A lottery wheel slice. Initialize rotates the slice to its slot and sets its fill. It shows
 * "+value" with the slice's icon. Collecting plays a scale pulse. The money variant sets its value
 * before the base setup runs, so the label shows the new amount, and on collect it adds that value
 * as cash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LotteryReward : MonoBehaviour {

    public int rewardValue;
    public int rewardRarity;

    public Image rewardWheelPart;
    public Sprite rewardIcon;

    public Image rewardImage;

    public GameObject rewardPivot;
    public Text rewardText;

    public virtual void Initialize (float angle, float fillAmount, float pivotAngle)
    {
        transform.localScale = Vector3.one;
        transform.localEulerAngles = new Vector3 (0, 0, angle);
        rewardWheelPart.fillAmount = fillAmount;

        rewardText.text = "+" + rewardValue.ToString ();

        rewardImage.sprite = rewardIcon;

        // The pivot is turned back by half the slice angle, so a 90 degree slice gives -45.
        if (rewardPivot != null)
            rewardPivot.transform.localEulerAngles = Vector3.forward * (pivotAngle / 2f) * -1f;
    }

    public virtual void CollectLotteryReward ()
    {
        // Cancelling first keeps repeated collects from stacking pulses; the ping-pong grows to
        // 1.5 and back.
        LeanTween.cancel (gameObject);
        LeanTween.scale (gameObject, Vector3.one * 1.5f, 0.4f)
            .setEaseOutBack ()
            .setLoopPingPong(1);
    }
}


public class LotteryRewardMoney : LotteryReward {

    public Upgrade pinCashUpgrade;
    public Upgrade offlineUpgrade;

    // The default reward money naive implementation, that the "money" lottery is based on.
    public float CurrentDefaultReward
    {
        get
        {
            return pinCashUpgrade.CurrentUpgradeCost * 0.25f + offlineUpgrade.CurrentUpgradeCost * 0.25f;
        }
    }

    private float currentRewardAmount;

    public override void Initialize (float angle, float fillAmount, float pivotAngle)
    {
        // The integer Random.Range excludes 4, so the factor is 1 to 3; costs 100 and 60 give 40,
        // so the reward is 40, 80 or 120.
        rewardValue = Random.Range (1, 4) * (int)CurrentDefaultReward;

        base.Initialize (angle, fillAmount, pivotAngle);
    }

    public override void CollectLotteryReward ()
    {
        base.CollectLotteryReward ();
        MoneyManager.Instance.AddCash (rewardValue, false);
    }
}
