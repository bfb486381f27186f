/*
 * Tank body steered by its pilot. Each frame, unless it is stopped, dead or mid-missile, Update
 * turns the turret toward TargetPosition. When Move is set, it also turns the body and drives
 * forward once body and turret face within about 18°. Game start and end events, subscribed in
 * Awake and removed in OnDestroy, start and stop the particle gun and a 0.1 s gold vacuum that
 * fills the cash balloon. Die hides the model, drops gold and may schedule Respawn, and
 * FireMissile enforces a cooldown and freezes movement until two build durations pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Tank : Hittable
{
    [Header("DEBUG")]
    public bool Control_Debug;
    public Transform DEBUG_AimTarget;


    [Header("Public References")]
    public IOInfoDisplayer3D InfoDisplayer3D;
    public GameObject TankModelGO;
    public GameObject GunTurretGO;
    public ParticleSystem GunProjectileSystem;
    public SphereCollider EnemyDetectionZone;
    public SphereCollider ScoreDetectionZone;
    public SphereCollider GoldVacuumZone;
    public CashReserve CashBalloon;
    public LineRenderer LaserSight;
    public GameObject Tomb;

    public List<Gun> GunsOnTank = new List<Gun>();
    public List<Collider> TankColliders = new List<Collider>();


    [Header("Tank Settings")]
    public bool StopFireOnMovement;

    public float MovementSpeed;
    public float GunRotationSpeed;
    public float BodyRotationSpeed;
    public float MissileFrequency;
    /// <summary>
    /// Time.time of the last missile; OnGameStart also stamps it, so the first missile waits a full
    /// MissileFrequency.
    /// </summary>
    private float lastMissileShotTime;

    public int CurrentHealth = 10;
    /// <summary>
    /// Inspector health captured in Awake and restored by Respawn.
    /// </summary>
    private int startHealth;

    private Color TankColor;
    protected IOPlayer m_Pilot;
    public Vector3 TargetPosition;

    public bool Move;
    /// <summary>
    /// Die clears it, while Respawn and the end of the LevelUp tween set it again; Update does
    /// nothing while it is false.
    /// </summary>
    public bool CanMove = true;

    private int m_currentLevel = 1;

    [Header("Level Up Settings")]
    public ParticleSystem LevelUp_BuildUpParticles;
    public ParticleSystem LevelUp_DoneParticles;
    public bool LevelUpScale;
    public bool LevelUpFireRate = true;
    public bool LevelUpMovingSpeed = true;

    [Header("Death Animation")]
    public ParticleSystem DeathParticles;
    public float RespawnDelay;

    // Feedback on scoop
    private List<Cash> GoldInSight = new List<Cash>();
    /// <summary>
    /// Score added since the last popup; ShowScoreFeedback grows it and showScoreFeedbackNow shows
    /// and resets it.
    /// </summary>
    private int scoreToFeedback = 0;
    private float ScoreBufferDuration = 0.05f;

    public ParticleSystem Missile_BuildParticles;
    public ParticleSystem Missile_FireParticles;
    public float Missile_BuildDuration = 0.25f;
    public float Missile_GunKickbackDuration = 0.2f;
    /// <summary>
    /// True from FireMissile until endMissileFiring and cleared by Die; Update skips all aiming and
    /// moving while it is set.
    /// </summary>
    private bool FiringMissile;

    #region PROPERTIES
    public IOPlayer Pilot
    {
        get
        {
            return m_Pilot;
        }
    }

    public bool MissileAvailable
    {
        get
        {
            // Strictly after the cooldown: with a frequency of 5 and a shot at 10, it becomes true
            // once Time.time passes 15.
            return lastMissileShotTime + MissileFrequency < Time.time;
        }
    }

    public float MissileCooldown
    {
        get
        {
            // Seconds left, clamped at 0: with the same numbers, at time 12 it gives 3.
            float result = MissileFrequency - (Time.time - lastMissileShotTime);
            return Mathf.Max(0, result);
        }
    }

    public bool IsAlive
    {
        get
        {
            return CurrentHealth > 0;
        }
    }

    public bool CanKill(Tank t)
    {
        return t.IsAlive;
    }


    public bool Aligned
    {
        get
        {
            // Compares the body's facing with the turret's, not with the target; a dot above 0.95
            // means within about 18.2°.
            if(Vector3.Dot(transform.forward, GunTurretGO.transform.forward) > 0.95f)
            {
                return true;
            }
            else
                return false;
        }
    }
    #endregion

    protected override void Awake()
    {
        // The static events keep referencing this tank until OnDestroy removes the handlers.
        base.Awake();
        startHealth = CurrentHealth;

        // Subscribe to when game starts so we can start firing our guns
        IOGameManager.OnGameStarted += OnGameStart;
        IOGameManager.OnGameEnded += OnGameEnd;
    }

    private void OnDestroy()
    {
        IOGameManager.OnGameStarted -= OnGameStart;
        IOGameManager.OnGameEnded -= OnGameEnd;
    }

    // THE PLAYER'S TANK IS THE ONE CONTROLLING :
    void Start()
    {
    }

    void Update()
    {
        // Debug mode aims at DEBUG_AimTarget, and holding Space also turns and drives toward it,
        // bypassing the alive, CanMove and missile checks.
        if (Control_Debug)
        {
            // 1 AIM GUN
            if (DEBUG_AimTarget != null)
            {
                AimGun(DEBUG_AimTarget.position);

                if (Input.GetKey(KeyCode.Space))
                {
                    AimBody(DEBUG_AimTarget.position);
                    if (Aligned)
                    {
                        MoveForward();
                    }
                }
            }

        }
        else
        {
            if (!CanMove)
                return;

            if (!IsAlive)
                return;

            if (FiringMissile)
                return;

            AimGun(TargetPosition);

            if (Move)
            {
                // With StopFireOnMovement, the gun pauses while driving and resumes when standing
                // still.
                if (StopFireOnMovement)
                    StopShooting();

                AimBody(TargetPosition);
                if (Aligned)
                    MoveForward();
            }
            else
            {
                if (StopFireOnMovement)
                    StartShooting();
            }
        }
    }

    /// <summary>
    /// Guns get the pilot as owner so their hits credit it, and the tank takes the pilot's colour.
    /// The pilot must not be null, since PlayerColor is read at the end.
    /// </summary>
    public void SetPilot(IOPlayer pilot)
    {
        // Add the player to the gun (for score gathering)
        m_Pilot = pilot;

        // All the guns are now owned by the player
        foreach (Gun g in GunsOnTank)
        {
            g.GunOwner = m_Pilot;
        }

        if (InfoDisplayer3D != null)
            InfoDisplayer3D.Init(pilot);

        SetTankColor(pilot.PlayerColor);
    }


    

    public void OnGameStart()
    {
        // *** Start Shooting at the right rate :  
        CancelInvoke("VacuumGold");
        // CancelInvoke first so repeated game starts never run two vacuum loops.
        InvokeRepeating("VacuumGold", 0, 0.1f);

        // Start shooting
        StartShooting();

        lastMissileShotTime = Time.time;
    }

    public void OnGameEnd()
    {
        CancelInvoke("VacuumGold");
        StopShooting();
    }


    // States functions : to call when firing, stopping, etc (set state)
    #region TANK_STATE MANAGEMENT
    /// <summary>
    /// Start individual guns on tank
    /// </summary>
    public void StartShooting()
    {
        // Play and Pause are skipped when already in that state. Pause freezes the whole particle
        // system, including projectiles already emitted.
        if (GunProjectileSystem.isPlaying)
            return;

        GunProjectileSystem.Play();
    }

    /// <summary>
    /// Stop individual guns on tank
    /// </summary>
    public void StopShooting()
    {
        if (!GunProjectileSystem.isPlaying)
            return;

        GunProjectileSystem.Pause();
    }
    #endregion
    
    public void SetTankColor(Color c)
    {
        TankColor = c;

        foreach (MeshRenderer m in GetComponentsInChildren<MeshRenderer>())
        {
            m.material.color = c;
        }

        // Projectiles and the laser use 1.25× the colour; the laser fades from half alpha at its
        // start to fully transparent at its end.
        GunProjectileSystem.startColor = c * 1.25f;
        CashBalloon.SetBalloonColor(c);

        if(LaserSight != null)
        {
            Color twoToneColor = c * 1.25f;
            twoToneColor.a = 0.5f;
            Color endColor = c;
            endColor.a = 0;
            LaserSight.startColor = twoToneColor;
            LaserSight.endColor = endColor;
        }
    }

    // MOVEMENTS :
    #region TANK MOVEMENTS
    public void AimGun(Vector3 position)
    {
        // The turret turns only in the horizontal plane, at most GunRotationSpeed degrees per
        // second. A target at the turret's own position leaves the rotation unchanged.
        position.y = GunTurretGO.transform.position.y;

        Quaternion startRotation = GunTurretGO.transform.rotation;
        Vector3 direction = position - GunTurretGO.transform.position;
        if (direction != Vector3.zero)
        {
            Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
            GunTurretGO.transform.rotation = Quaternion.RotateTowards(startRotation, lookRotation, GunRotationSpeed * Time.deltaTime);
        }
    }

    public void AimBody(Vector3 position)
    {
        // Flattened to the tank's height so the body only yaws, at most BodyRotationSpeed degrees
        // per second.
        position.y = transform.position.y;

        Quaternion currentRot = transform.rotation;
        Quaternion lookRotation = Quaternion.LookRotation(position - transform.position, Vector3.up);

        transform.rotation = Quaternion.RotateTowards(currentRot, lookRotation, BodyRotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Drives along the body's current facing, not toward the target; Update calls it only once
    /// Aligned holds.
    /// </summary>
    public void MoveForward()
    {
        // Move can be done only actually once angle is respected
        transform.position += transform.forward * MovementSpeed * Time.deltaTime;
    }
    #endregion

    // COLLISION EVENTS :
    #region ALL COLLISION/KILL EVENTS
    public void OnCollisionEnter(Collision collision)
    {
        // KillZone contact by collision or trigger both kill; Die ignores repeats.
        if(collision.gameObject.CompareTag("KillZone"))
        {
            // Death : 
            Die();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("KillZone"))
        {
            // Death : 
            Die();
        }
    }

    public int CurrentLevel
    {
        get
        {
            return m_currentLevel;
        }
    }

    /// <summary>
    /// The level, +2 movement speed and the scale tween start at once. The scale goes to 1 + level
    /// × 0.33, so level 2 reaches 1.66, and stays 1 when LevelUpScale is off. After 1 s, projectile
    /// speed rises by 2, the fire rate rises by 1.5 if enabled, and CanMove is set.
    /// </summary>
    public void LevelUp()
    {
        // Human display of the level
        if(Pilot.HumanPlayer)
            AnnouncementManager.Instance.DisplayAnnouncement("LEVEL UP!", AnnouncementIconName.LEVEL_UP, 2);

        m_currentLevel++;

        // BuildUp
        if (LevelUp_BuildUpParticles != null)
            LevelUp_BuildUpParticles.Play();

        // Cash balloon reset : 
        CashBalloon.ResetReserveSize();

        // Level up 
        if (LevelUpMovingSpeed)
            MovementSpeed += 2;

        // Scale to be defined here : 
        float targetScale = 1f;
        if (LevelUpScale)
            targetScale = 1f + m_currentLevel * 0.33f;

        LeanTween.scale(gameObject, Vector3.one * targetScale, 1f).setEase(LeanTweenType.easeOutBack).setOnComplete(tx =>
        {
            if (LevelUp_BuildUpParticles != null)
                LevelUp_BuildUpParticles.Stop();

            if (LevelUp_DoneParticles != null)
                LevelUp_DoneParticles.Play();

            // Increase fire rate
            ParticleSystem.EmissionModule em = GunProjectileSystem.emission;
            ParticleSystem.MainModule mm = GunProjectileSystem.main;
            // Replaces the start speed with a constant: its value at 1 plus 2.
            mm.startSpeed = new ParticleSystem.MinMaxCurve(mm.startSpeed.Evaluate(1) + 2);

            if (LevelUpFireRate)
               em.rateOverTimeMultiplier += 1.5f;

            CanMove = true;
        });
    }

    /// <summary>
    /// Only the first lethal event runs, because health is zeroed below. It notifies the pilot,
    /// stops the vacuum and any pending launch, freezes physics, swaps the model for a growing tomb
    /// and drops a gold stash where the tank stood.
    /// </summary>
    public void Die()
    {
        if (!IsAlive)
            return;

        VibrationManager.VibrateFailure();

        Pilot.Die();

        // Info displayer 3d tart animation
        LeanTween.scale(InfoDisplayer3D.gameObject, Vector3.zero, 0.25f);

        CancelInvoke("VacuumGold");
        CancelInvoke("launchMissile");
        FiringMissile = false;
        CurrentHealth = 0;
        r.isKinematic = true;
        CanMove = false;

        // Tank death animation : 
        DeathParticles.Play();
        TankModelGO.SetActive(false);
        Tomb.SetActive(true);
        Tomb.transform.localScale = Vector3.zero;
        LeanTween.scale(Tomb, Vector3.one, 1f).setEase(LeanTweenType.easeInOutBounce);
        ObstacleManager.Instance.SpawnGoldStash(transform.position, 30, 5);

        // Delay respawn of our tank
        if (IOGameManager.Instance.RespawnOnDeath)
        {
            // Cancels first so at most one respawn is pending.
            CancelInvoke("Respawn");
            Invoke("Respawn", RespawnDelay);
        }  
    }

    /// <summary>
    /// Reappears at Vector3.up with start health and the model shown, and restarts the vacuum that
    /// Die cancelled.
    /// </summary>
    public void Respawn()
    {
        r.isKinematic = false;
        transform.position = Vector3.up;
        CanMove = true;
        TankModelGO.SetActive(true);
        CurrentHealth = startHealth;
        Pilot.IsAlive = true;
        Tomb.SetActive(false);
        LeanTween.scale(InfoDisplayer3D.gameObject, Vector3.one, 0.25f);
        InvokeRepeating("VacuumGold", 0, 0.1f);
    }

    /// <summary>
    /// Health is not changed here. Each call adds at most one attacker and removes at most one,
    /// which keeps LastHitPlayers at RememberHits or fewer, oldest dropped first.
    /// </summary>
    public override void Hit(int damage, Vector3 bulletDirection, Vector3 impactPosition, IOPlayer player = null)
    {
        // V2 :
        if (player != null)
            LastHitPlayers.Enqueue(player);
        if (LastHitPlayers.Count > RememberHits)
            LastHitPlayers.Dequeue();

        // Physical impact on the tank (yo-yo effect)
        impactPosition.y = transform.position.y;
        Vector3 impactDirection = (transform.position - impactPosition).normalized;

        // The tank gets pushed only when the attacker's tank has a higher level
        if (player != null && player.ControlledTank.m_currentLevel > m_currentLevel)
        {
            r.AddForce(impactDirection * ImpactForceMultiplier, ImpactForceMode);
        }
    }


    /// <summary>
    /// When missiles attacks players, tanks first take the initial blast force and then missile explodes around. 
    /// </summary>
    public void MissileDudImpact()
    {

    }
    #endregion

    /// <summary>
    /// Runs every 0.1 s while in play. It gathers Gold-layer colliders in the vacuum zone and skips
    /// immune cash only when this tank dropped it. It collects each piece and adds the summed
    /// CashValue to the balloon in one call.
    /// </summary>
    public void VacuumGold()
    {
        Collider[] goldInVacuumZone = Physics.OverlapSphere(GoldVacuumZone.transform.position, GoldVacuumZone.radius, LayerMask.GetMask("Gold"));
        GoldInSight.Clear();

        // Filter the results to make sure we have the right gold cash : 
        foreach (Collider c in goldInVacuumZone)
        {
            Cash cash = c.GetComponentInParent<Cash>();
            if (cash != null)
            {
                if (cash.Immune)
                {
                    // Don't collect stuff just dropped by our tank please! 
                    if(cash.CollectImmunity != this)
                        GoldInSight.Add(cash);
                }
                else
                    GoldInSight.Add(cash);
            }
        }

        // Now scoop up all the gold recored in the sight
        int totalGold = 0;
        foreach (Cash c in GoldInSight)
        {
            c.Collect(this);
            totalGold += c.CashValue;
        }

        // Update the ballon size now to match the amount of gold collected
        if (totalGold > 0)
            CashBalloon.AddCashToReserve(totalGold);

        // Release cash instances
        GoldInSight.Clear();
    }

    /// <summary>
    /// Debounced: each call restarts a 0.05 s timer, so a burst shows as one popup. Three calls of
    /// 2 show "+6" at size 0.9 + 0.6 = 1.5.
    /// </summary>
    public void ShowScoreFeedback(int value)
    {
        // Append the score and don't through feedbacks in console
        if (FeedbackManager.Instance == null)
            return;

        scoreToFeedback += value;

        CancelInvoke("showScoreFeedbackNow");
        Invoke("showScoreFeedbackNow", ScoreBufferDuration); // Buffer duration
    }

    private void showScoreFeedbackNow()
    {
        Vector3 randomPosition = new Vector3(Random.Range(-5f, 5f), Random.Range(0f, 5f), Random.Range(-5f, 5f));
        FeedbackManager.Instance.Show3DTMPFeedback("+" + scoreToFeedback.ToString(), transform.position + randomPosition, 0.25f,
            Color.yellow, 
            0.9f + scoreToFeedback*0.1f,
            null);

        scoreToFeedback = 0;
    }

    /// <summary>
    /// A flat 50 points, with a larger popup that follows the tank.
    /// </summary>
    public void AddKillScoreBonus()
    {
        Pilot.AddScore(50);

        // Feedbacks!
        Vector3 randomPosition = new Vector3(Random.Range(-5f, 5f), Random.Range(0f, 5f), Random.Range(-5f, 5f));
        FeedbackManager.Instance.Show3DTMPFeedback("+50", transform.position + randomPosition, 1f,
            Color.yellow,
            2f,
            transform);
    }

    /// <summary>
    /// Logs and returns while on cooldown. Otherwise it stamps the time, freezes Update through
    /// FiringMissile and launches after Missile_BuildDuration.
    /// </summary>
    public void FireMissile()
    {
        if(!MissileAvailable)
        {
            Debug.LogError("Missile is unavailable");
            return;
        }

        lastMissileShotTime = Time.time;

        FiringMissile = true;
        if (Missile_BuildParticles != null)
            Missile_BuildParticles.Play();

        this.Invoke("launchMissile", Missile_BuildDuration);
    }

    private void launchMissile()
    {
        // Generate a missile
        Missile newMissile = Instantiate(TankManager.Instance.MissileModel);
        newMissile.gameObject.SetActive(true);
        newMissile.transform.rotation = GunTurretGO.transform.rotation;
        // Placed 4 units ahead of the turret along its facing, starting with zero depth scale.
        newMissile.transform.position = GunTurretGO.transform.position + newMissile.transform.forward * 4f;
        newMissile.transform.localScale = new Vector3(1, 1, 0); // Missile grows and grows when fired! 
        newMissile.Fire(this, newMissile.transform.forward);


        if (Missile_FireParticles != null)
            Missile_FireParticles.Play();

        // Turret moves to local z -1 and back once as recoil.
        LeanTween.moveLocalZ(GunTurretGO, -1f, Missile_GunKickbackDuration).setLoopPingPong(1).setEase(LeanTweenType.easeOutCubic);

        // Movement resumes one more build duration after launch.
        this.Invoke("endMissileFiring", Missile_BuildDuration);
    }

    private void endMissileFiring()
    {
        FiringMissile = false;
    }

}
