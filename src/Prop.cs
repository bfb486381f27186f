/*
 * Destructible scenery. Each hit subtracts damage from HealthPoints, and at zero or below the prop
 * plays an explosion and deactivates. Otherwise it plays a short shrink-and-back pulse, and hits
 * after destruction are ignored.
 */
using UnityEngine;

public class Prop : Hittable
{
    public int HealthPoints = 10;
    public bool Destroyed;

    public override void Hit(int damage, Vector3 bulletDirection, Vector3 impactPosition, IOPlayer player = null)
    {
        if (Destroyed)
            return;

        // Update health
        HealthPoints -= damage;

        // If prop is destroyed
        if (HealthPoints <= 0)
        {
            Destroyed = true;

            FeedbackManager.Instance.PlayExplosion(transform.position);
            gameObject.SetActive(false);
        }
        else
        {
            // The isTweening check keeps pulses from stacking when hits come quickly.
            if(!LeanTween.isTweening(gameObject))
                LeanTween.scale(gameObject, Vector3.one * 0.95f, 0.05f).setLoopPingPong(1);
        }
    }
}
