/*
 * Shows the remaining session time on a Text, formatted "00.0" plus TimeSuffix, so 7.3 seconds
 * reads "07.3s". Start calls Init, which writes the time once and then refreshes it every 0.05
 * seconds. When 10 seconds or fewer remain, the text turns red and starts a pulsing scale.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class IOTimerDisplayer : MonoBehaviour
{
    public Text TimeDisplayer;
    public string TimeSuffix = "s";
    /// <summary>
    /// Set once and never cleared, so the critical animation starts only once.
    /// </summary>
    bool critical;

    private void Awake()
    {
        TimeDisplayer = GetComponent<Text>();
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        if (IOGameManager.Instance == null)
        {
            Debug.LogError("Can't find IOGameManager Instance");
            return;
        }

        TimeDisplayer.text = IOGameManager.Instance.RemainingSessionTime.ToString("00.0") + TimeSuffix;
        // Each Init call adds another repeating refresh.
        InvokeRepeating("updateTimeDisplay", 0, 0.05f);
    }

    void updateTimeDisplay()
    {
        TimeDisplayer.text = IOGameManager.Instance.RemainingSessionTime.ToString("00.0") + TimeSuffix;
        if (!critical && IOGameManager.Instance.RemainingSessionTime <= 10)
        {
            CriticalAnimation();
        }
    }

    void CriticalAnimation()
    {
        critical = true;
        TimeDisplayer.color = Color.red;
        // Scales to 1.1x and back every 0.5 seconds, with no end.
        LeanTween.scale(TimeDisplayer.gameObject, Vector3.one * 1.1f, 0.5f).setLoopPingPong();
    }
}
