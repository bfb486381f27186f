/*
 * Launches a 3D rigid-body ball across the XZ plane. PrepareJump arms the ball only when it is
 * nearly still, and Update then shows the aim arrow every frame. Jump(x, z) fires only when armed:
 * it hides the arrow, clears motion and applies a clamped force with ForceModeUsed.
 * CurrentJumpForce and its ratio come from CurrentDrag and feed the aim visuals. Leaving the
 * PlayZone trigger kills the ball and reports game over once.
 */
using UnityEngine;

public class SlingshotPlayer : MonoBehaviour
{
    public bool IsAlive = true;
    public static SlingshotPlayer Instance;

    private Rigidbody r;

    /// <summary>
    /// Used only by Jump(x, z); Jump() uses the default force mode.
    /// </summary>
    public ForceMode ForceModeUsed;

    public Vector3 JumpForce;
    public ScalableTrajectory Trajectory;
    public Vector3 MaxJumpForce;
    public Vector2 CurrentDrag;
    public TrailRenderer Trail;
    public bool grounded;
    private Vector3 defaultPosition;
    public float ArrowSpeed;
    private bool goLeft;
    public Vector2 FixedJumpForce;
    /// <summary>
    /// Starts at -1, so the first JumpLR goes left and the signs then alternate.
    /// </summary>
    float lr = -1;
    private bool preparingJump;
    private Vector3 velo;
    private Vector3 angvelo;

    #region PlayZone
    public bool Moving
    {
        get
        {
            // Speeds of 0.25 or less count as still, which lets PrepareJump arm the ball.
            return r.velocity.magnitude > 0.25f;
        }
    }

    public Vector3 CurrentJumpForce
    {
        get
        {
            // Drag x maps to world x and drag y to world z; y is always 0. Example: drag (0.5,-1),
            // JumpForce (10,0,10), Max (8,0,6) gives (5,0,-6).
            return new Vector3(Mathf.Clamp(CurrentDrag.x * JumpForce.x, -MaxJumpForce.x, MaxJumpForce.x),
                0,
                Mathf.Clamp(CurrentDrag.y * JumpForce.z, -MaxJumpForce.z, MaxJumpForce.z)
                );
        }
    }

    public float CurrentJumpForceRatio
    {
        get
        {
            // Not clamped: this is the larger absolute drag component, so drag (0.3,-0.8) gives
            // 0.8. It drives the arrow size and the green-to-red path color.
            return Mathf.Max(Mathf.Abs(CurrentDrag.x), Mathf.Abs(CurrentDrag.y));
        }
    }
    #endregion

    /// <summary> Explode ref </summary>
    public GameObject Sphere;

    public ParticleSystem SphereFragments;

    public GameObject GameOverGO;

    void Awake()
    {
        r = GetComponent<Rigidbody>();
        Instance = this;
        defaultPosition = transform.position;
    }

    // Use this for initialization
    void Start()
    {
        goLeft = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsAlive) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Reloads the current scene.
            Application.LoadLevel(Application.loadedLevel);
        }

        if (preparingJump)
        {
            // Runs every frame while the ball is armed, keeping the arrow in line with the
            // changing drag.
            Trajectory.ShowTrajectory();
        }
    }

    public void Reset()
    {
        SetPosition(defaultPosition);
    }

    public void SetPosition(Vector3 p)
    {
        //					----									Pause trail clear, simulate no trail
        Trail.enabled = false;
        Trail.Clear();

        r.velocity = Vector2.zero;
        transform.rotation = Quaternion.identity;

        //					------									Set pos
        transform.position = p;

        Trail.enabled = true;
        //					---------								Restart trail, pos is set so it's on the ball.
        Trail.Clear();
    }


    public void JumpLeft()
    {
        r.isKinematic = false;
        Jump(-FixedJumpForce.x, FixedJumpForce.y);
    }

    public void JumpRight()
    {
        r.isKinematic = false;
        Jump(FixedJumpForce.x, FixedJumpForce.y);
    }

    public void JumpLR()
    {
        Jump(lr * FixedJumpForce.x, FixedJumpForce.y);
        // The sign flips even when Jump returned early.
        lr *= -1;
    }

    public void Jump()
    {
        r.isKinematic = false;
        // Bypasses the preparingJump and IsAlive checks.
        r.AddForce(CurrentJumpForce);
    }

    public void Jump(float x, float z)
    {
        if (!IsAlive) return;
        // Needs an earlier PrepareJump; clearing the flag below allows one launch per prepare.
        if (!preparingJump) return;
        Trajectory.HideTrajectory();

        preparingJump = false;
        grounded = false;
        ReleeaseJump();
        Debug.Log("Jump : " + x + " " + z); 

        // Example: x = 2, JumpForce.x 10, Max.x 8 gives vx = 8.
        float vx = Mathf.Clamp(x * JumpForce.x, -MaxJumpForce.x, MaxJumpForce.x);
        float vz = Mathf.Clamp(z * JumpForce.z, -MaxJumpForce.z, MaxJumpForce.z);

        // Screenshake happens only if a CameraFeedback exists.
        if (CameraFeedback.Instance != null)
        {
            CameraFeedback.Instance.ScreenshakeSoft();
        }
        // Motion and spin are cleared so every launch starts from rest.
        r.velocity = Vector3.zero;
        r.angularVelocity = Vector3.zero;

        //Hit the ball onto the path	
        Vector3 t = new Vector3(vx, 0, vz);
        r.isKinematic = false;
        r.AddForce(t, ForceModeUsed);

    }

    public void PrepareJump()
    {
        if (Moving) return;
        preparingJump = true;
    }

    public void ReleeaseJump()
    {
    }

    /// <summary> Entry : Segment's entry exit, pos : position of the ball </summary>
    public void Teleport(Vector3 entry, Vector3 pos, bool keepVelocity)
    {
        // Velocity and spin are saved and the body is made kinematic while the 0.7 s tween chain
        // moves it. keepVelocity decides whether the saved velocity is restored.
        velo = r.velocity;
        angvelo = r.angularVelocity;
        r.isKinematic = true;


        LeanTween.cancel(gameObject);
        //Godown
        LeanTween.move(gameObject, entry, 0.1f);
        LeanTween.scale(gameObject, Vector3.zero, 0.1f).setOnComplete(war =>
        {
            //Godepth
            LeanTween.move(gameObject, pos, 0.5f).setOnComplete(w1 =>
            {
                LeanTween.scale(gameObject, Vector3.one, 0.1f).setOnComplete(w2 =>
                {
                    r.isKinematic = false;
                    r.angularVelocity = angvelo;
                    r.velocity = keepVelocity ? velo : Vector3.zero;
                });
            });
        });
    }

    public void Explode()
    {
        LeanTween.scale(Sphere, Vector3.zero, 0.1f).setEase(LeanTweenType.easeInBack).setOnComplete(w =>
        {
            SphereFragments.Play();
        });
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("PlayZone"))
        {
            // The IsAlive check makes GameOver run only once, even if the ball leaves the PlayZone
            // again.
            if (!IsAlive)
                return;
            else
            {
                IsAlive = false;
                GameManager.Instance.GameOver();
            }
        }
    }
}
