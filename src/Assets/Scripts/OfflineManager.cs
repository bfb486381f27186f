/*
 * Remembers when the offline reward was last collected by writing that local time as one 64-bit
 * value to a binary file in the persistent data folder. Awake loads it, CollectReward stamps the
 * current time and saves it, and MinutesSinceLastReward measures elapsed whole minutes against it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class OfflineManager : MonoBehaviour
{

    public static OfflineManager Instance;

    //save
    public DateTime LastRewardCollectionTime;

    public int MinutesSinceLastReward
    {
        get
        {
            // The cast truncates, so 59 seconds reads as 0 minutes.
            return (int)(DateTime.Now - LastRewardCollectionTime).TotalMinutes;
        }
    }
    private const string saveFilename = "dr.sec";

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        LoadDailyRewardInfo();
    }

    void Start()
    {

    }

    public void CollectReward()
    {

        LastRewardCollectionTime = DateTime.Now;
        SaveDailyRewardInfo();
    }

    /// <summary>
    /// 
    /// /////////////// LOAD / SAVE SYSTEM
    /// /// </summary>
    public string GetSaveFilePath()
    {
        return Path.Combine(Application.persistentDataPath, saveFilename);
    }

    public void SaveDailyRewardInfo()
    {


        // File.Create overwrites any earlier file; write errors are swallowed and the file is
        // still closed.
        FileStream file = File.Create(GetSaveFilePath());
        try
        {
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(LastRewardCollectionTime.ToBinary());
            writer.Flush();
        }
        catch (Exception)
        {
        }

        //Close the file
        file.Close();
    }

    public void LoadDailyRewardInfo()
    {
        if (File.Exists(GetSaveFilePath()))
        {
            FileStream file = File.Open(GetSaveFilePath(), FileMode.Open);
            try
            {
                BinaryReader reader = new BinaryReader(file);
                // On a read error the value stays as it was before the call.
                LastRewardCollectionTime = DateTime.FromBinary(reader.ReadInt64());
            }
            catch (Exception e)
            {
                Debug.Log("Unable to deserialize Daily infos: " + e);
            }
            file.Close();
        }
        else
        {
            Debug.LogWarning("No file to load at path : " + GetSaveFilePath());
            // With no file yet, the clock starts now, so a first launch reports zero minutes.
            LastRewardCollectionTime = DateTime.Now;
            SaveDailyRewardInfo();
        }
    }

}
