/*
 * Scene singleton holding tank and missile templates. Awake hides the missile template so launches
 * clone and activate it, and SpawnTankForPlayer clones the tank under the template's parent.
 */
using UnityEngine;

public class TankManager : MonoBehaviour
{
    public static TankManager Instance;

    [Header("Public References")]
    public Tank TankModel;
    public Missile MissileModel;

    void Awake()
    {
        Instance = this;
        MissileModel.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnTankForPlayer(IOPlayer p)
    {
        Instantiate(TankModel, TankModel.transform.parent);
    }
}
