/*
 * Flies a craft forward at a constant speed while the game is running. Each frame it also shifts
 * the cockpit child from DashControlZone's joystick: the direction of CurrentDrag times
 * MovementAmplitude times CurrentDragRatio. Entering any trigger adds a point and vibrates.
 */
using UnityEngine;

public class FlyPlayer : MonoBehaviour
{
    Rigidbody r;

    public GameObject CockpitGO;

    public float MovingSpeed = 100f;
    public float MovementAmplitude = 5f;

    bool CanMove;

    void Awake()
    {
        r = GetComponent<Rigidbody>();
    }
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        GameManager.OnGameStarted += StartRunning;
        GameManager.OnGameEnded += StopRunning;
    }

    void OnDestroy ()
    {
        GameManager.OnGameStarted -= StartRunning;
        GameManager.OnGameEnded -= StopRunning;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs whether or not CanMove is set, and needs DashControlZone.Instance to exist.
        // Example: CurrentDrag (-30,0), ratio 0.21 and amplitude 5 give a local position of
        // (-1.05,0,0).
        CockpitGO.transform.localPosition = (DashControlZone.Instance.CurrentDrag.normalized * MovementAmplitude * DashControlZone.Instance.CurrentDragRatio);
    }

    private void FixedUpdate()
    {
        // Velocity is set in the physics step, and only after OnGameStarted.
        if(CanMove)
            r.velocity = Vector3.forward * MovingSpeed;
    }

    public void StartRunning ()
    {
        CanMove = true;
    }

    public void StopRunning()
    {
        CanMove = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("woosh");
        GameManager.Instance.AddScore(1);

        VibrationManager.VibrateMedium();
    }
}
