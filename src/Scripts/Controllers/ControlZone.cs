/*
 * Turns pointer input on a screen zone into tank steering. A press shows an on-screen joystick and
 * a world-space finger marker, a drag builds a camera-relative direction and a 0..1 strength for
 * PlayerTankio, and release stops movement and hides both visuals. Update keeps AngleOffset at the
 * negated camera yaw so OnDrag can rotate screen input into the camera's frame. Normally movement
 * starts on press, but with TWO_STEP_JOYSTICK it runs only while the drag strength exceeds
 * TwoStepRatio. OnBeginDrag must precede OnDrag because it stores the origin that every offset is
 * measured from.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControlZone : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Text DEBUG_DragValue;
    public float AngleOffset;
    public float TwoStepRatio = .5f;
    [Header("On-screen Joystick")]
    public bool TWO_STEP_JOYSTICK;
    public RectTransform UI_Joystick, UI_JoystickHead;
    public float FingerTrackerZDistance;
    private Vector2 joystickBeginPosition;
    private Vector2 beginDragPosition;
    private Vector2 currentDrag;
    private float currentDragRatio;
    public Vector2 MaxPixelAmplitude;
    private Vector3 lastWorldPosition;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The yaw is negated so the rotation in OnDrag cancels the camera's turn; for example, a
        // camera at 90 degrees gives an offset of -90.
        AngleOffset = Camera.main.transform.eulerAngles.y * (-1);

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!TWO_STEP_JOYSTICK){
            if (PlayerTankio.Instance != null){
                PlayerTankio.Instance.SetMovement(true);
            }
        }
        if (UI_Joystick != null)
        {
            UI_Joystick.gameObject.SetActive(true);
            UI_Joystick.anchoredPosition = eventData.pressPosition;
        }

        if (FingerTracker.Instance != null)
        {
            // The z value is a distance in front of the camera, so the marker sits
            // FingerTrackerZDistance away, under the finger.
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, FingerTrackerZDistance));
            lastWorldPosition = worldPos;
            FingerTracker.Instance.ShowAt(worldPos);
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Steering is measured from where the drag was recognised, which can lie past
        // pressPosition by the drag threshold, while the joystick head is measured from the press
        // point.
        beginDragPosition = eventData.position;
        joystickBeginPosition = eventData.pressPosition;

        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, FingerTrackerZDistance));
        if (FingerTracker.Instance != null)
        {
            lastWorldPosition = worldPos;
            FingerTracker.Instance.ShowAt(worldPos);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 worldTouchPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 10f));

        // This per-axis value feeds the first debug text; currentDrag is recomputed from the
        // rotated touch below before it reaches the tank.
        currentDrag = (beginDragPosition - eventData.position);

        currentDrag.x = Mathf.Clamp(currentDrag.x / MaxPixelAmplitude.x, -1, 1);
        currentDrag.y = Mathf.Clamp(currentDrag.y / MaxPixelAmplitude.y, -1, 1);

        if (DEBUG_DragValue != null)
        {
            DEBUG_DragValue.text = currentDrag.x.ToString("0.00") + " " + currentDrag.y.ToString("0.00");

        }
        if (CoreControl.Instance != null)
        {
            // Sends only this event's vertical pointer movement in pixels, not the accumulated
            // drag.
            CoreControl.Instance.Move(eventData.delta.y);
        }
        Vector2 processedTouch = eventData.position;
        // Rotates the touch around beginDragPosition by AngleOffset degrees with the standard 2D
        // rotation, so screen up follows the camera's facing.
        float sinus = Mathf.Sin(Mathf.Deg2Rad * AngleOffset);
        float cosinus = Mathf.Cos(Mathf.Deg2Rad * AngleOffset);
        processedTouch.x -= beginDragPosition.x;
        processedTouch.y -= beginDragPosition.y;
        float newX = (processedTouch.x * cosinus) - (processedTouch.y * sinus);
        float newY = (processedTouch.x * sinus) + (processedTouch.y * cosinus);
        processedTouch.x = newX + beginDragPosition.x;
        processedTouch.y = newY + beginDragPosition.y;

        // The direction points from the rotated touch back to the origin, opposite the finger's
        // motion. Strength is its length over MaxPixelAmplitude's length: with (100, 100), whose
        // length is about 141, a 70 px drag gives about 0.5.
        currentDrag = (beginDragPosition - processedTouch);
        currentDragRatio = currentDrag.magnitude / MaxPixelAmplitude.magnitude;
        currentDragRatio = Mathf.Clamp01(currentDragRatio);

        if (DEBUG_DragValue != null)
        {
            DEBUG_DragValue.text = currentDrag.x.ToString("0.00") + " " + currentDrag.y.ToString("0.00");

        }

        if (UI_Joystick != null)
        {
            Vector2 dir = (eventData.position - joystickBeginPosition);
            // Making the joystick follow
            if (UI_JoystickHead)
            {
                Vector3 dragDelta = eventData.position - eventData.pressPosition;
                // The head keeps the drag direction, but its distance from the pad centre is
                // capped at 75 units.
                UI_JoystickHead.anchoredPosition = dir.normalized * Mathf.Min(75, dragDelta.magnitude);
            }
        }
        if (PlayerTankio.Instance != null)
        {
            PlayerTankio.Instance.SetDirection(currentDrag);
        }
        if (TWO_STEP_JOYSTICK)
        {
            // The comparison is strict, so with TwoStepRatio 0.5 a strength of exactly 0.5 still
            // stops the tank.
            PlayerTankio.Instance.SetMovement(currentDragRatio > TwoStepRatio);
        }
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, FingerTrackerZDistance));
        if (FingerTracker.Instance != null)
        {
            FingerTracker.Instance.ShowAt(worldPos);
        }
        // Vector2.Distance ignores z, and lastWorldPosition moves only after more than 0.5 units
        // of x/y travel.
        if (Vector2.Distance(lastWorldPosition, worldPos) > .5f)
        {
            lastWorldPosition = worldPos;
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (CoreControl.Instance != null)
        {
            CoreControl.Instance.EndMove();

        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (PlayerTankio.Instance != null)
        {
            PlayerTankio.Instance.SetMovement(false);
        }

        if (UI_Joystick != null)
        {
            UI_Joystick.gameObject.SetActive(false);
        }
        if (FingerTracker.Instance != null)
        {
            FingerTracker.Instance.Hide();
        }
    }
}
