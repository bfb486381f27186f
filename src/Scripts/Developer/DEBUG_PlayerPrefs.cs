/*
 * Editor context-menu commands that write Key with the int, float or string field, or wipe every
 * PlayerPrefs entry.
 */
using UnityEngine;


public class DEBUG_PlayerPrefs : MonoBehaviour
{
    public string Key;
    public int ValueInt;
    public float ValueFloat;
    public string ValueString;

    [ContextMenu("Set Int")]
    public void SetInt()
    {
        Debug.Log("Setting Key : " + Key + " with value : " + ValueInt);
        PlayerPrefs.SetInt(Key, ValueInt);
    }
    [ContextMenu("Set Float")]
    public void SetFloat()
    {
        Debug.Log("Setting Key : " + Key + " with value : " + ValueFloat);
        PlayerPrefs.SetFloat(Key, ValueFloat);
    }
    [ContextMenu("Set String")]
    public void SetString()
    {
        Debug.Log("Setting Key : " + Key + " with value : " + ValueString);
        PlayerPrefs.SetString(Key, ValueString);
    }
    [ContextMenu("Delete all")]
    public void DeleteAll()
    {
        // Wiping clears item ownership and equipped indexes, so afterwards only free items and
        // each group's first item, unlocked again by InitGroup, count as owned.
        PlayerPrefs.DeleteAll();
    }
}
