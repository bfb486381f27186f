/*
 * Moves a runner between three lanes while the game is running, with start and stop coming from
 * GameManager's events. Each frame it reads touches on the left or right half of the screen and
 * the arrow keys. It picks a target x of -MaxAmplitude, 0 or +MaxAmplitude, tweens the local x
 * there only when the target changes, and pushes the body forward at a fixed speed. Hitting an
 * Enemy-tagged collider ends the game, and entering any trigger adds a point.
 */
using UnityEngine;

public class DashPlayer : MonoBehaviour
{
    Rigidbody r;

    public float MovingSpeed = 100f;
    public float MaxAmplitude = 4f;
    public float MovementDuration = 0.1f;
    float TargetX;
    float lastTargetX;
    bool left;
    bool right;

    public GameObject GameOverGO;

    /// <summary>
    /// Stays false until OnGameStarted fires, so the player stands still before the game starts.
    /// </summary>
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
        // Unsubscribing from the static events stops GameManager from calling this object after it
        // is destroyed.
        GameManager.OnGameStarted -= StartRunning;
        GameManager.OnGameEnded -= StopRunning;
    }

    // Update is called once per frame
    void Update()
    {
        if(CanMove)
        {
            left = false;
            right = false;

            foreach (var touch in Input.touches)
            {
                if (touch.position.x < Screen.width * 0.5f)
                    left = true;
                if (touch.position.x > Screen.width * 0.5f)
                    right = true;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
                left = true;
            if (Input.GetKey(KeyCode.RightArrow))
                right = true;

            // Holding both sides cancels out. With MaxAmplitude 4: right alone gives 4, left alone
            // gives -4, and both or neither give 0, the centre lane.
            TargetX = 0;
            if (right)
                TargetX += MaxAmplitude;
            if (left)
                TargetX -= MaxAmplitude;

            // The tween is restarted only when the target changes. Cancelling first stops any
            // half-finished lateral move so two tweens never fight over x.
            if (lastTargetX != TargetX)
            {
                lastTargetX = TargetX;

                LeanTween.cancel(gameObject);
                LeanTween.moveLocalX(gameObject, TargetX, MovementDuration);
            }

            // Forward velocity is set every frame, while the x position comes only from the tween.
            r.velocity = Vector3.forward * MovingSpeed;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            GameManager.Instance.GameOver();
        } 
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("woosh");
        // Every trigger scores, since no tag is checked.
        GameManager.Instance.AddScore(1);

        VibrationManager.VibrateMedium();
    }

    public void StartRunning ()
    {
        CanMove = true;
    }

    public void StopRunning()
    {
        CanMove = false;
    }
}
