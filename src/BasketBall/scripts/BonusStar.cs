/*
 * A collectible star whose model swings back and forth on z. The first trigger from an object
 * tagged BasketBall collects it: particles, vibration, a notice to CutDunkManager, and then the
 * model shrinks away and is hidden.
 */
using UnityEngine;

public class BonusStar : MovingObject
{
    public bool Collected;
    public GameObject ModelGO;
    public ParticleSystem CollectParticles;

    // Start is called before the first frame update
    void Start()
    {
        LeanTween.rotateZ(ModelGO, 120, 2f).setLoopPingPong().setEase(LeanTweenType.easeInOutQuad);

        InitMovement();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // The collider stays active after collection, because only the model is hidden. This flag
        // stops later contacts from counting again.
        if(Collected)
            return;

        if(other.tag == "BasketBall")
        {
            Collected = true;
            CollectParticles.Play();
            VibrationManager.VibrateMedium();
            CutDunkManager.Instance.CollectedStar();

            LeanTween.scale(ModelGO, Vector3.zero, 0.25f).setEase(LeanTweenType.easeInBack).setOnComplete((object v) => {
                ModelGO.SetActive(false);
            });
        }
    }
}
