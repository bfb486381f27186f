/*
 * Handles pointer input on a UI area and feeds several optional systems: the joystick direction
 * and movement for PlayerTankio, the vertical delta for CoreControl, a world-space finger marker,
 * and cable cutting along the finger's path. Each target is a singleton that is checked for null,
 * so one component can serve different scenes. Screen points become world points through
 * Camera.main at FingerTrackerZDistance. The segment from lastWorldPosition to worldPosition is
 * swept with TryCutAll on each drag event and on each FixedUpdate while dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class CutDunkControlZone : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Text DEBUG_DragValue;

    public float AngleOffset;

    [Header("On-screen Joystick")]
    public bool TWO_STEP_JOYSTICK = false;
    public float TwoStepRatio = 0.5f;
    public RectTransform UI_Joystick;
    public RectTransform UI_JoystickHead;
    Vector2 joystickBeginPosition;

    /// <summary>
    /// Depth in front of the camera used when turning screen points into world points.
    /// </summary>
    public float FingerTrackerZDistance;

    /// <summary>
    /// True from the start of a drag until pointer up, and gates the cutting in FixedUpdate.
    /// </summary>
    bool dragging;

    Vector2 beginDragPosition;
    Vector2 currentDrag;
    float currentDragRatio;
    public Vector2 MaxPixelAmplitude;

    /// <summary>
    /// Trailing end of the cut segment. It lags behind the finger and moves only after larger
    /// steps.
    /// </summary>
    Vector3 lastWorldPosition;
    Vector3 worldPosition;

    void Start()
    {
    }

    void FixedUpdate()
    {
        if(dragging)
        {
            if(CableCutter.Instance != null)
            {
                // Sweeping the same segment every physics step also cuts cables that move across a
                // finger that has stopped.
                CableCutter.Instance.TryCutAll(worldPosition, lastWorldPosition);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(!TWO_STEP_JOYSTICK)
        {
            if (PlayerTankio.Instance != null)
            {
                PlayerTankio.Instance.SetMovement(true);
            }
        }
        if (UI_Joystick != null)
        {
            UI_Joystick.gameObject.SetActive(true);
            UI_Joystick.anchoredPosition = eventData.pressPosition;
        }

        if(FingerTracker.Instance != null)
        {
            // lastWorldPosition is reset here and in OnBeginDrag only when a FingerTracker exists.
            var t = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, FingerTrackerZDistance));
            lastWorldPosition = t;
            FingerTracker.Instance.ShowAt(t);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;

        beginDragPosition = eventData.position;
        joystickBeginPosition = eventData.pressPosition;

        var t = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, FingerTrackerZDistance));
        
        if(FingerTracker.Instance != null)
        {
            lastWorldPosition = t;
            FingerTracker.Instance.ShowAt(t);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        var t = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 10));
        
        currentDrag = beginDragPosition - eventData.position;
        currentDrag.x = Mathf.Clamp(currentDrag.x / MaxPixelAmplitude.x, -1, 1);
        currentDrag.y = Mathf.Clamp(currentDrag.y / MaxPixelAmplitude.y, -1, 1);
        if (DEBUG_DragValue != null)
            DEBUG_DragValue.text = currentDrag.x.ToString("0.00") + " " + currentDrag.y.ToString("0.00");
        if(CoreControl.Instance != null)
        {
            // CoreControl gets this event's raw vertical pixel delta.
            CoreControl.Instance.Move(eventData.delta.y);
        }
            

        var currentEventDelta = eventData.position;

        var centerScene = beginDragPosition;

        float s = Mathf.Sin(Mathf.Deg2Rad * AngleOffset);
        float c = Mathf.Cos(Mathf.Deg2Rad * AngleOffset);

        currentEventDelta.x -= centerScene.x;
        currentEventDelta.y -= centerScene.y;

        // rotate point
        float xnew = currentEventDelta.x*c - currentEventDelta.y*s;
        float ynew = currentEventDelta.x*s + currentEventDelta.y*c;

        // translate point back:
        currentEventDelta.x = xnew + centerScene.x;
        currentEventDelta.y = ynew + centerScene.y;
        
        // The negative of the rotated offset in pixels, worked out as in the joystick example:
        // AngleOffset 0 and a drag of +30 in x give (-30,0).
        currentDrag = beginDragPosition - currentEventDelta;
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
                UI_JoystickHead.anchoredPosition = (joystickDelta.normalized * Mathf.Min(75, dragDelta.magnitude));
            }
            
        }

        //player L-R
        if (PlayerTankio.Instance != null)
        {
            // The direction is the rotated pixel vector, not normalized.
            PlayerTankio.Instance.SetDirection(currentDrag);
        }

        if (TWO_STEP_JOYSTICK && PlayerTankio.Instance != null)
        {
            // Example with TwoStepRatio 0.5: a ratio of 0.6 turns movement on, and 0.4 turns it
            // off.
            PlayerTankio.Instance.SetMovement(currentDragRatio > TwoStepRatio);
        }

        worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, FingerTrackerZDistance));
        if(FingerTracker.Instance != null)
        {
            FingerTracker.Instance.ShowAt(worldPosition);
        }
        
        if(CableCutter.Instance != null)
        {
            CableCutter.Instance.TryCutAll(worldPosition, lastWorldPosition);
        }

        var dist = Vector2.Distance(lastWorldPosition, worldPosition);
        // Vector2.Distance ignores z. Example: with the trail at (0,0) the finger at (0.3,0)
        // leaves the trail in place, so the segment grows, while at (0.6,0) the trail jumps to the
        // finger.
        if(dist > 0.5f)
        {
            lastWorldPosition = worldPosition;
        }

        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(CoreControl.Instance != null)
        {
            // Only CoreControl is told here; PlayerTankio movement stops on pointer up.
            CoreControl.Instance.EndMove();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(PlayerTankio.Instance != null)
        {
            PlayerTankio.Instance.SetMovement(false);
        }
        if (UI_Joystick != null)
        {
            UI_Joystick.gameObject.SetActive(false);
        }

        if(FingerTracker.Instance != null)
            FingerTracker.Instance.Hide();

        // worldPosition keeps its last value until the next drag.
        dragging = false;
    }
}
