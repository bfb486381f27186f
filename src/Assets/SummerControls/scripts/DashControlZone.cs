/*
 * Turns pointer drags on a UI area into joystick values that other scripts read through the static
 * Instance. The finger's offset from the drag start is rotated by AngleOffset, which is set each
 * frame from the negated camera yaw, so the stick follows the camera's heading. The result is
 * stored as CurrentDrag, and CurrentDragRatio holds its length in the range 0 to 1. An optional
 * on-screen joystick appears at the press point, its head follows the finger, and it is hidden on
 * release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class DashControlZone : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set in Awake, so if several instances exist the last one to wake is the one readers get.
    /// </summary>
    public static DashControlZone Instance;
    public Text DEBUG_DragValue;

    public float AngleOffset;

    [Header("On-screen Joystick")]
    public bool TWO_STEP_JOYSTICK = false;
    public float TwoStepRatio = 0.5f;
    public RectTransform UI_Joystick;
    public RectTransform UI_JoystickHead;
    Vector2 joystickBeginPosition;

    Vector2 beginDragPosition;
    Vector2 currentDrag;
    float currentDragRatio;

    public Vector2 CurrentDrag
    {
        get { return currentDrag; }
    }

    public float CurrentDragRatio
    {
        get { return currentDragRatio; }
    }

    public Vector2 MaxPixelAmplitude;

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Overwritten every frame, so a value set in the inspector never lasts.
        AngleOffset = Camera.main.transform.eulerAngles.y * -1;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(UI_Joystick != null)
        {
            UI_Joystick.gameObject.SetActive(true);
            // The screen-pixel press position is used directly as the joystick's anchored
            // position.
            UI_Joystick.anchoredPosition = eventData.pressPosition;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginDragPosition = eventData.position;
        joystickBeginPosition = eventData.pressPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        currentDrag = beginDragPosition - eventData.position;
        currentDrag.x = Mathf.Clamp(currentDrag.x / MaxPixelAmplitude.x, -1, 1);
        currentDrag.y = Mathf.Clamp(currentDrag.y / MaxPixelAmplitude.y, -1, 1);
        if (DEBUG_DragValue != null)
            DEBUG_DragValue.text = currentDrag.x.ToString("0.00") + " " + currentDrag.y.ToString("0.00");

        
        var currentEventDelta = eventData.position;

        var centerScene = beginDragPosition;

        // Standard 2D rotation counter-clockwise by AngleOffset degrees, applied to the offset
        // from the drag start.
        float s = Mathf.Sin(Mathf.Deg2Rad * AngleOffset);
        float c = Mathf.Cos(Mathf.Deg2Rad * AngleOffset);

        currentEventDelta.x -= centerScene.x;
        currentEventDelta.y -= centerScene.y;

        // rotate point
        float xnew = currentEventDelta.x * c - currentEventDelta.y * s;
        float ynew = currentEventDelta.x * s + currentEventDelta.y * c;

        // translate point back:
        currentEventDelta.x = xnew + centerScene.x;
        currentEventDelta.y = ynew + centerScene.y;

        // This gives the negative of the rotated offset, in pixels. For example, with AngleOffset
        // 0 and a drag from (100,100) to (130,100), CurrentDrag is (-30,0).
        currentDrag = beginDragPosition - currentEventDelta;
        // Continuing the example with MaxPixelAmplitude (100,100), whose length is about 141.4,
        // the ratio is 30/141.4, or about 0.21. Clamp01 caps long drags at 1.
        currentDragRatio = currentDrag.magnitude / MaxPixelAmplitude.magnitude;
        currentDragRatio = Mathf.Clamp01(currentDragRatio);
        if (DEBUG_DragValue != null)
            DEBUG_DragValue.text = currentDrag.x.ToString("0.00") + " " + currentDrag.y.ToString("0.00");

        if (UI_Joystick != null)
        {
            Vector2 joystickDelta = eventData.position - joystickBeginPosition;

            if(UI_JoystickHead)
            {
                Vector2 dragDelta = eventData.position - eventData.pressPosition;
                // joystickBeginPosition equals pressPosition, so both deltas are the same vector.
                // The head points toward the finger and sits at most 75 units from the center.
                UI_JoystickHead.anchoredPosition = (joystickDelta.normalized * Mathf.Min(75, dragDelta.magnitude));
            }
            
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (UI_Joystick != null)
        {
            // Only the graphic is hidden; CurrentDrag and CurrentDragRatio keep their last values
            // after release.
            UI_Joystick.gameObject.SetActive(false);
        }
    }
}
