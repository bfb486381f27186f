/*
 * Turns one drag into a shot. The first drag starts the game if needed and stops any ball shake.
 * Each move aims the ball and sets the power from the drag length, and release shoots once if
 * canShoot allows it. canShoot is cleared on each shot, so something else must set it again before
 * the next one, and CompleteStopShoot blocks new drags and shots.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlManager_STK_Follow : Singleton<ControlManager_STK_Follow>, IBeginDragHandler, IDragHandler, IEndDragHandler {

    [HideInInspector]
    public bool canShoot;
    [HideInInspector]
    public bool shake;
    [HideInInspector]
    public bool CompleteStopShoot;

    // Drag length (pixels) giving the full shot ratio, and the sideways aim at a full sideways drag
    public float MaxPixelAmplitude = 500f;
    public float AimAmplitude = 0.5f;

    private GameManager_STK gm;
    private Vector2 beginDragPosition;
    private float currentDragRatio;
    private bool aiming;

    void Start() {
        gm = Singleton<GameManager_STK>.Instance;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        if (CompleteStopShoot) return;
        aiming = true;
        beginDragPosition = eventData.position;
        currentDragRatio = 0;
        if (!gm.gameOn) gm.StartGame();
        if (shake) {
            shake = false;
            gm.ShakeBall(false);
        }
    }

    public void OnDrag(PointerEventData eventData) {
        if (!aiming) return;
        Vector2 drag = eventData.position - beginDragPosition;
        // Example: a 250-pixel drag with an amplitude of 500 gives a ratio of 0.5; a 600-pixel
        // drag clamps to 1.
        currentDragRatio = Mathf.Clamp01(drag.magnitude / MaxPixelAmplitude);
        // The aim follows the finger sideways
        gm.RotateBallForward(new Vector3(Mathf.Clamp(drag.x / MaxPixelAmplitude, -1, 1) * AimAmplitude, 0, 1));
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (!aiming) return;
        aiming = false;
        if (canShoot && !CompleteStopShoot) {
            canShoot = false;
            gm.Shoot(currentDragRatio);
        }
    }
}
