/*
 * A fire put out by water: each trigger entry from an object tagged Water adds one, and reaching
 * waterNeeded destroys the fire and lowers the manager's fire count.
 */
using UnityEngine;

public class FireBehaviour_STF : MonoBehaviour
{
    public float waterNeeded = 25;
    float currentCounterWater;
    float lastTime;
    bool isWatered;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (currentCounterWater > 0)
        {
            // Once no water has arrived for 2 seconds, StopWait clears isWatered and the counter
            // drops by one about every second.
            if (!isWatered && Time.time - lastTime > 1f) { currentCounterWater--; lastTime = Time.time; }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Water") && currentCounterWater < waterNeeded)
        {
            currentCounterWater++;
            if (currentCounterWater >= waterNeeded)
            {
                Destroy(gameObject);
                Singleton<GameManager_STF>.Instance.ManagefireCount(-1);
            }
            isWatered = true;
            CancelInvoke("StopWait");
            Invoke("StopWait", 2f);
        }
    }

    private void StopWait()
    {
        isWatered = false;
    }

}
