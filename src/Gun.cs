/*
 * Sends each bullet particle collision on to whatever was hit. For every collision event against a
 * GameObject, the tag picks a handler: Block goes to a ScoreObstacle on it or a parent, Tank to a
 * Tank in its parents, Prop to a Prop on the object itself, and anything else to a Hittable in its
 * parents. Each hit passes GunPower, the event's normalized velocity as direction, the
 * intersection point and GunOwner.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public int GunPower = 1;
    public IOPlayer GunOwner;
    public ParticleSystem BulletParticleSystem;
    /// <summary>
    /// Buffer reused across collisions: 8 slots from Start, replaced by a larger one when the safe
    /// size grows, never shrunk.
    /// </summary>
    ParticleCollisionEvent[] CollisionEvents;

    void Awake()
    {
        // Stopped at wake, so nothing is emitted until Play is called on the system.
        BulletParticleSystem.Stop();
    }

    // Start is called before the first frame update
    void Start()
    {
        CollisionEvents = new ParticleCollisionEvent[8];
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnParticleCollision(GameObject other)
    {
        int safeLength = BulletParticleSystem.GetSafeCollisionEventSize();
        if (CollisionEvents.Length < safeLength)
            CollisionEvents = new ParticleCollisionEvent[safeLength];
        // Returns how many events were written, which bounds the loop below.
        int numCollisionEvents = BulletParticleSystem.GetCollisionEvents(other, CollisionEvents);
        for (int i = 0; i < numCollisionEvents; i++)
        {
            // The tag is tested per event, so three particles striking the same tank in one call
            // hit it three times.
            if (other.CompareTag("Block"))
            {
                ScoreObstacle so = other.GetComponentInParent<ScoreObstacle>();
                if (so  != null)
                    so.Hit(GunPower, CollisionEvents[i].velocity.normalized, CollisionEvents[i].intersection, GunOwner);
            }
            else if (other.CompareTag("Tank"))
            {
                Tank t = other.GetComponentInParent<Tank>();
                // Skips the owner's own tank, so a gun never damages its pilot.
                if (t != null && t.Pilot != GunOwner)
                    t.Hit(GunPower, CollisionEvents[i].velocity.normalized, CollisionEvents[i].intersection, GunOwner);
            }
            else if(other.CompareTag("Prop"))
            {
                // Unlike the other branches, the Prop is looked up on the struck object only, not
                // its parents.
                Prop t = other.GetComponent<Prop>();
                if (t != null)
                    t.Hit(GunPower, CollisionEvents[i].velocity.normalized, CollisionEvents[i].intersection, GunOwner);
            }
            else
            {
                Hittable t = other.GetComponentInParent<Hittable>();
                if (t != null)
                    t.Hit(GunPower, CollisionEvents[i].velocity.normalized, CollisionEvents[i].intersection, GunOwner);
            }
        }
    }
}
