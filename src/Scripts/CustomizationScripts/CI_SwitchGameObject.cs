/*
 * Makes its own target the only active one among the group's items of exactly this type,
 * deactivating every sibling's target first.
 */
using UnityEngine;

public class CI_SwitchGameObject : CustomItem
{
    public GameObject TargetGameObject;

    public override void ApplyCustomItem()
    {
        foreach (CustomItem item in ParentGroup.AvailableItems)
        {
            if (item.GetType() == typeof(CI_SwitchGameObject))
            {
                ((CI_SwitchGameObject)item).TargetGameObject.SetActive(false);
            }
        }
        TargetGameObject.SetActive(true);
    }
}
