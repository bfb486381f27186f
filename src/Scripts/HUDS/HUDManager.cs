/*
 * Finds every HUD screen under it, inactive ones included, and shows or hides them by type.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDManager : Singleton<HUDManager> {

    [System.NonSerialized]
    public Dictionary<GameData.UI_Types, HUDElement> elements = new Dictionary<GameData.UI_Types, HUDElement>();

    protected virtual void Awake() {
        foreach (HUDElement element in GetComponentsInChildren<HUDElement>(true)) {
            // Indexing overwrites, so if two screens share a type, the last one found wins.
            elements[element.UIType] = element;
        }
    }

    public void DisplayElement(GameData.UI_Types type, bool display, bool hideOthers) {
        if (hideOthers) {
            foreach (KeyValuePair<GameData.UI_Types, HUDElement> pair in elements) {
                // The others are hidden even when display is false, and an unknown type only hides
                // the others.
                if (pair.Key != type) pair.Value.Display(false);
            }
        }
        if (elements.TryGetValue(type, out HUDElement hud)) hud.Display(display);
    }
}
