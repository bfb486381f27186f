/*
 * Singleton that spawns score blocks and cash. It subscribes to game start and end in Awake and
 * unsubscribes in OnDestroy. At start it spawns SpawnedBlockOnStart blocks on random map nodes
 * and, with SpawnGoldRandomly, 20 to 39 gold batches at once followed by one batch every 0.1
 * seconds until game end. A block's level comes from elapsed session time and selects its health
 * and size ranges; size follows where the health landed in its range, and colour is a random
 * gradient sample.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public static ObstacleManager Instance;

    [Header("Public references")]
    public ScoreObstacle ModelObstacle;
    public Cash CashPartModel;

    public Gradient BlockColor;

    [Header("Game Settings")]
    public int SpawnedBlockOnStart = 10;
    public List<ObstacleSpawn> AvailableSpawns = new List<ObstacleSpawn>();

    /// <summary>
    /// One (min, max) pair per level; levels past the end use the last pair, so each list needs at
    /// least one entry.
    /// </summary>
    public List<Vector2> HealthLevels = new List<Vector2>();
    public List<Vector2> SizeLevels = new List<Vector2>();

    public bool SpawnGoldRandomly;

    private void Awake()
    {
        Instance = this;
        IOGameManager.OnGameStarted += OnGameStart;
        IOGameManager.OnGameEnded += OnGameEnd;
        // Templates are hidden; each clone is activated explicitly.
        ModelObstacle.gameObject.SetActive(false);
        CashPartModel.gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        IOGameManager.OnGameStarted -= OnGameStart;
        IOGameManager.OnGameEnded -= OnGameEnd;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnGameStart()
    {
        for (int i = 0; i < SpawnedBlockOnStart; i++)
        {
            SpawnObstacle();
        }

        if (SpawnGoldRandomly)
        {
            // The int overload excludes the max, giving 20 to 39 batches.
            int batches = Random.Range(20, 40);
            for (int i = 0; i < batches; i++)
            {
                SpawnGoldOnRandomNode();
            }
            InvokeRepeating("SpawnGoldOnRandomNode", 0.1f, 0.1f);
        }
    }

    public void OnGameEnd()
    {
        // Also drops delayed spawns queued by ScheduleSpawnObstacle.
        CancelInvoke("SpawnObstacle");
        CancelInvoke("SpawnGoldOnRandomNode");
    }

    public void ScheduleSpawnObstacle()
    {
        Invoke("SpawnObstacle", Random.Range(0.5f, 3));
    }

    public int GetBlockLevel()
    {
        // 25 seconds gives level 2, 50 gives level 4; outside a session elapsed is 0, so level 0.
        float t = IOGameManager.Instance.ElapsedSessionTime;
        if (t < 10)
            return (0);
        if (t < 20)
            return (1);
        if (t < 30)
            return (2);
        if (t < 45)
            return (3);
        return (4);
    }

    public Vector2 GetHealthAmplitude(int lvl)
    {
        return HealthLevels[Mathf.Clamp(lvl, 0, HealthLevels.Count - 1)];
    }

    public Vector2 GetSizeAmplitude(int lvl)
    {
        return SizeLevels[Mathf.Clamp(lvl, 0, SizeLevels.Count - 1)];
    }

    public void SpawnObstacle()
    {
        SpawnObstacleOnMap();
    }

    public void SpawnObstacleOnMap()
    {
        AI_MapNode node = AI_Map.CurrentMap.GetRandomNode();
        ScoreObstacle newObs = Instantiate(ModelObstacle);

        newObs.gameObject.SetActive(true);

        // Keeps the node's x and z; height comes from the template.
        Vector2 vecOnCircle = new Vector2(node.transform.position.x, node.transform.position.z);

        newObs.transform.position =
            new Vector3(vecOnCircle.x, ModelObstacle.transform.position.y, vecOnCircle.y);
        int lvl = GetBlockLevel();
        Vector2 amplitude = GetHealthAmplitude(lvl);
        // Truncated: range (10, 20) and a roll of 17.8 give 17, so healthFactor is 0.7, and size
        // range (1, 3) lerps to 2.4.
        int health = (int)Random.Range(amplitude.x, amplitude.y);

        float healthFactor = (health - amplitude.x) / (amplitude.y - amplitude.x);

        Vector2 sizeAmp = GetSizeAmplitude(lvl);

        // Spawn colour is random, not derived from health.
        newObs.Init(lvl, health, BlockColor.Evaluate(Random.Range(0f, 1f)), Mathf.Lerp(sizeAmp.x, sizeAmp.y, healthFactor));

        newObs.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360), 0);
        // A downward impulse of 50 presses the new block onto the ground.
        newObs.R.AddForce(Vector3.down * 50, ForceMode.Impulse);
    }

    public Color GetColorForHealthLevel(int lvl, int health)
    {
        Vector2 amplitude = GetHealthAmplitude(lvl);
        // Health 15 in range (10, 20) maps to gradient position 0.5.
        float factor = (health - amplitude.x) / (amplitude.y - amplitude.x);
        return BlockColor.Evaluate(factor);
    }

    void SpawnGoldOnRandomNode()
    {
        Vector3 pos = AI_Map.CurrentMap.GetRandomNode().transform.position;
        // 1 to 3 parts per batch, all from one node, 2 units above it, each with a random impulse
        // of magnitude up to 15.
        int parts = Random.Range(1, 4);
        for (int i = 0; i < parts; i++)
        {
            SpawnGoldPart(pos + Vector3.up * 2, Random.insideUnitSphere * 15);
        }
    }

    public void SpawnGoldPart(Vector3 pos, Vector3 forceOnSpawn)
    {
        Cash newCash = Instantiate<Cash>(Instance.CashPartModel);
        newCash.gameObject.SetActive(true);
        newCash.transform.position = pos;
        newCash.r.AddForce(forceOnSpawn, ForceMode.Impulse);
    }

    public void SpawnGoldStash(Vector3 pos, int count, float force = 5)
    {
        for (int i = 0; i < count; i++)
        {
            Cash newCash = Instantiate<Cash>(CashPartModel);
            newCash.gameObject.SetActive(true);
            // Parts scatter within a radius of 2, raised 1 unit, each with an impulse of magnitude
            // up to force.
            newCash.transform.position = pos + Random.insideUnitSphere * 2 + Vector3.up;
            Vector3 forceOnSpawn = Random.insideUnitSphere * force;
            newCash.r.AddForce(forceOnSpawn, ForceMode.Impulse);
        }
    }
}
