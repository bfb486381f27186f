/*
 * HUD manager subclass that adds nothing to the inherited HUDManager behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager_STF : HUDManager
{
    
}
