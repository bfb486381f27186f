/*
 * Each time the panel is enabled, it names Missile.HumanKiller if set; otherwise the old text
 * stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelKilledBy : UIPanel
{
    public Text KilledByTextDisplayer;

    private void OnEnable()
    {
        if(Missile.HumanKiller != null)
        {
            KilledByTextDisplayer.text = Missile.HumanKiller.PlayerName + " killed YOU!";
        }
    }
}
