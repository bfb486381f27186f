/*
 * A buyable shop item in a CustomizationGroup, whose ownership is stored in PlayerPrefs under a
 * key built from the group ID and the object name. Action equips an owned item, or tries to unlock
 * it by cash or by reached level; a successful unlock equips it at once. UpdateItemStateAndPrice
 * draws the equipped, owned or locked state, and FailedUpgradeAnimation shakes the button and
 * flashes the price red. ParentGroup must be set before UniqueID, Owned or equipping are used, and
 * subclasses override ApplyCustomItem to show the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomItem : MonoBehaviour
{
    public CustomizationGroup ParentGroup;
    public GameObject EquippedGO;
    public Text PriceDisplayer;
    Image buttonImage;
    [Header("Unlocks")]
    // By default we unlock wiith money , this allows us to unlock by level instead
    public bool UnlockByLevel;
    public int PriceOrLevel;
    private float localXNormal;
    // Use this for initialization
    void Awake()
    {
        buttonImage = GetComponent<Image>();
        // This is the rest x for the shake, captured before any tween moves the object.
        localXNormal = gameObject.transform.localPosition.x;
    }


    public string UniqueID
    {
        get
        {
            // Renaming the object or its group changes this key, and any stored ownership is no
            // longer found.
            return ParentGroup.UniqueGroupID + "_" + gameObject.name;
        }
    }
    public bool Owned
    {
        get
        {
            // A price or level of zero or less means the item is free and owned without a stored
            // flag.
            if (PriceOrLevel <= 0)
            {
                return true;
            }
            if (PlayerPrefs.GetInt(UniqueID, 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public void UpdateItemStateAndPrice()
    {
        if (buttonImage == null)
        {
            buttonImage = GetComponent<Image>();
        }

        // Level items unlock on refresh once the level is reached, even without a tap.
        if (UnlockByLevel && LevelManager.Instance.CurrentLevelIndex >= PriceOrLevel)
        {
            Unlock();
        }
        EquippedGO.SetActive(false);
        if (ParentGroup.IsEquipped(this))
        {
            EquippedGO.SetActive(true);
            PriceDisplayer.text = "";
            PriceDisplayer.color = Color.blue;
            buttonImage.color = Color.white;
        }
        else if (Owned)
        {
            PriceDisplayer.text = "";
            PriceDisplayer.color = Color.green;
            buttonImage.color = Color.white;
        }
        else
        {
            if (UnlockByLevel)
            {
                PriceDisplayer.text = "LVL " + PriceOrLevel.ToString();

            }
            else
            {
                PriceDisplayer.text = "$" + PriceOrLevel.ToString();
            }
            PriceDisplayer.color = Color.black;
            buttonImage.color = Color.grey;

        }
    }
    public void TryUnlock()
    {
        if (UnlockByLevel)
        {
            if (LevelManager.Instance != null)
            {
                if (LevelManager.Instance.CurrentLevelIndex >= PriceOrLevel)
                {
                    SoundManager.Instance.Play(SoundManager.Instance.BuyUpgrade);
                    Unlock();
                    TryEquipItem();
                }
                else
                {
                    FailedUpgradeAnimation();
                }
            }
            else
            {
                FailedUpgradeAnimation();
            }
        }
        else
        {
            if (UpgradeManager.Instance.CurrentCash >= PriceOrLevel)
            {
                SoundManager.Instance.Play(SoundManager.Instance.BuyUpgrade);
                UpgradeManager.Instance.RemoveCash(PriceOrLevel);
                Unlock();
                TryEquipItem();
            }
            else
            {
                FailedUpgradeAnimation();
            }
        }
    }
    public void FailedUpgradeAnimation()
    {
        // Skips saving while the price is already red, so a repeat failure during the flash does
        // not make red the colour restored later.
        if (!PriceDisplayer.color.Equals(Color.red))
            defaultUpgradeCostColor = PriceDisplayer.color;
        PriceDisplayer.color = Color.red;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play(SoundManager.Instance.FailedUpgrade);
        }

        // Cancelling first keeps shakes from stacking. The tween ping-pongs toward localXNormal +
        // 5 in 0.05 s legs three times, then restores the price colour.
        LeanTween.cancel(gameObject);
        LeanTween.moveLocalX(gameObject, localXNormal + 5f, .05f).setLoopPingPong(3).setOnComplete((c) =>
        {
            PriceDisplayer.color = defaultUpgradeCostColor;
        });
        // if we CAN offer cash because there is one available
        if (MonetizationManager.Instance != null && MonetizationManager.Instance.isRewardedAdAvailable && !UnlockByLevel)
        {
            // Only cash-priced items open the cash offer.
            UIController.Instance.ShowPanel(UIPanelName.OFFER_CASH);
        }
    }
    protected Color defaultUpgradeCostColor;
    public void Unlock()
    {
        // Owned treats a stored value of 1 as bought.
        PlayerPrefs.SetInt(UniqueID, 1);
        VibrationManager.VibrateSuccess();

    }
    public void TryEquipItem()
    {
        if (ParentGroup != null)
        {
            ParentGroup.EquipItem(this);
        }
    }
    public virtual void ApplyCustomItem()
    {
        Debug.LogError("This should be overriden to equip the item");
    }
    public void Action()
    {
        if (Owned)
        {
            TryEquipItem();
            SoundManager.Instance.Play(SoundManager.Instance.ClickSound);
        }
        else
        {
            TryUnlock();
        }
    }
}
