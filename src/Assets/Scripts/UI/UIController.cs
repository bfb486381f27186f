/*
 * Keeps the scene's UI panels and switches them by name. Showing a panel first hides every other
 * panel at once, then shows the named one with or without animation, while hiding touches only the
 * named panel. When none were set in the inspector, Awake gathers the panels from its children,
 * inactive ones included.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides the UI panels by name
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    // the panels of the scene (found in children when left empty)
    public List<UIPanel> Panels = new List<UIPanel>();

    private void Awake()
    {
        Instance = this;
        // The true argument includes inactive children, and hidden panels are inactive.
        if (Panels.Count == 0)
        {
            Panels.AddRange(GetComponentsInChildren<UIPanel>(true));
        }
    }

    public UIPanel GetPanel(UIPanelName panelName)
    {
        foreach (UIPanel p in Panels)
        {
            if (p != null && p.PanelName == panelName)
            {
                return p;
            }
        }
        // An unknown name logs an error and returns null; every caller in this class checks for
        // null.
        Debug.LogError("No panel named " + panelName);
        return null;
    }

    public void ShowPanel(UIPanelName panelName)
    {
        showPanel(panelName, true);
    }

    public void ShowPanelInstantly(UIPanelName panelName)
    {
        showPanel(panelName, false);
    }

    public void HidePanel(UIPanelName panelName)
    {
        UIPanel p = GetPanel(panelName);
        if (p != null)
        {
            p.Hide(true);
        }
    }

    public void HidePanelInstantly(UIPanelName panelName)
    {
        UIPanel p = GetPanel(panelName);
        if (p != null)
        {
            p.Hide(false);
        }
    }

    private void showPanel(UIPanelName panelName, bool animated)
    {
        UIPanel shown = GetPanel(panelName);
        foreach (UIPanel p in Panels)
        {
            // The other panels hide instantly even when the show is animated, so with an unknown
            // name every panel is hidden and none is shown.
            if (p != null && p != shown)
            {
                p.Hide(false);
            }
        }
        if (shown != null)
        {
            shown.Show(animated);
        }
    }
}
