/*
 * A context-menu command that saves a screenshot scaled by superSizeScreenshot.
 */
using UnityEngine;
using System;

public class DEBUG_ScreenshotMaker : MonoBehaviour
{
    public string screenshotName;
    public int currentScreenshot;
    public int superSizeScreenshot;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    [ContextMenu("Take Screenshot")]
    public void TakeScreenshot()
    {
        // The parts are joined without separators: name "a", counter 3, minute 7 and second 5 give
        // "Screenshot_a_375.png".
        ScreenCapture.CaptureScreenshot("Screenshot_" + screenshotName + "_" + currentScreenshot.ToString() + DateTime.Now.Minute + DateTime.Now.Second + ".png", superSizeScreenshot);
        currentScreenshot++;
        Debug.Log("Screenshot captured");
    }
}
