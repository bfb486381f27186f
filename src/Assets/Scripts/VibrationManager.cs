/*
 * Offers a named haptic call for each kind of feedback. All of them make the same plain
 * Handheld.Vibrate call, so they differ only by name.
 */
using UnityEngine;

/// <summary>
/// Haptic feedbacks : each one vibrates the device
/// </summary>
public static class VibrationManager
{
    public static void VibrateLight()
    {
        vibrate();
    }

    public static void VibrateMedium()
    {
        vibrate();
    }

    public static void VibrateHeavy()
    {
        vibrate();
    }

    public static void VibrateSuccess()
    {
        vibrate();
    }

    public static void VibrateFailure()
    {
        vibrate();
    }

    public static void VibrateSelection()
    {
        vibrate();
    }

    private static void vibrate()
    {
        Handheld.Vibrate();
    }
}
