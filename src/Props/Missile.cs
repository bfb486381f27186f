/*
 * Drives a fired missile and resolves what it strikes. Fire ignores the owner's colliders,
 * stretches the missile along Z and schedules Disappear after 5 seconds; FixedUpdate then holds a
 * constant velocity. On impact, a tank other than the owner dies if the owner CanKill it,
 * otherwise gets a dud impact; a Block's ScoreObstacle explodes; another missile self-destructs; a
 * Prop takes a heavy hit and drops a gold stash. Disappear deactivates rather than destroys.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    Rigidbody r;
    Tank MissileOwner;

    public ParticleSystem ExplodeParticles;
    public Collider MissileCollider;
    public float MissileSpeed;
    bool fired;
    Vector3 fireDirection;

    /// <summary>
    /// Shared by all missiles; set to the shooter's pilot when a missile kills the human's tank.
    /// </summary>
    public static IOPlayer HumanKiller;

    private void Awake()
    {
        r = GetComponent<Rigidbody>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        if(fired)
        {
            // Overwritten every physics step, so gravity or collision knocks don't bend the path.
            r.velocity = fireDirection * MissileSpeed;
        }
    }

    public void Fire(Tank owner, Vector3 direction)
    {
        // A second Fire while in flight is ignored; Disappear clears fired so the missile can be
        // fired again.
        if (fired) return;
        foreach (Collider c in owner.TankColliders)
            Physics.IgnoreCollision(MissileCollider, c);
        MissileOwner = owner;
        fired = true;
        fireDirection = direction.normalized;

        // Grows along Z to 1 over one second with an overshoot.
        LeanTween.scaleZ(gameObject, 1, 1).setEase(LeanTweenType.easeOutBack);
        Invoke("Disappear", 5);
    }

    public void Disappear()
    {
        fired = false;
        gameObject.SetActive(false);
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.CompareTag("Tank"))
        {
            Tank tank = c.gameObject.GetComponent<Tank>();
            if (tank == null)
                tank = c.gameObject.GetComponentInParent<Tank>();
            if (tank != null && tank != MissileOwner)
            {
                // A failed CanKill leaves the tank alive: the missile vanishes and the tank plays
                // its dud impact.
                if (MissileOwner.CanKill(tank))
                {
                    // A human victim gets a failure vibration and its killer recorded; a human
                    // shooter gets an announcement and success vibration; AI against AI gets
                    // neither.
                    if(tank.Pilot.HumanPlayer)
                    {
                        VibrationManager.VibrateFailure();
                        HumanKiller = MissileOwner.Pilot;
                    }
                    else if (MissileOwner.Pilot.HumanPlayer)
                    {
                        AnnouncementManager.Instance.DisplayAnnouncement("YOU Killed " + tank.Pilot.PlayerName, AnnouncementIconName.KILLED_SOMEONE, 2);
                        VibrationManager.VibrateSuccess();
                    }

                    // The bonus is granted before the victim's Die runs.
                    MissileOwner.AddKillScoreBonus();
                    tank.Die();
                    Disappear();
                }
                else
                {
                    Disappear();
                    tank.MissileDudImpact();
                }
            }
        }
        else if (c.gameObject.CompareTag("Block"))
        {
            ScoreObstacle scoreObstacle = c.gameObject.GetComponent<ScoreObstacle>();
            if (scoreObstacle == null)
                scoreObstacle = c.gameObject.GetComponentInParent<ScoreObstacle>();
            // Without a ScoreObstacle the missile keeps flying.
            if (scoreObstacle != null)
            {
                if (MissileOwner.Pilot.HumanPlayer)
                {
                    VibrationManager.VibrateSuccess();
                }
                scoreObstacle.Explode(false);
                Disappear();
            }
        }
        else if (c.gameObject.CompareTag("Missile"))
        {
            Missile missile = c.gameObject.GetComponent<Missile>();
            if (missile == null)
                missile = c.gameObject.GetComponentInParent<Missile>();
            if (missile != null)
            {
                // This only destroys the other missile; that missile's own handler does the same
                // to this one.
                missile.SelfDestruct();
            }
        }

        if (c.gameObject.CompareTag("Prop"))
        {
            Prop p = c.gameObject.GetComponent<Prop>();
            if(p!=null)
            {
                // Damage 10000, direction from the current velocity, impact at the missile's
                // position; then 10 cash parts burst out with force up to 100.
                p.Hit(10000, r.velocity.normalized , transform.position,MissileOwner.Pilot);
                SelfDestruct();
                ObstacleManager.Instance.SpawnGoldStash(p.transform.position, 10,100);
            }
        }
    }

    void SelfDestruct()
    {
        ExplodeParticles.Play();

        // Particles play, the missile shrinks to zero over 0.25 seconds, then Disappear
        // deactivates it.
        LeanTween.scale(gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutBack).setOnComplete(Disappear);
    }
}
