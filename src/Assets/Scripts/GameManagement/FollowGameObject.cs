/*
 * Each LateUpdate moves this object after Target, keeping the offset captured in StartFollow, and
 * can also copy Target's rotation. Follow_Local decides whether this happens in local or world
 * space. Per-axis flags decide which axes follow, and one-way flags let an axis only increase.
 * LimitX scales the x target, and SmoothMove caps the speed. Awake captures the offset when Follow
 * starts true, so Target must be set by then.
 */
using UnityEngine;

/// <summary>
/// Permet à un gameobject de suivre n'importe quel référentiel
/// </summary>
public class FollowGameObject : MonoBehaviour {

    //---------------MEMBERS---------------
    private Vector3 offset;
    public bool Follow = true;
    public bool Follow_Local;
    public Transform Target;
    public float SmoothFollowMaxSpeed = 10f;
    public bool X;
    public bool Y;
    public bool Z;
    public bool OneWay_X;
    public bool OneWay_Y;
    public bool OneWay_Z;
    public bool FollowRotation;
    public bool SmoothMove;

    private Vector3 camTarget;

    public bool LimitX;
    public float LimitXFactor = 0.6f;


    //---------------FUNCTIONS---------------

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        if (Follow)
        {
            StartFollow();
        }
    }


    // Use this for initialization
    void Start () {
    }
	
	
	// Update is called once per frame
	void LateUpdate () {
		if (!Follow){
			return;
		}


		if (Follow_Local)
		{
			if (FollowRotation) {
				transform.localRotation = Target.transform.localRotation;
			}
			// Subtracting the stored offset keeps the starting distance; with LimitX, a target x
			// of 10 becomes 6 at factor 0.6.
			Vector3 targetPos = Target.transform.localPosition - offset;
            if (LimitX)
            {
                targetPos.x *= LimitXFactor;
            }

            // && binds tighter than ||, so the axis holds still if it is off, or if it is one-way
            // and the target is behind.
            if (X == false || OneWay_X == true && targetPos.x < transform.localPosition.x) {
				targetPos.x = transform.localPosition.x ;
			}


			if (Y == false || OneWay_Y == true && targetPos.y < transform.localPosition.y) {
				targetPos.y = transform.localPosition.y;
			}

			if (Z == false || OneWay_Z == true && targetPos.z < transform.localPosition.z) {
				targetPos.z = transform.localPosition.z;
			}


			if (SmoothMove)
			{
				camTarget = targetPos;
				// Moves at most SmoothFollowMaxSpeed units per second; 10 at 60 fps is about 0.17
				// per frame.
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, camTarget , SmoothFollowMaxSpeed * Time.deltaTime);
			}
			else
			{
				transform.localPosition = targetPos;
			}

			return;
		}

		if (FollowRotation) {
			transform.rotation = Target.transform.rotation;
		}
        
        Vector3 targetPosG = Target.transform.position - offset;
        if (LimitX)
        {
            targetPosG.x *= LimitXFactor;
        }

        if (X == false || OneWay_X == true && targetPosG.x < transform.position.x) {
			targetPosG.x = transform.position.x;
		}


		if (Y == false || OneWay_Y == true && targetPosG.y < transform.position.y) {
			targetPosG.y = transform.position.y;
		}

		if (Z == false || OneWay_Z == true && targetPosG.z < transform.position.z) {
			targetPosG.z = transform.position.z;
		}


		if (SmoothMove)
		{
			camTarget = targetPosG;
			transform.position = Vector3.MoveTowards(transform.position, camTarget, SmoothFollowMaxSpeed * Time.deltaTime);
		}
		else
		{
			transform.position = targetPosG;
		}


	}

    public void StartFollow()
    {
        // The offset is taken in the space Follow_Local selects at this moment, so call this again
        // after switching it.
        offset = Follow_Local ? Target.transform.localPosition - transform.localPosition : Target.transform.position - transform.position;
        Follow = true;
        enabled = true;
    }

    public void StopFollow()
    {
        // The component stays enabled; LateUpdate just returns until StartFollow recaptures the
        // offset.
        Follow = false;
    }
}
