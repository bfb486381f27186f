/*
 * Turns touch input into aiming and firing for the water cannon. A press is raycast from the main
 * camera, and only a hit on an object carrying BehaviourCanon_STF arms dragging and firing. While
 * armed, Update asks GameManager_STF to fire every frame, and that method limits the rate itself.
 * Drags move the aim target through RotationCanonForward, and releasing the pointer stops firing
 * and lets the aim tween back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlManager_STF : Singleton<ControlManager_STF>, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler,IPointerUpHandler
{
    public float AngleOffset;
    private GameManager_STF gm;
    bool isShooting;
    Vector2 beginDragPosition;
    Vector2 currentDrag;
    float currentDragRatio;
    public Vector2 MaxPixelAmplitude,limitXpos;
    bool canDrag;
    RaycastHit hit;

    // Start is called before the first frame update
    void Start()
    {
        gm = Singleton<GameManager_STF>.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        AngleOffset = Camera.main.transform.eulerAngles.y *-1;

        if (isShooting)
        {
            Singleton<GameManager_STF>.Instance.FireWater();
        }
    }

    public Vector2 currentDragP
    {
        get { return currentDrag; }
    }

    public float currentDragRatioP
    {
        get { return currentDragRatio; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(eventData.position), out hit))
        {
            Debug.LogError(hit.transform.name);
            if (hit.transform.GetComponent<BehaviourCanon_STF>())
            {
                canDrag = true;
                isShooting = true;
                // Stops an aim reset tween still running from an earlier release, so it does not
                // pull the target back during the new drag.
                LeanTween.cancel(gm.canon.GetComponent<BehaviourCanon_STF>().targetAim.gameObject);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canDrag)
            beginDragPosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canDrag)
        {
            //différenciation d'une drag bas ou haut
            if (beginDragPosition.y > eventData.position.y)
            {//down
                // Dragging below the start point lifts the aim by the drag length. From (500, 800)
                // to (400, 600) the offset is (100, 200), giving forward (100, 0, 200) and a lift
                // of about 223.6.
                currentDrag = beginDragPosition - eventData.position;
                gm.RotationCanonForward(new Vector3(currentDrag.x, 0, currentDrag.y), currentDrag.magnitude);
            }
            else
            {//up                
                // An upward drag flips the x component and passes 0 as lift, so the aim stays
                // level.
                currentDrag = eventData.position - beginDragPosition;
                gm.RotationCanonForward(new Vector3(-currentDrag.x, 0, currentDrag.y), 0);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (canDrag) canDrag = false;
        isShooting = false;
        gm.EndFire();
    }
}
