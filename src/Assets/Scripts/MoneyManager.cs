/*
 * Keeps the player's cash balance in PlayerPrefs as a string-encoded double and shows it in two
 * Text fields: a running total and a pop-up "+$n" or "-$n" label. AddCash and RemoveCash save the
 * new balance first. Then they either write the total at once or tween the shown figure from the
 * old amount to the new one, with updateCashDisplay drawing each whole-number step and playing a
 * tick sound. oldcash and neocash carry the tween's bounds between these methods. Instance is set
 * in Awake, so callers need this object to have woken first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour
{

    public static MoneyManager Instance;

    private const string Key_CurrentMoney = "Key_CurrentMoney";

    public Text CurrentCashDisplayer;
    public Text AddCashValueDisplayer;

    public Color AddCashColor = Color.green;
    public Color RemoveCashColor = Color.red;
    public float CashUpdateAnimationDuration = 1f;

    public GameObject LevelUpFeedbackGO;
    public AudioSource CashTickAudioSource;

    private double m_currentMoney;

    public double CurrentMoney
    {
        // Each read parses the stored string again. Before that, any nonzero legacy int balance is
        // moved into the string key and the int is zeroed, so the move happens once.
        get
        {
            //Removing PlayerPrefs int, money was stored in int, will reset values of double
            int v = PlayerPrefs.GetInt("Key_CurrentCash", 0);
            if (v != 0)
            {
                CurrentMoney = v;
                PlayerPrefs.SetInt("Key_CurrentCash", 0);
            }
            else
            {
                m_currentMoney = double.Parse(PlayerPrefs.GetString(Key_CurrentMoney, "0"));
            }

            return m_currentMoney;
        }
        set
        {
            m_currentMoney = value;
            // The "0" format rounds to a whole number, so 12.6 is stored as "13".
            PlayerPrefs.SetString(Key_CurrentMoney, m_currentMoney.ToString("0"));
        }
    }
    private void Awake()
    {
        // Hides the pop-up label until a cash change scales it up.
        AddCashValueDisplayer.transform.localScale = Vector3.zero;

        Instance = this;
        Initialize();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Initialize()
    {
        CurrentCashDisplayer.text = CurrentMoney.ToString() + " <size=100>$</size>";
    }

    public void AddCash(double n)
    {
        AddCash(n, true);
    }

    public void AddCash(double n, bool instant)
    {
        // Zero or negative amounts are ignored, so only RemoveCash lowers the balance.
        if (n <= 0)
        {
            return;
        }

        oldcash = CurrentMoney;
        neocash = CurrentMoney + n;
        CurrentMoney = neocash;
        // Saves the new total again in the default ToString form, replacing the rounded string the
        // setter just wrote.
        PlayerPrefs.SetString(Key_CurrentMoney, neocash.ToString());

        AddCashValueDisplayer.text = "+$" + n;
        AddCashValueDisplayer.color = AddCashColor;
        AddCashValueDisplayer.transform.localScale = Vector3.zero;

        if (instant)
        {
            CurrentCashDisplayer.text = " <size=100>$</size>" + ValueConvertor.ConvertDoubleToString(CurrentMoney);
        }
        else
        {
            // Stops any running tween on the total so overlapping changes don't fight over its
            // text, scale or color.
            LeanTween.cancel(CurrentCashDisplayer.gameObject);
            LeanTween.scale(AddCashValueDisplayer.gameObject, Vector3.one, 0.15f);
            LeanTween.color(CurrentCashDisplayer.gameObject, new Color(1, 0.8f, 0), 0.15f);
            LeanTween.scale(CurrentCashDisplayer.gameObject, Vector3.one * 1.25f, 0.15f).setEase(LeanTweenType.easeOutQuad);
            // Counts the shown total from old to new over CashUpdateAnimationDuration. The
            // completion callback then restores scale and white color, shrinks the pop-up and
            // writes the exact formatted total.
            LeanTween.value(CurrentCashDisplayer.gameObject, updateCashDisplay, (float)oldcash, (float)neocash, CashUpdateAnimationDuration)
                .setEase(LeanTweenType.easeOutQuad).setOnComplete(
                    (c) =>
                    {
                        LeanTween.scale(CurrentCashDisplayer.gameObject, Vector3.one, 0.15f).setEase(LeanTweenType.easeInOutQuad);
                        LeanTween.color(CurrentCashDisplayer.gameObject, new Color(1, 1, 1), 0.15f);
                        LeanTween.scale(AddCashValueDisplayer.gameObject, Vector3.zero, 0.15f);
                        LeanTween.scale(AddCashValueDisplayer.gameObject, Vector3.zero, 0.15f);
                        CurrentCashDisplayer.text = "<size=100>$</size>" + ValueConvertor.ConvertDoubleToString(CurrentMoney);
                    }
                );
        }
    }

    public void RemoveCash(int n)
    {
        // The balance must cover the amount; an equal amount is allowed and leaves zero.
        if (n > CurrentMoney)
        {
            Debug.LogError("Error : not enough cash to remove ");
            return;
        }

        AddCashValueDisplayer.color = RemoveCashColor;
        AddCashValueDisplayer.text = "-$" + n;

        oldcash = CurrentMoney;
        neocash = CurrentMoney - n;
        CurrentMoney = neocash;
        PlayerPrefs.SetString(Key_CurrentMoney, (CurrentMoney).ToString());



        LeanTween.cancel(CurrentCashDisplayer.gameObject);
        LeanTween.scale(AddCashValueDisplayer.gameObject, Vector3.one, 0.15f);
        LeanTween.color(CurrentCashDisplayer.gameObject, new Color(1, 0, 0), 0.15f);
        LeanTween.scale(CurrentCashDisplayer.gameObject, Vector3.one * 1.25f, 0.15f).setEase(LeanTweenType.easeOutQuad);

        LeanTween.value(CurrentCashDisplayer.gameObject, updateCashDisplay, (float)oldcash, (float)neocash, CashUpdateAnimationDuration)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(
                (c) =>
                {
                    LeanTween.scale(CurrentCashDisplayer.gameObject, Vector3.one, 0.15f).setEase(LeanTweenType.easeInOutQuad);
                    LeanTween.color(CurrentCashDisplayer.gameObject, new Color(1, 1, 1), 0.15f);
                    LeanTween.scale(AddCashValueDisplayer.gameObject, Vector3.zero, 0.15f);
                    LeanTween.scale(AddCashValueDisplayer.gameObject, Vector3.zero, 0.15f);
                    CurrentCashDisplayer.text = " <size=100>$</size>" + ValueConvertor.ConvertDoubleToString(CurrentMoney);
                }
            );
    }

    /// <summary>
    /// Redraws only when the whole-number part changes, reusing oldcash as the last drawn value.
    /// For example, tweening 100 to 150 skips 100.4 and draws "$101" at 101.2. The tick sound plays
    /// only if it isn't already playing and sound effects are on.
    /// </summary>
    private void updateCashDisplay(float i)
    {
        if ((int)i != oldcash)
        {
            oldcash = (int)i;

            CurrentCashDisplayer.text = "<size=100>$</size>" + (int)i;
            if (!CashTickAudioSource.isPlaying && UserConfig.SoundFX)
            {
                CashTickAudioSource.Play();
            }
        }

    }

    private int ltprogress = -1;
    private double oldcash;
    private double neocash;
}
