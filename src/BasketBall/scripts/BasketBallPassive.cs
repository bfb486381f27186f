/*
 * The ball that cables hang from. It registers itself as the static Instance and keeps a list of
 * the cables attached to it. It is kept awake so the joints keep acting on it. When the last cable
 * disconnects, it gets a spin based on its horizontal speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasketBallPassive : MonoBehaviour
{
    public static BasketBallPassive Instance;
    [HideInInspector]
    public List<CableJoint> ConnectedCables = new List<CableJoint>();
    Rigidbody r;
    public Rigidbody R
    {
        get { return r; }
    }

    void Awake()
    {
        r = GetComponent<Rigidbody>();
        Instance = this;
        // A sleep threshold of 0, together with the wake-up in Update, stops the body from ever
        // resting.
        r.sleepVelocity = 0f;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(r.IsSleeping())
            r.WakeUp();
    }

    public void Connect(CableJoint c)
    {
        // The check keeps a cable from being listed twice.
        if(!ConnectedCables.Contains(c))
            ConnectedCables.Add(c);
    }

    public void Disconnect(CableJoint c)
    {
        if (ConnectedCables.Contains(c))
            ConnectedCables.Remove(c);

        if(ConnectedCables.Count == 0)
        {
            // Only when no cables are left. Example: an x velocity of 2 gives a torque of
            // (0,0,1000) about the z axis.
            R.AddTorque(R.velocity.x * Vector3.forward * 500);
        }
    }
}
