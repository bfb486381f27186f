/*
 * Drives a slingshot jump from a drag. Starting the drag prepares the jump, each drag update sends
 * SlingshotPlayer2D a per-axis pull clamped to [-1, 1], and ending the drag jumps with the last
 * pull.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControlZone2D : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Text DEBUG_DragValue;
    private Vector2 beginDragPosition;
    private Vector2 currentDrag;
    public Vector2 MaxPixelAmplitude;
    // Start is called before the first frame update
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
    
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        SlingshotPlayer2D.Instance.PrepareJump();
        beginDragPosition = eventData.position;
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        
        // The pull points away from the finger's motion, and each axis is scaled on its own. With
        // MaxPixelAmplitude (200, 200), moving 100 px left and 300 px down gives (0.5, 1), where y
        // is clamped from 1.5.
        currentDrag = (beginDragPosition - eventData.position );
        
        currentDrag.x = Mathf.Clamp(currentDrag.x/MaxPixelAmplitude.x,-1,1);
        currentDrag.y = Mathf.Clamp(currentDrag.y/MaxPixelAmplitude.y,-1,1);
        
        if (DEBUG_DragValue != null)
        {
            DEBUG_DragValue.text = currentDrag.x.ToString("0.00") + " " + currentDrag.y.ToString("0.00");

        }
        SlingshotPlayer2D.Instance.CurrentDrag = currentDrag;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        SlingshotPlayer2D.Instance.Jump(currentDrag.x,currentDrag.y);
    }
}
