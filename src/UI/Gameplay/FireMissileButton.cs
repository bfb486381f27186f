/*
 * Missile button for the player's tank. Start fetches the tank and sets the grey, half-transparent
 * not-ready look. While not ready, Update fills the button by the elapsed share of the cooldown,
 * and reaching full plays the ready highlight once. FireMissile fires when the tank is alive and a
 * missile is available, drains the fill back to 0 and restores the not-ready look; unavailable
 * taps shake the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireMissileButton : MonoBehaviour
{
    public Image BackgroundImage;
    public Image CooldownFill;
    public Image MissileImage;
    public Image ButtonShadow;
    public Mask ButtonMask;
    public GameObject ReadyGO;

    Tank playerTank;
    bool MissileReady;

    // Start is called before the first frame update
    void Start()
    {
        InitButton();
    }

    // Update is called once per frame
    void Update()
    {
        if (!MissileReady)
        {
            // t reaches 1 when MissileCooldown is 0; with frequency 4 and cooldown 1, t is 0.75.
            float t = (playerTank.MissileFrequency - playerTank.MissileCooldown) / playerTank.MissileFrequency;
            updateFillAmount(t);
        }
    }

    void InitButton()
    {
        MissileReady = false;
        playerTank = PlayerTankio.Instance.PlayerTank;
        CooldownFill.fillAmount = 0;
        MissileImage.transform.localEulerAngles = new Vector3(0, 0, 180);
        MissileImage.transform.localScale = Vector3.one * 0.75f;
        BackgroundImage.color = Color.grey;
        GetComponent<Outline>().enabled = false;
        MissileImage.color = new Color(1, 1, 1, 0.5f);
        ReadyGO.SetActive(false);
        ButtonShadow.gameObject.SetActive(true);
        ButtonMask.enabled = true;
    }

    void updateFillAmount(float t)
    {
        CooldownFill.fillAmount = t;
        if(t>=1)
            ReadyAnimation();
    }

    void ReadyAnimation()
    {
        // Runs once per cooldown; MissileReady is cleared only after firing.
        if (MissileReady == true) return;
        ButtonMask.enabled = false;
        ReadyGO.SetActive(true);
        ButtonShadow.gameObject.SetActive(false);
        MissileReady = true;
        MissileImage.color = new Color(1, 1, 1, 1f);
        LeanTween.scale(MissileImage.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.rotateZ(MissileImage.gameObject, 210, 0.5f).setEase(LeanTweenType.easeOutBounce);
        BackgroundImage.color = Color.yellow;
        GetComponent<Outline>().enabled = true;
    }

    /// <summary>
    /// Starts at -1, which is never tweening, so the first error always shakes; taps during a shake
    /// don't stack.
    /// </summary>
    int errorid = -1;
    public void FireMissile()
    {
        // A dead tank ignores taps without the error shake.
        if (!playerTank.IsAlive)
        {
            return;
        }
        if (!playerTank.MissileAvailable)
        {
            ErrorAnimation();
            return;
        }
        
        VibrationManager.VibrateHeavy();
        playerTank.FireMissile();
        // Clears running tweens on the button and image before the fire animation.
        LeanTween.cancel(gameObject);
        LeanTween.cancel(MissileImage.gameObject);
        LeanTween.scale(MissileImage.gameObject, Vector3.one * 0.75f, 0.25f).setEase(LeanTweenType.easeInBack);
        LeanTween.rotateZ(MissileImage.gameObject, 180, 0.25f).setEase(LeanTweenType.easeInBounce);
        // The first value, 1, calls ReadyAnimation, which returns early because MissileReady stays
        // true; Update therefore leaves the fill alone until the completion handler resets the
        // state.
        LeanTween.value(gameObject, updateFillAmount, 1, 0, 0.25f).setOnComplete(c =>
        {
            MissileReady = false;
            GetComponent<Outline>().enabled = false;
            MissileImage.color = new Color(1, 1, 1, 0.5f);
            ReadyGO.SetActive(false);
            ButtonShadow.gameObject.SetActive(true);
            ButtonMask.enabled = true;
            BackgroundImage.color = Color.grey;
        });
    }

    public void ErrorAnimation()
    {
        if (!LeanTween.isTweening(errorid))
            errorid = LeanTween.moveLocalX(gameObject, transform.localPosition.x + 20, 0.05f).setLoopPingPong(3).id;
        VibrationManager.VibrateLight();
    }
}
