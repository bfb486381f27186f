/*
 * Base for physics objects that bullets can hit. Hit records the hitting player in a FIFO of at
 * most RememberHits entries, then pushes the rigidbody along the bullet direction, scaled by
 * ImpactForceMultiplier with the chosen ForceMode. Awake and Hit are virtual for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hittable : MonoBehaviour
{
    protected Rigidbody r;
    public Rigidbody R
    {
        get
        {
            return r;
        }
    }

    [Header("Hittable Settings")]
    public int RememberHits = 3;
    public float ImpactForceMultiplier;
    public ForceMode ImpactForceMode;
    protected Queue<IOPlayer> LastHitPlayers;


    protected virtual void Awake()
    {
        r = GetComponent<Rigidbody>();
        // The argument is only an initial capacity; Hit trims the queue.
        LastHitPlayers = new Queue<IOPlayer>(RememberHits);
    }

    public virtual void Hit(int damage, Vector3 bulletDirection, Vector3 impactPosition, IOPlayer player = null)
    {
        if (player != null)
        {
            LastHitPlayers.Enqueue(player);
            // With RememberHits 3, hits by A, B, C, D leave B, C, D. Hits with no player are not
            // recorded but still push.
            if (LastHitPlayers.Count > RememberHits)
                LastHitPlayers.Dequeue();
        }

        impactPosition.y = transform.position.y;
        var impactDirection = (transform.position - impactPosition).normalized;

        // The push ignores damage; only direction and multiplier matter.
        r.AddForce(bulletDirection * ImpactForceMultiplier, ImpactForceMode);
    }
}
