/*
 * Runs the fire-fighting scene. When SpawnRandomFire is set, fires are scattered over the front
 * face of the building at start and topped up over time up to maxFire, and each fire reports its
 * removal through ManagefireCount. Drags from ControlManager_STF set the cannon aim by moving the
 * aim target. FireWater launches water projectiles along the cannon's forward axis at a capped
 * rate.
 */
using UnityEngine;

public class GameManager_STF : Singleton<GameManager_STF>
{
    public float puissanceShoot = 1000;
    public GameObject canon;
    public GameObject water;
    public Transform immeubleTransform;
    [Header("SpawnFireRandom")]
    public GameObject fireObj;
    public bool SpawnRandomFire;
    public float timerBetweenSpawn = 2;
    public int maxFire = 10;

    float lastSpawnTime;

    float posZFire;
    Vector2 randomPosXFire;
    Vector2 randomPosYFire;
    int currentFireCount;
    Vector3 newForward;
    float timeShoot = .02f;
    float previousShootTime;
    // Start is called before the first frame update
    void Start()
    {
        lastSpawnTime = Time.time;
        if (SpawnRandomFire)
        {
            Vector3 sizeIm = immeubleTransform.GetComponent<MeshFilter>().mesh.bounds.size;
            sizeIm = new Vector3(sizeIm.x * immeubleTransform.localScale.x, sizeIm.y * immeubleTransform.localScale.y, sizeIm.z * immeubleTransform.localScale.z);
            Debug.LogError(sizeIm);
            posZFire = sizeIm.z / 2f;
            randomPosXFire = new Vector2(-sizeIm.x / 2, sizeIm.x / 2);
            randomPosYFire = new Vector2(-sizeIm.y / 2, sizeIm.y / 2);

            // Start places maxFire - 2 fires, so with maxFire 10 eight appear at once and Update
            // adds the last two, one per timerBetweenSpawn.
            for (int i = 0; i < maxFire-2; i++)
            {
                // Each fire gets a random x and y within half the building's scaled width and
                // height around its position, set back by half its depth toward negative z.
                Instantiate(fireObj, immeubleTransform.position + new Vector3(Random.Range(randomPosXFire.x,randomPosXFire.y), Random.Range(randomPosYFire.x, randomPosYFire.y), -posZFire), Quaternion.identity);
                ManagefireCount(1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SpawnRandomFire && currentFireCount < maxFire && Time.time - lastSpawnTime > timerBetweenSpawn)
        {
            lastSpawnTime = Time.time;
            ManagefireCount(1);
            Instantiate(fireObj, immeubleTransform.position + new Vector3(Random.Range(randomPosXFire.x, randomPosXFire.y), Random.Range(randomPosYFire.x, randomPosYFire.y), -posZFire), Quaternion.identity);
        }
    }

    public void RotationCanonForward(Vector3 _forward, float _y)
    {
        // The aim point is 1000 units along the drag direction plus three times the lift upward,
        // set as a world position.
        newForward = _forward.normalized * 1000f + new Vector3(0, _y*3, 0);
        canon.GetComponent<BehaviourCanon_STF>().targetAim.position = newForward;
    }

    public void FireWater()
    {
        // At most one projectile per 0.02 seconds, so up to about 50 per second while the pointer
        // is held.
        if (Time.time - previousShootTime> timeShoot) {            
            GameObject newWater = Instantiate(water, canon.transform.position, Quaternion.identity);
            newWater.GetComponent<Rigidbody>().AddForce(canon.transform.forward * puissanceShoot);
            previousShootTime = Time.time;
        }
    }

    public void EndFire()
    {
        
        canon.GetComponent<BehaviourCanon_STF>().ResetPos();
    }

    public void ManagefireCount(int value){
        currentFireCount += value;
    }
    
}
