using UnityEngine;

public class BehaviourCanon_STF : MonoBehaviour
{
    public Transform targetAim;
    Vector3 posStart;
    // Start is called before the first frame update
    void Start()
    {
        // The aim point goes 100 units along the cannon's starting forward. That spot is kept as
        // the place ResetPos returns to.
        posStart = targetAim.GetComponent<Transform>().position = transform.forward * 100f;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(targetAim);
    }

    public void ResetPos()
    {
        LeanTween.move(targetAim.gameObject, posStart,0.5f);
    }
}
