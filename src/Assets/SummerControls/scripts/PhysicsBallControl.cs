/*
 * Steers a Rigidbody sideways from joystick drags. Between BeginJoystick and ReleaseJoystick, each
 * drag sets the x velocity to deltaX times Sensitivity, and release sets it to zero; y and z are
 * left to physics.
 */
using UnityEngine;

public class PhysicsBallControl : MonoBehaviour
{
    public static PhysicsBallControl Instance;

    // Sideways speed per pixel of drag
    public float Sensitivity = 0.1f;

    Rigidbody r;
    bool held;

    void Awake()
    {
        Instance = this;
        r = GetComponent<Rigidbody>();
    }

    public void BeginJoystick()
    {
        held = true;
    }

    public void JoystickControls(float deltaX)
    {
        if (!held)
            return;
        Vector3 v = r.velocity;
        // Example: a 50-pixel drag at 0.1 sets x to 5.
        v.x = deltaX * Sensitivity;
        r.velocity = v;
    }

    public void ReleaseJoystick()
    {
        held = false;
        Vector3 v = r.velocity;
        v.x = 0;
        r.velocity = v;
    }
}
