/*
 * At Start, initialises every customization group, then re-equips each group's saved item, then
 * refreshes the shop. updateShopItems redraws every item and lights the red dot when an unowned
 * cash item is affordable.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizationManager : MonoBehaviour
{
    public static CustomizationManager Instance;
    public List<CustomizationGroup> AvailableGroups = new List<CustomizationGroup>();
    List<string> customGroupIds = new List<string>();
    public GameObject shopRedDot;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Every group is initialised in a separate pass before any group equips.
        foreach (var item in AvailableGroups)
        {
            item.InitGroup();
        }
        foreach (var item in AvailableGroups)
        {
            item.EquipLastItem();
        }
        updateShopItems();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void updateShopItems()
    {
        shopRedDot.SetActive(false);
        foreach (var group in AvailableGroups)
        {
            foreach (CustomItem item in group.AvailableItems)
            {
                item.UpdateItemStateAndPrice();
                // Level-unlocked and owned items never light the dot; with 100 cash, an unowned
                // $80 item does.
                if (UpgradeManager.Instance.CurrentCash >= item.PriceOrLevel && !item.UnlockByLevel && !item.Owned)
                {
                    shopRedDot.SetActive(true);
                }
            }
        }

    }
    public bool CheckIdValid(string s)
    {
        // The first call with a string registers it, and later calls with the same string return
        // false.
        if (customGroupIds.Contains(s))
        {
            Debug.LogError("ID Already in use");
            return false;
        }
        else
        {
            customGroupIds.Add(s);
            return true;
        }
    }
}
