/*
 * Singleton that connects input to the local player's tank. Awake caps the frame rate at 60 and
 * publishes Instance, and Start gives the tank its pilot. Input then reaches the tank through the
 * Move flag and TargetPosition, which Tank.Update reads every frame.
 */
using UnityEngine;

public class PlayerTankio : MonoBehaviour
{
    public static PlayerTankio Instance;

    [Header("Public References")]
    public IOPlayer SelfIOPlayer;
    public Tank PlayerTank;

    void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        PlayerTank.SetPilot(SelfIOPlayer);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Allow the local player 
    /// </summary>
    public void SetMovement(bool state)
    {
        if (PlayerTank == null)
        {
            Debug.LogError("No tank to control");
            return;
        }

        PlayerTank.Move = state;
    }

    /// <summary>
    /// The drag is negated on both axes and mapped x to x and y to z. For example, drag (2, 3) on a
    /// tank at the origin sets the target to (-2, 0, -3).
    /// </summary>
    public void SetDirection(Vector2 drag)
    {
        if (PlayerTank == null)
        {
            Debug.LogError("No tank to control");
            return;
        }

        // Compute target pos
        PlayerTank.TargetPosition = PlayerTank.transform.position + new Vector3(-drag.x, 0, -drag.y);
    }
}
