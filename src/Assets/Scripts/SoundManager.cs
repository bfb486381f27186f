/*
 * Plays sound effects through one shared AudioSource and skips them while the player's setting has
 * them off. Awake publishes the instance that other scripts reach.
 */
using UnityEngine;

/// <summary>
/// Plays the UI sound effects
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource SFXSource;

    [Header("Clips")]
    public AudioClip BuyUpgrade;
    public AudioClip FailedUpgrade;
    public AudioClip ClickSound;

    private void Awake()
    {
        Instance = this;
    }

    public void Play(AudioClip clip)
    {
        if (!UserConfig.SoundFX)
        {
            return;
        }
        SFXSource.PlayOneShot(clip);
    }
}
