/*
 * Holds mutually exclusive items and stores the equipped one's index in PlayerPrefs under
 * UniqueGroupID, defaulting to 0. InitGroup must run before equipping: it sets each item's
 * ParentGroup and unlocks the first item, so the default index points at an owned item.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomizationGroup : MonoBehaviour
{
    public string UniqueGroupID;
    public List<CustomItem> AvailableItems = new List<CustomItem>();

    public bool IsEquipped(CustomItem item)
    {
        if (AvailableItems.Contains(item) && item.Owned && EquippedItemIndex == AvailableItems.IndexOf(item))
        {
            return true;
        }
        return false;
    }
    public int EquippedItemIndex
    {
        get
        {
            return PlayerPrefs.GetInt(UniqueGroupID, 0);
        }
    }
    void Awake()
    {

    }
    public void InitGroup()
    {
        if (UniqueGroupID.Equals(""))
        {
            Debug.LogError("!!!!!! GROUP ID MUST BE UNIQUE AND NOT EMPTY !!!!!");
            return;
        }
        foreach (var item in AvailableItems)
        {
            item.ParentGroup = this;
        }
        // Always have the first item unlocked 
        if (AvailableItems.Count > 0)
        {
            AvailableItems[0].Unlock();
        }
    }
    public void EquipLastItem()
    {

        // The stored index must be within AvailableItems.
        EquipItem(AvailableItems[EquippedItemIndex]);
    }
    public void EquipItem(CustomItem item)
    {
        if (AvailableItems.Contains(item) && item.Owned)
        {
            
            int index = AvailableItems.IndexOf(item);
            PlayerPrefs.SetInt(UniqueGroupID, index);
            item.ApplyCustomItem();
        }
        // The shop refresh runs even when the item is rejected, so prices are redrawn either way.
        CustomizationManager.Instance.updateShopItems();
    }
}
