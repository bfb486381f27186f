/*
 * Represents one letter tile in the UI, showing a ScrabbleLetter's character and points. It
 * animates selection, consumption, hiding and showing with LeanTween on LetterGO. ToggleSelection
 * is the entry point for selection; it does nothing until SetLetter has run, and it reports each
 * change to ScrabbleSolitaire as well as updating the highlight. Select and Deselect each chain
 * two tweens, and ltRotateId holds whichever one was started last so the next call can cancel it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILetterDisplayer : MonoBehaviour
{
    /// <summary>
    /// Id of the current select or deselect tween; the first tween's completion handler replaces it
    /// with the second tween's id.
    /// </summary>
    private int ltRotateId = -1;
    /// <summary>
    /// Set to true only in SetLetter; ReplaceLetter leaves it unchanged.
    /// </summary>
    private bool m_IsSet = false;
    public bool IsSet
    {
        get
        {
            return m_IsSet;
        }
    }
    public GameObject LetterGO;
    public Color LetterBackgroundSelectedColor;
    public Color LetterBackgroundNormalColor;
    public GameObject HighlightGO;
    public Image BackgroundImage;
    public Shadow BackgroundShadow;

    public Text LetterDisplayer;
    public Text ValueDisplayer;

    private ScrabbleLetter displayedLetter = null;
    public ScrabbleLetter DisplayedLetter
    {
        get
        {
            return displayedLetter;
        }
    }

    public bool Selected;

    void Awake ()
    {

    }

    void Start ()
    {

    }

    void Update()
    {

    }

    public void SetLetter (ScrabbleLetter s)
    {
        m_IsSet = true;
        displayedLetter = s;
        // s and LetterDisplayer must be non-null here; ValueDisplayer is optional.
        LetterDisplayer.text = displayedLetter.Letter.ToString();

        if (ValueDisplayer != null)
        {
            ValueDisplayer.text = displayedLetter.Points.ToString();
        }
    }

    public void ReplaceLetter (ScrabbleLetter s)
    {
        displayedLetter = s;
        LetterDisplayer.text = displayedLetter.Letter.ToString();

        if (ValueDisplayer != null)
        {
            ValueDisplayer.text = displayedLetter.Points.ToString();
        }

        // Unlike SetLetter, this also scales the tile back to full size, for example after
        // ConsumeAnimation or HideInstantly has shrunk it.
        LeanTween.scale(LetterGO, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    public void Select ()
    {
        HighlightGO.SetActive(true);
        BackgroundImage.color = LetterBackgroundSelectedColor;
        if (BackgroundShadow != null)
        {
            BackgroundShadow.enabled = false;
        }

        Selected = true;
        // Cancels whichever stage of an earlier chain is still running before starting a new one.
        LeanTween.cancel(ltRotateId);
        // Random.Range with int arguments excludes the upper bound, so the tilt is one of -6, -4,
        // -2, 0, 2 or 4 degrees; once the tilt finishes, the tile pulses toward 1.05 scale.
        ltRotateId = LeanTween.rotateLocal(LetterGO, new Vector3(0, 0, Random.Range(-3, 3) * 2.0f), .25f).setEase(LeanTweenType.easeOutBack).setOnComplete((System.Object c)=>
        {
            ltRotateId = LeanTween.scale(LetterGO, Vector3.one * 1.05f, 0.25f).setEase(LeanTweenType.notUsed).setLoopPingPong().id;
        }).id;
    }

    public void Deselect ()
    {
        HighlightGO.SetActive(false);
        BackgroundImage.color = LetterBackgroundNormalColor;
        if (BackgroundShadow != null)
        {
            BackgroundShadow.enabled = true;
        }

        Selected = false;
        LeanTween.cancel(ltRotateId);
        // Runs in the reverse order of Select: it scales back to 1 over 0.1 s, then rotates
        // upright over 0.25 s.
        ltRotateId = LeanTween.scale(LetterGO, Vector3.one, 0.1f).setOnComplete((System.Object b)=>
        {
            ltRotateId = LeanTween.rotateLocal(LetterGO, new Vector3(0, 0, 0), .25f).setEase(LeanTweenType.easeOutBack).id;
        }).id;
    }

    public void ToggleSelection ()
    {
        // A tile with no letter cannot be selected.
        if (!IsSet)
            return;

        if (Selected)
        {
            VibrationManager.VibrateSelection();
            // On deselect, the game is told before the animation runs; on select, the animation
            // starts before the game is told.
            ScrabbleSolitaire.Instance.DeselectLetter(this);
            Deselect();
        }
        else
        {
            Select();
            VibrationManager.VibrateSelection();
            ScrabbleSolitaire.Instance.SelectLetter(this);
        }
    }

    public void ConsumeAnimation ()
    {
        // Shrinks to nothing over 1 s, then grows back over 0.5 s; tweens already running on
        // LetterGO are not cancelled first.
        LeanTween.scale(LetterGO, Vector3.zero, 1.0f).setEase(LeanTweenType.easeInBack).setOnComplete((System.Object v) => 
        {
            LeanTween.scale(LetterGO, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        });
    }

    public void HideInstantly ()
    {
        // Cancels every tween on LetterGO, including any select or deselect stage.
        LeanTween.cancel(LetterGO);
        LetterGO.transform.localScale = Vector3.zero;
    }

    public void Show (float delay = 0.0f)
    {
        LeanTween.cancel(LetterGO);
        // Starts after delay seconds; earlier tweens are cancelled first so they cannot fight this
        // one.
        LeanTween.scale(LetterGO, Vector3.one, 0.5f).setDelay(delay).setEase(LeanTweenType.easeOutBack);
    }
}
