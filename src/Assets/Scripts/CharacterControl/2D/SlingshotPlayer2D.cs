/*
 * Launches a 2D rigid-body ball by setting or adding forces that are scaled by JumpForce and
 * clamped to MaxJumpForce, and exposes the force and ratio that come from the current drag. The
 * static Instance lets other objects reach the ball. SetPosition and Reset snap the ball back with
 * a fresh trail. Teleport hides the ball while it tweens through an entry point with physics
 * suspended. Explode shrinks the sphere and then bursts it into fragments.
 */
using UnityEngine;

public class SlingshotPlayer2D : MonoBehaviour
{
    public bool IsAlive = true;
    public static SlingshotPlayer2D Instance;

    private Rigidbody2D r;

    public Vector2 JumpForce;
    public float NormalDrag;
    public float WallHangDrag;
    public bool WallHanging
    {
        get
        {
            // Exact float comparison, so this is true only while drag is exactly WallHangDrag;
            // Jump and OnCollisionExit2D put drag back to NormalDrag, which makes it false.
            return r.drag == WallHangDrag;
        }
    }
    public Vector2 MaxJumpForce;
    public Vector2 CurrentDrag;
    public TrailRenderer Trail;
    public bool grounded;
    private Vector3 defaultPosition;
    public float ArrowSpeed;
    private bool goLeft;
    public Vector2 FixedJumpForce;
    /// <summary>
    /// Starts at -1, so the first JumpLR goes left and the next goes right, alternating from then
    /// on.
    /// </summary>
    float lr = -1;

    #region PlayZone
    private Vector2 velo;
    private float angvelo;

    public float CurrentJumpForceRatio
    {
        get
        {
            // The y component is clamped from 0, so downward drag adds no lift. Example: JumpForce
            // (10,10), MaxJumpForce (6,8), CurrentDrag (0.3,0.5) gives (3,5), and 34/100 = 0.34.
            // Squared magnitudes are compared, so half the maximum force reads as 0.25.
            Vector3 f = new Vector3(Mathf.Clamp(CurrentDrag.x * JumpForce.x, -MaxJumpForce.x, MaxJumpForce.x),
                Mathf.Clamp(CurrentDrag.y * JumpForce.y, 0, MaxJumpForce.y)
                );

            return f.sqrMagnitude / MaxJumpForce.sqrMagnitude;
        }
    }
    #endregion

    /// <summary> Explode ref </summary>
    public GameObject Sphere;
    public ParticleSystem SphereFragments;

    public Vector3 CurrentJumpForce
    {
        get
        {
            // Same clamped vector the ratio uses, returned with z = 0.
            return new Vector3(Mathf.Clamp(CurrentDrag.x * JumpForce.x, -MaxJumpForce.x, MaxJumpForce.x),
                Mathf.Clamp(CurrentDrag.y * JumpForce.y, 0, MaxJumpForce.y)
                );
        }
    }

    void Awake()
    {
        r = GetComponent<Rigidbody2D>();
        // Each instance that wakes overwrites Instance, so the last one to wake is the one other
        // objects reach.
        Instance = this;
        IsAlive = true;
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
            Application.LoadLevel(0);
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
        // The trail is disabled and cleared before the move so no streak is drawn from the old
        // spot to the new one.
        Trail.Clear();

        // Motion and rotation are zeroed so the ball rests at the new point instead of carrying
        // its old momentum.
        r.velocity = Vector2.zero;
        r.angularVelocity = 0;
        transform.rotation = Quaternion.identity;

        //					------									Set pos
        transform.position = p;

        // Cleared again after the position is set, so the new trail starts on the ball.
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
        // The sign flips even when Jump returned early because the ball is dead.
        lr *= -1;
    }

    public void Jump()
    {
        r.isKinematic = false;
        // Adds CurrentJumpForce with the default force mode and has no IsAlive check.
        r.AddForce(CurrentJumpForce);
    }

    public void Jump(float x, float y)
    {
        if (!IsAlive) return;
        grounded = false;
        ReleeaseJump();
        Debug.Log("Jump : "+x+" "+y);

        // Unlike CurrentJumpForce, vy may be negative, down to -MaxJumpForce.y. Example:
        // FixedJumpForce (1,1), JumpForce (10,10), Max (6,8) gives (6,8).
        float vx = Mathf.Clamp(x * JumpForce.x, -MaxJumpForce.x, MaxJumpForce.x);
        float vy = Mathf.Clamp(y * JumpForce.y, -MaxJumpForce.y, MaxJumpForce.y);
        // Velocity is cleared so the launch does not add to the previous motion.
        r.velocity = Vector3.zero;

        r.drag = NormalDrag;
        
        Vector2 t = new Vector3(vx, vy);

        r.simulated = true;
        r.AddForce(t);
    }

    void OnCollisionEnter2D(Collision2D c)
    {
    }

    void OnCollisionExit2D(Collision2D c)
    {
        r.drag = NormalDrag;
    }

    public void PrepareJump()
    {

    }

    public void ReleeaseJump()
    {
    }

    /// <summary> Entry : Segment's entry exit, pos : position of the ball </summary>
    public void Teleport(Vector3 entry, Vector3 pos, bool keepVelocity)
    {
        // Velocity and spin are saved and the body is made kinematic so the tweens alone move it.
        // The chain takes 0.7 s: 0.1 s to entry while shrinking, 0.5 s to pos, then 0.1 s regrowth
        // before physics resumes.
        velo = r.velocity;
        //Godown
        angvelo = r.angularVelocity;
        r.isKinematic = true;

        // Cancels earlier tweens so two chains cannot fight over position and scale.
        LeanTween.cancel(gameObject);

        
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
                    r.velocity = keepVelocity ? velo : Vector2.zero;
                });

            });
        });
    }

    public void Explode()
    {
        // The sphere shrinks with easeInBack over 0.1 s, and the fragments play only after that
        // finishes.
        LeanTween.scale(Sphere, Vector3.zero, 0.1f).setEase(LeanTweenType.easeInBack).setOnComplete(w =>
        {
            SphereFragments.Play();
        });
    }
}
