/*
 * Block with health that players shoot, or push into a KillZone, for score. Init sets mass, impact
 * force, health and a grow-in scale. Hit caps damage at the remaining health and credits it when
 * GiveScoreOnHit is set, then either animates and refreshes the health text and colour or calls
 * Explode. Explode pays the last pushing pilot on a fall, or else each distinct recent hitter, or
 * scatters cash instead. It then zeroes health, plays the shrink-and-burst animation and asks
 * ObstacleManager to schedule a new obstacle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreObstacle : Hittable
{
    public List<TextMeshPro> HealthDisplayers = new List<TextMeshPro>();

    /// <summary>
    /// Model scale captured in Awake; hit pops are sized from it and tween back to it.
    /// </summary>
    private Vector3 defaultScale;

    public bool SpawnCashOnImpact;
    public int SpawnedCashOnDeath;
    public bool UpdateColorOnHit;

    public GameObject ModelGO;
    public GameObject HitmarkGO;
    public Collider ModelCollider;
    public ParticleSystem HitParticles;
    public ParticleSystem HitImpactParticles;
    public ParticleSystem ExplodeParticles;

    public bool GiveScoreOnHit;

    public int BlockLevel;
    private int CurrentHealth;

    /// <summary>
    /// LeanTween ids of the last hit pop and health-text pop, -1 until first used, kept so a new
    /// pop can cancel the running one.
    /// </summary>
    private int ltHit = -1;
    private int ltHealth = -1;
    /// <summary>
    /// Pilot of the last tank that touched this block, credited with the whole kill if the block
    /// later hits a KillZone.
    /// </summary>
    private IOPlayer pushingPlayer;

    public bool IsAlive
    {
        get
        {
            return CurrentHealth > 0;
        }
    }

    /// <summary>
    /// Added to the remaining health when paying for a kill; a block pushed off with 12 health pays
    /// 17.
    /// </summary>
    public int BonusOnKill
    {
        get
        {
            return 5;
        }
    }


    protected override void Awake()
    {
        base.Awake();
        defaultScale = ModelGO.transform.localScale;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A KillZone explodes the block as out of bounds. A tank contact only records its pilot, so a
    /// push earns score only if a fall follows.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("KillZone"))
        {
            Explode(true);
        }
        else if (collision.gameObject.CompareTag("Tank"))
        {
            Tank encounteredTank = collision.gameObject.GetComponentInParent<Tank>();
            if(encounteredTank != null)
            {
                pushingPlayer = encounteredTank.Pilot;
            }
        }
    }

    public void Init(int lvl, int startHealth, Color c, float size)
    {
        // Mass is 1 + lvl, and the force multiplier is scaled by (5 - lvl) / 4. Level 0 gives
        // ×1.25, level 1 gives ×1 and level 4 gives ×0.25, so higher levels are shoved less.
        r.mass = 1 + lvl;
        ImpactForceMultiplier *= (5f  - lvl) / (4f);
        

        BlockLevel = lvl;
        CurrentHealth = startHealth;

        // Sets the health text without a pop and derives the block colour from the starting
        // health.
        updateHealthDisplay(true);

        // Scale of object goes from 0 to 1
        transform.localScale = Vector3.zero;
        // Grows from zero to the given uniform size over 0.5 s with an overshoot.
        LeanTween.scale(gameObject, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(tc =>
        {
        });
    }


    /// <summary>
    /// Tints every child mesh and the explode particles alike, so the burst matches the block.
    /// </summary>
    private void SetBlockColor(Color c)
    {
        foreach (MeshRenderer g in GetComponentsInChildren<MeshRenderer>())
        {
            g.material.color = c;
        }

        ExplodeParticles.GetComponent<Renderer>().material.color = c;
    }

    /// <summary>
    /// Moves the impact particles to the hit point, clones a hitmark under the hitmark's parent,
    /// and cancels any tween on the model. It then pops the model to 1.1× defaultScale and back
    /// over 0.1 s, so rapid hits restart the pop instead of stacking.
    /// </summary>
    private void hitAnimation(int damage, Vector3 impactPosition)
    {
        HitImpactParticles.transform.position = impactPosition;

        // Pop size!
        LeanTween.cancel(ltHit);
        ModelGO.transform.localScale = defaultScale * 1.05f;
        ltHit = LeanTween.scale(ModelGO, defaultScale, 0.05f).id;

        // Hitmark
        Instantiate(HitmarkGO, HitmarkGO.transform.parent);

        // Pop down the size! 
        LeanTween.cancel(ModelGO);
        LeanTween.scale(ModelGO, defaultScale * 1.1f, 0.05f).setOnComplete(c =>
        {
            LeanTween.scale(ModelGO, defaultScale, 0.05f);
        });
    }

    /// <summary>
    /// Text, physics and the collider are cut at once so the dying block can't be pushed or hit
    /// again. The model then shrinks to 0.75 over 0.15 s before the burst plays and the model
    /// hides.
    /// </summary>
    private void explodeAnimation()
    {
        // Instant dispar
        foreach (TextMeshPro p in HealthDisplayers)
        {
            p.text = "";
        }
        r.isKinematic = true;
        ModelCollider.enabled = false;

        LeanTween.scale(ModelGO, Vector3.one * 0.75f, 0.15f).setEase(LeanTweenType.easeInOutSine).setOnComplete(c =>
        {
            ExplodeParticles.Play();
            ModelGO.SetActive(false);
        });
    }

    /// <summary>
    /// With instant set, the text is written directly; otherwise each displayer pops from 1.05 back
    /// to 1. Both paths end by recomputing the colour.
    /// </summary>
    private void updateHealthDisplay(bool instant = false)
    {
        if (instant)
        {
            foreach (TextMeshPro p in HealthDisplayers)
            {
                p.text = ValueConvertor.ConvertDoubleToString(CurrentHealth);
            }
        }
        else
        {
            foreach (TextMeshPro p in HealthDisplayers)
            {
                // Pop text size
                LeanTween.cancel(ltHealth);
                p.transform.localScale = Vector3.one * 1.05f;
                ltHealth = LeanTween.scale(p.gameObject, Vector3.one, 0.05f).id;
                p.text = ValueConvertor.ConvertDoubleToString(CurrentHealth);
            }
        }

        updateColorFromHealth();
    }

    /// <summary>
    /// Dead blocks ignore hits; base.Hit runs before any health change.
    /// </summary>
    public override void Hit(int damage, Vector3 bulletDirection, Vector3 impactPosition, IOPlayer player = null)
    {
        if (!IsAlive)
            return;

        base.Hit(damage, bulletDirection, impactPosition, player);

        if (SpawnCashOnImpact)
        {
            // The cash bit flies back against the bullet, turned by a random ±45° about the
            // vertical, with 25× the bullet direction's length.
            Vector3 randomAngleVector = bulletDirection * -1;
            randomAngleVector = Quaternion.AngleAxis(Random.Range(-45f, 45f), Vector3.up) * randomAngleVector;
            ObstacleManager.Instance.SpawnGoldPart(impactPosition, randomAngleVector*25);
        }

        // Caps the credit at the remaining health: 10 damage on 4 health credits 4 and leaves 0.
        int added = (CurrentHealth >= damage) ? damage : CurrentHealth;

        if(player != null)
        {            
            // Occurs only if obstacle is not a cash one : 
            if (GiveScoreOnHit)
                player.AddScore(added);
        }

        CurrentHealth -= added;

        // On DEATH : 
        if (CurrentHealth <= 0)
            Explode();
        else
        {
            hitAnimation(damage, impactPosition);
            updateHealthDisplay(true);
        }

    }

    public void Explode(bool outOfBounds = false)
    {
        // Collects each recent hitter once, so a player who hit several times is paid once.
        List<IOPlayer> killers = new List<IOPlayer>();

        // 1 - Handling if it hits the floor
        // Only the last one that touched the block killed it!
        if (outOfBounds && pushingPlayer != null)
        {
            pushingPlayer.AddScore(CurrentHealth + BonusOnKill);
            Debug.Log("Pushed by player : " + pushingPlayer.PlayerName);
        }
        else
        {
           
            // Score : Everyone among the last remembered hitters contributed to the destruction of it : all get the points. 
            if (GiveScoreOnHit)
            {
                foreach (IOPlayer p in LastHitPlayers)
                {
                    if (!killers.Contains(p))
                        killers.Add(p);
                }
            }

            // Vibrations
            bool includesHumanPlayer = false;
            // Vibrates if any recent hitter is human; a fall credited to a pushing pilot skips
            // this.
            foreach (IOPlayer p in LastHitPlayers)
                if (p.HumanPlayer)
                    includesHumanPlayer = true;

            if (includesHumanPlayer)
            {
                VibrationManager.VibrateMedium();
            }


            // Part 2 : depending on its nature, different behaviours
            string killerString = "";
            // Cash blocks drop SpawnedCashOnDeath × (1 + BlockLevel) pieces, so 3 at level 2 gives
            // 9. Each piece is placed within a unit sphere of the centre and pushed outward by 20×
            // its offset, and no score goes to killers.
            if (SpawnedCashOnDeath > 0)
            {
                for (int i = 0; i < SpawnedCashOnDeath * (1+BlockLevel); i++)
                {
                    // Create cash parts here!
                    Cash cash = Instantiate(ObstacleManager.Instance.CashPartModel, null);
                    cash.gameObject.SetActive(true);

                    // POs and forces
                    cash.transform.position = transform.position + Random.insideUnitSphere;
                    Vector3 dir = cash.transform.position - transform.position;
                    cash.r.AddForce(dir * 20, ForceMode.Impulse);
                }
            }
            else if (GiveScoreOnHit)
            {
                
                foreach (IOPlayer p in killers)
                {
                    // When reached from Hit, CurrentHealth is already 0, so each killer gets just
                    // BonusOnKill (5).
                    p.AddScore(CurrentHealth + BonusOnKill);
                    // Debug
                    killerString += " " + p.PlayerName;
                }
            }
        }

        // Makes IsAlive false so any later Hit returns at once.
        CurrentHealth = 0;
        explodeAnimation();

        ObstacleManager.Instance.ScheduleSpawnObstacle();
    }

    private void updateColorFromHealth()
    {
        // The colour is always looked up from level and health but applied only when
        // UpdateColorOnHit is set.
        Color c = ObstacleManager.Instance.GetColorForHealthLevel(BlockLevel, CurrentHealth);
        if (UpdateColorOnHit)
            SetBlockColor(c);
    }
}
