/*
 * Runs a basketball throwing game: four balls wait in a line along negative x, Shoot launches the
 * front one, and the rest slide forward over timeSpawnBall seconds before shooting is allowed
 * again. Goals reach SetScore, which builds a combo that multiplies points, and ManageTimer
 * shortens the shot timer once the score is high enough. When the shot timer runs out, CheckRest
 * waits for balls still in flight. The last one ending through EndLifeBall leads to Retry, which
 * offers one rewarded continue before GameOver, and ResetGame returns to the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager_STK : Singleton<GameManager_STK> {

    [HideInInspector]
    public bool gameOn;

    private bool alreadyPlayRewarded;

    [HideInInspector]
    public bool canThrow = true;

    public GameObject ball;
    public GameObject panier;

    private float speed = 1f;
    private float amount = 1f;

    [HideInInspector]
    public bool canSpawn;
    public float hauteurShoot = 12f, forceShootBase = 22f, forceWithRatio = 5f, directionZShoot = 5f;
    public float timeSpawnBall = 1f;

    [Header("Ball parts")]
    public float separationBall;
    private List<float> savePos = new List<float>();
    /// <summary>
    /// Index 0 is the ball shot next; Start and UpdateListBall keep the list at four entries.
    /// </summary>
    public List<GameObject> listBall;
    private Rigidbody currentBallRigd;

    [Header("Timer Variables")]
    public float BeginTimerShoot = 5f;
    public int scoreStartLooseTime = 10;
    public float amountLoose = 0.1f;
    public float minTimerShoot = 2f;
    [HideInInspector]
    public float currentTimerShoot;

    private int currentScoreToADD;

    [Header("Combo Variables")]
    public int scoreBegin = 1;
    public float timeMaxForCombo = 1.5f;
    public float multiplicatorCombo = 2f;
    /// <summary>
    /// Time of the previous goal, or -1 when no goal has been scored since start or reset, which
    /// makes SetScore skip the combo check.
    /// </summary>
    private float lastGoalTime;

    //HighScore & Score
    private int score;
    private int highScore;

    //HUD && Control managers
    private HUDManager_STK hudM;
    private ControlManager_STK_Follow controlManager;

    //CheckListForRestAndHeDrifted
    private int countBallInAir;

    private float currentTime;
    /// <summary>
    /// Set when the shot timer ends with balls still in the air, so the outcome waits until they
    /// score or leave bounds.
    /// </summary>
    private bool lastBall;
    private Vector3 direction;

    private BehaviourBall_STK currentBall;

    public int comboLevel;
    public List<string> feedbackTexts = new List<string>();

    public GameObject lastScoredBasket;

    void Start () {
        Application.targetFrameRate = 60;
        controlManager = Singleton<ControlManager_STK_Follow>.Instance;
        // Initiate List
        listBall = new List<GameObject>();
        // Spawning the 4 first balls
        for(int i=0; i<4; i++){
            // Ball i sits at x = -i*separationBall, so with separation 2 the line is at 0, -2, -4
            // and -6.
            listBall.Add(Instantiate(ball, new Vector3(i*-separationBall,0,0), Quaternion.identity));
        }
        // Initiate the context of the game
        currentBallRigd = listBall[0].GetComponent<Rigidbody>();

        hudM = (HUDManager_STK)Singleton<HUDManager>.Instance;
        hudM.DisplayElement(GameData.UI_Types.Menu, true, true);
        hudM.DisplayElement(GameData.UI_Types.Star, true, false);
        // SetHighScore only acts on a value above the stored one, so the else branch with 0 leaves
        // highScore at 0 and changes nothing.
        if(PlayerPrefs.HasKey("HighScore"))SetHighScore(PlayerPrefs.GetInt("HighScore"));
        else SetHighScore(0);
        hudM.SetScoreText(0);
        controlManager.canShoot = true;
        controlManager.shake = true;
        ShakeBall(true);
        currentTimerShoot = BeginTimerShoot;
        if (minTimerShoot < timeMaxForCombo) Debug.LogError("WARNING !! mintimerShoot is lower than timeMaxForCombo");
        currentScoreToADD = scoreBegin;
        lastGoalTime = -1;
    }

    void Update(){
        // Manager of spawn after each ball shot
        if(canSpawn){
            currentTime += Time.deltaTime;
            if (currentTime >= timeSpawnBall) {
                currentTime = 0;
                canSpawn = false;
                controlManager.canShoot = true;
            }
        }
    }

    public void StartGame() {
        gameOn = true;
        hudM.DisplayElement(GameData.UI_Types.GamePlay, true, true);
        hudM.StartTimerGamePlay(currentTimerShoot, timeMaxForCombo);
    }

    public void CheckRest() {
        controlManager.CompleteStopShoot = true;
        // With balls still flying the end is deferred: EndLifeBall calls Retry once the last one
        // is gone, and ScoreBall cancels the deferral if one of them scores.
        if (countBallInAir > 0) lastBall = true;
        else Retry();
    }

    public void Retry() {
        listBall[0].GetComponent<BehaviourBall_STK>().RestPos();
        // The rewarded continue is offered once per game; Continue sets alreadyPlayRewarded, so
        // the next failure goes straight to GameOver.
        if (!alreadyPlayRewarded && MonetizationManager.Instance.isRewardedAdAvailable) {
            hudM.StopTimerGamePlay();
            hudM.DisplayElement(GameData.UI_Types.Retry, true, true);
            hudM.StartTimerRetry(5f);
        }
        else GameOver();
    }

    public void GameOver() {
        hudM.CancelTimerRetry();
        SetHighScore(score);
        hudM.DisplayElement(GameData.UI_Types.GameOver, true, true);
        hudM.SetValueGameOver(score, highScore);
        VibrationManager.VibrateFailure();
    }

    public void ResetGame() {
        score = 0;
        hudM.SetScoreText(0);
        panier.GetComponent<BehaviourTarget_STK>().ResetPos();
        currentTimerShoot = BeginTimerShoot;
        currentScoreToADD = scoreBegin;
        lastGoalTime = -1;
        BreakCombo();
        controlManager.shake = true;
        ShakeBall(true);
        gameOn = false;
        lastBall = false;
        alreadyPlayRewarded = false;
        controlManager.CompleteStopShoot = false;
        MonetizationManager.Instance.ShowInterstitial();
        hudM.DisplayElement(GameData.UI_Types.Menu, true, true);
        hudM.DisplayTuto(true);
    }

    public void ScoreBall() {
        if(lastBall) {
            lastBall = false;
            controlManager.CompleteStopShoot = false;
            VibrationManager.VibrateHeavy();
        }
    }

    public void Continue() {
        alreadyPlayRewarded = true;
        hudM.DisplayElement(GameData.UI_Types.GamePlay, true, true);
        hudM.CancelTimerRetry();
        controlManager.CompleteStopShoot = false;
        hudM.StartTimerGamePlay(currentTimerShoot, timeMaxForCombo);
    }

    public void ManageTimer() {
        // Reduction starts once score reaches scoreStartLooseTime. The check comes before
        // subtracting, so with amountLoose 0.1 a timer at 2.05 and a minimum of 2 ends at 1.95.
        if (score >= scoreStartLooseTime && currentTimerShoot > minTimerShoot) currentTimerShoot -= amountLoose;
        hudM.StartTimerGamePlay(currentTimerShoot, timeMaxForCombo);
    }

    public Transform GetBall() {
        return listBall[0].transform;
    }

    public void ShakeBall(bool start){
        LeanTween.cancel(listBall[0]);
        if(start) LeanTween.rotateZ(listBall[0], 15f, 0.25f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
    }

    /// <summary>
    /// Turns this manager's transform, not a ball; Shoot reads that transform's up and forward axes
    /// as the aim.
    /// </summary>
    public void RotateBallAngle(float angle) {
        transform.rotation = Quaternion.Euler(0, angle, 0);
    }

    public void RotateBallForward(Vector3 _forward) {
        transform.forward = _forward;
    }

    public void Shoot(float ratioDrag) {
        // With hauteurShoot 12 and directionZShoot 5 the vector is 12 up and 5 forward, length 13,
        // so after normalizing the launch rises about 67 degrees above the forward axis.
        direction = new Vector3(0, hauteurShoot, directionZShoot);
        direction = transform.up * direction.y + transform.forward * direction.z;
        direction.Normalize();
        currentBallRigd.isKinematic = false;
        // Impulse grows linearly with the drag ratio: with base 22 and forceWithRatio 5, a ratio
        // of 0.5 gives 24.5.
        currentBallRigd.AddForce(direction*(forceShootBase + forceWithRatio*ratioDrag), ForceMode.Impulse);
        currentBallRigd.AddTorque(Vector3.forward, ForceMode.Impulse);
        // The launched ball leaves the list here but stays in the scene until EndLifeBall destroys
        // it.
        UpdateListBall();
        canSpawn = true;
        countBallInAir ++;
    }

    private void UpdateListBall(){
        for(int i = 0; i<3; i++){
            listBall[i] = listBall[i+1];
        }
        listBall[3] = Instantiate(ball, new Vector3(4*-separationBall,0,0), Quaternion.identity);
        currentBallRigd = listBall[0].GetComponent<Rigidbody>();
        UpdateBallsCombo();
        for(int i=0; i<4; i++){
            savePos.Add(listBall[i].transform.position.x);
        }
        // Passes a value tweened from 0 to separationBall to UpdatePosBall each frame, sliding the
        // line toward x = 0.
        LeanTween.value(gameObject, UpdatePosBall, 0, separationBall, timeSpawnBall);
        LeanTween.value(gameObject, UpdateRotBall, 0, 90, timeSpawnBall);
    }

    public void UpdateBallsCombo() {
        for(int i = 0; i < listBall.Count; i++) {
            currentBall = listBall[i].GetComponent<BehaviourBall_STK>();
            if(currentBall != null) {
                currentBall.SetComboBall(comboLevel);
            }
        }
    }

    private void UpdatePosBall(float t){
        for(int i=0; i<4;i++){
            listBall[i].transform.position = new Vector3(savePos[i] + t, 0, 0);
        }
    }

    private void UpdateRotBall(float t){
        for(int i=0; i<4;i++){
            // Transform.Rotate is relative, so each tween callback adds t degrees on top of the
            // turns already applied.
            listBall[i].transform.Rotate(new Vector3(t, 0, 0));
        }
    }

    public void EndLifeBall(GameObject obj){
        countBallInAir --;
        // Retry runs only for an end deferred by CheckRest, and only when this was the last ball
        // in flight.
        if(lastBall && countBallInAir == 0){
            Retry();
        }
        Destroy(obj);
    }

    public void SetHighScore(int _newHS) {
        if (_newHS > highScore) {
            highScore = _newHS;
            PlayerPrefs.SetInt("HighScore", highScore);
            hudM.SetHighScore(highScore);
        }
    }

    public void SetScore() {
        if(lastGoalTime != -1) {
            if(Time.time - lastGoalTime <= timeMaxForCombo) {
                comboLevel ++;
                // Points grow with the previous value and the combo level, truncated and capped at
                // 8. With scoreBegin 1 and multiplicator 2, successive combo goals give 1*2*1 = 2,
                // then 2*2*2 = 8, then 48, which is capped to 8.
                currentScoreToADD = (int)Mathf.Clamp((currentScoreToADD*multiplicatorCombo*comboLevel), 1, 8);
                // Needs lastScoredBasket assigned and at least one entry in feedbackTexts, from
                // which one line is picked at random.
                FeedbackManager.Instance.ShowDunk3DTMPFeedback(feedbackTexts[UnityEngine.Random.Range(0, feedbackTexts.Count)] + "\n+" + currentScoreToADD.ToString(), lastScoredBasket.transform.position, 1f, Color.white, 0.2f, lastScoredBasket.transform);
                FeedbackManager.Instance.Flash();
                UpdateBallsCombo();
            }
            else {
                FeedbackManager.Instance.ShowDunk3DTMPFeedback("+" + scoreBegin.ToString(), lastScoredBasket.transform.position, 1f, Color.white, 0.3f, lastScoredBasket.transform);
                currentScoreToADD = scoreBegin;
                BreakCombo();
            }
        }
        score += currentScoreToADD;
        // The second argument tells the HUD whether the new score beats the stored high score.
        hudM.SetScoreText(score, score > highScore);
        lastGoalTime = Time.time;
    }

    public void BreakCombo() {
        comboLevel = 0;
        UpdateBallsCombo();
    }

    public int GetScore() {
        return score;
    }

} // class GameManager
