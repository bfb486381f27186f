/*
 * Spins the object either every frame at rotationSpeed degrees per second on each axis or, when
 * pingPong is set at Start, with a looping LeanTween toward pingPongRotation. Update skips its
 * rotation while pingPong is true.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {

    public Vector3 rotationSpeed;
    float startingRotationSpeed;
    public float maxRotationSpeed;
    public float speedVariation = 0.2f;
    public bool speedUp;
    private bool speedDown;
    public bool pingPong;
    public Vector3 pingPongRotation;
    public float pingPongTime;
    public LeanTweenType PingPongEase;
    private Transform selfTransform;

    // Use this for initialization
    void Start()
    {
        selfTransform = transform;

        if (pingPong == true)
        {
            LeanTween.rotateLocal(gameObject, pingPongRotation, pingPongTime).setLoopPingPong(0).setEase(PingPongEase);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (pingPong == false)
        {
                // Scaled by deltaTime, so the speed is per second; a y speed of 90 makes a quarter
                // turn each second.
                selfTransform.Rotate(rotationSpeed.x * Time.deltaTime, rotationSpeed.y * Time.deltaTime, rotationSpeed.z * Time.deltaTime);
        }
    }
}
