using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Forwards drag begin, each event's horizontal pixel delta, and drag end to
/// PhysicsBallControl.Instance, which must exist while dragging.
/// </summary>
public class DriftControlZone : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        PhysicsBallControl.Instance.BeginJoystick();
    }

    public void OnDrag(PointerEventData eventData)
    {
        PhysicsBallControl.Instance.JoystickControls(eventData.delta.x);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        PhysicsBallControl.Instance.ReleaseJoystick();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
