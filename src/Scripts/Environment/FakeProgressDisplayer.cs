/*
 * Shows ProgressFaker's success percentage in "00.0" format followed by the suffix, so 42.37
 * becomes "42.4". It refreshes on Start and on every enable, and shows empty text when no
 * ProgressFaker exists.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
public class FakeProgressDisplayer : MonoBehaviour
{
    public string PercentageSuffix = "% of players\ncompleted this level";
    Text t;
    void Awake()
    {
        t = GetComponent<Text>();
    }
    void Start()
    {
        UpdateDisplay();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        if (ProgressFaker.Instance != null)
        {
            t.text = ProgressFaker.Instance.CurrentSuccessPercentage.ToString("00.0") + PercentageSuffix;
        }
        else
        {
            t.text = "";
        }
    }
}
