/*
 * A HUD screen keyed by UIType; Display toggles its GameObject.
 */
using UnityEngine;

public class HUDElement : MonoBehaviour {

    public GameData.UI_Types UIType;

    public virtual void Display(bool display) {
        gameObject.SetActive(display);
    }
}
