/*
 * Drives one AI tank as a per-frame state machine. Update calls ApplyMindState, which reads
 * CurrentMindState and either steers the tank toward CurrentTarget, stops it to fire, or runs a
 * decision step. While exploring, scans for gold, blocks and enemies fill the sight lists and
 * switch the state. The FOUND states then pick a random entry and start a repeating health check;
 * when the target dies, that check sends the tank to its last position. Game start and end events
 * from IOGameManager switch the mind between exploring and neutral.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Mind : MonoBehaviour {
	#region STATES
	[Header("Public References")]
	public IOPlayer SelfIOPlayer;
	public Tank ControlledTank;

	/// <summary>
	/// Eight horizontal scan directions, one every 45 degrees, going clockwise from +Z as seen from
	/// above. The diagonals are not normalized, so they are about 1.41 units long.
	/// </summary>
	private Vector3[] scanDirections = new Vector3[]{
		new Vector3(0,0,1),//foward
		new Vector3(1,0,1),
		new Vector3(1,0,0),//right
		new Vector3(1,0,-1),
		new Vector3(0,0,-1),//backward
		new Vector3(-1,0,-1),
		new Vector3(-1,0,0),//left
		new Vector3(-1,0,1)// upperleft
	};

	[Header("AI Settings")]
	public bool DEBUG;
	public bool AttackEnemies;
	public float AttackDistance = 10.0f;
	/// <summary>
	/// Percent chance that SeeEnemyTank engages a sighted tank; 20 means roughly one sighting in
	/// five.
	/// </summary>
	public float Agressivity = 20;
	public AI_Personality Personality;
	public AI_MindState CurrentMindState;
	/// <summary>
	/// Refreshed at the start of ApplyMindState only while CurrentTarget is set; otherwise it keeps
	/// its last value.
	/// </summary>
	public float CurrentDistanceToTarget;
	public Transform CurrentTarget;
	public ScoreObstacle BlockTarget;
	public Tank EnemyTarget;
	Transform EvasionTarget;
	#endregion

	#region DETECTION
	/// <summary>
	/// A direction's summed CashValue must be strictly above this for ScanForGold to pick it.
	/// </summary>
	public int CashToBother;
	public float GoldScanSphereRadius;
	public float GoldScanDistance;
	public List<ScoreObstacle> BlocksInSight = new List<ScoreObstacle>();
	public List<Tank> EnemiesInSight = new List<Tank>();
	public List<Cash> GoldInSight = new List<Cash>();
	#endregion

	#region Init
	void Awake() {
		// Static events would keep calling this component after it is gone, so OnDestroy removes
		// both handlers again.
		IOGameManager.OnGameStarted += OnGameStart;
		IOGameManager.OnGameEnded += OnGameEnd;
	}

	void OnDestroy() {
		IOGameManager.OnGameStarted -= OnGameStart;
		IOGameManager.OnGameEnded -= OnGameEnd;
	}

	// Use this for initialization
	void Start () {
		ControlledTank.SetPilot (SelfIOPlayer);
	}
	#endregion

	#region Update
	// Update is called once per frame
	void Update() {
		ApplyMindState ();
	}
	#endregion

	#region General
	public void OnGameStart() {
		CurrentMindState = AI_MindState.EXPLORING;
		// EXPLORING reads CurrentTarget.position every frame, so a target is chosen as soon as the
		// state is set.
		SetExplorationTarget ();
	}

	public void OnGameEnd() {
		CurrentMindState = AI_MindState.NEUTRAL;
	}

	public void ApplyMindState() {
		if (CurrentTarget != null)
			CurrentDistanceToTarget =  Vector3.Distance (ControlledTank.transform.position, CurrentTarget.position);

		switch (CurrentMindState) {
		case AI_MindState.EXPLORING:
			// The three scans run in this order and each may overwrite CurrentMindState, so an
			// enemy beats a block and a block beats gold. The winning state is acted on next
			// frame, while the rest of this branch still steers toward CurrentTarget.
			ScanForGold ();
			ScanForBlocks ();
			if (AttackEnemies && ControlledTank.MissileAvailable) {
				ScanForEnemies ();
			}
			ControlledTank.TargetPosition = CurrentTarget.position;
			// The distance compared here was measured before the scans, so a target they just
			// picked is first measured next frame. On arrival a new random node is picked and Move
			// is left as it was.
			if (CurrentDistanceToTarget > AttackDistance) {
				MoveTowardsTarget ();
			} else {
				Debug.Log (name + " : Arrived at destination, rerouting.");
				SetExplorationTarget ();
			}
			break;
		case AI_MindState.SHOOT_ENEMY:
			// Closes to AttackDistance, then stops and fires a missile once aligned, which drops
			// the mind back to EXPLORING.
			ControlledTank.TargetPosition = CurrentTarget.position;
			if (CurrentDistanceToTarget > AttackDistance) {
				MoveTowardsTarget ();
			} else {
				AimAndShootMachineGun ();
				TryMissile ();
			}
			break;
		case AI_MindState.SHOOT_BLOCK:
			ControlledTank.TargetPosition = CurrentTarget.position;
			if (CurrentDistanceToTarget > AttackDistance) {
				MoveTowardsTarget ();
			} else {
				AimAndShootMachineGun ();
			}
			break;
		case AI_MindState.EVADE_ENEMY:
			EvadeEnemy ();
			break;
		case AI_MindState.FOUND_ENEMY:
			DecideEnemy ();
			break;
		case AI_MindState.MOVE_TO_GOLD:
			ControlledTank.TargetPosition = CurrentTarget.position;
			// Gold counts as reached once inside the tank's vacuum radius rather than
			// AttackDistance; exploration then resumes.
			if (CurrentDistanceToTarget > ControlledTank.GoldVacuumZone.radius) {
				MoveTowardsTarget ();
			} else {
				CurrentMindState = AI_MindState.EXPLORING;
				SetExplorationTarget ();
			}
			break;
		case AI_MindState.FOUND_BLOCK:
			DecideBlock ();
			break;
		}
	}

	public void SetExplorationTarget() {
		CurrentTarget = AI_Map.CurrentMap.GetRandomNode ().transform;
	}

	public void MoveTowardsTarget() {
		ControlledTank.Move = true;
	}

	void AimAndShootMachineGun() { 
		// Move stays false until MoveTowardsTarget runs again.
		ControlledTank.Move = false;

	}

	void TryMissile() {
		if (ControlledTank.Aligned) {
			ControlledTank.FireMissile ();
			CurrentMindState = AI_MindState.EXPLORING;
		}
	}
	#endregion

	#region Blocks
	public void DecideBlock() {
		// Expects BlocksInSight to be non-empty, as ScanForBlocks leaves it when it sets
		// FOUND_BLOCK; the integer Random.Range excludes Count.
		ScoreObstacle chosenblock = BlocksInSight [Random.Range(0, BlocksInSight.Count)];
		CurrentMindState = AI_MindState.SHOOT_BLOCK;
		CurrentTarget = chosenblock.transform;
		BlockTarget = chosenblock;
		// Cancelling first keeps repeated decisions from stacking health checks; the check runs at
		// once and then every 0.25 s.
		CancelInvoke ("CheckBlockTargetHealth");
		InvokeRepeating ("CheckBlockTargetHealth", 0f, 0.25f);
	}

	public void CheckBlockTargetHealth() {
		// A destroyed Unity object compares equal to null, so the loop also ends when the block
		// object is gone.
		if (BlockTarget == null) {
			CancelInvoke ("CheckBlockTargetHealth");
			return;
		}
		if (!BlockTarget.IsAlive) {
			CancelInvoke ("CheckBlockTargetHealth");
			// A dead block sends the mind to its last position in MOVE_TO_GOLD and drops it from
			// the sight list.
			CurrentMindState = AI_MindState.MOVE_TO_GOLD;
			CurrentTarget = BlockTarget.transform;
			BlocksInSight.Remove (BlockTarget);
			BlockTarget = null;
		}
	}

	void ScanForBlocks() {
		Collider[] blockColliders = Physics.OverlapSphere (ControlledTank.ScoreDetectionZone.transform.position, ControlledTank.ScoreDetectionZone.radius, LayerMask.GetMask (new string []{ "Block" }));
		// Rebuilt on every scan, so the list holds just the blocks overlapping the detection
		// sphere this frame.
		BlocksInSight.Clear ();
		foreach (Collider c in blockColliders) {
			ScoreObstacle block = c.GetComponentInParent<ScoreObstacle> ();
			if (block != null) {
				BlocksInSight.Add (block);
			}
		}
		if (BlocksInSight.Count > 0) {
			CurrentMindState = AI_MindState.FOUND_BLOCK;
		}
	}
	#endregion

	#region Enemies
	public void SeeEnemyTank(Tank p){
		// Random.Range over 0 to 100 against Agressivity gives a percent chance of engaging.
		if (Random.Range (0f, 100f) < Agressivity) {//Ennemy engagement
			CurrentMindState = AI_MindState.SHOOT_ENEMY;
			EnemyTarget = p;
			CurrentTarget = p.transform;
		}
	}

	void ScanForEnemies() { 
		Collider[] enemiesInSight = Physics.OverlapSphere (ControlledTank.EnemyDetectionZone.transform.position, ControlledTank.EnemyDetectionZone.radius, LayerMask.GetMask (new string[]{ "Tank" }));
		EnemiesInSight.Clear ();
		foreach (Collider c in enemiesInSight) {
			Tank tank = c.GetComponentInParent<Tank> ();
			// Skips the tank's own colliders and any tank that CanKill rejects.
			if (tank != null && tank != ControlledTank && ControlledTank.CanKill(tank)) {
				EnemiesInSight.Add (tank);
			}
		}
		if (EnemiesInSight.Count > 0) {
			CurrentMindState = AI_MindState.FOUND_ENEMY;
		}
	}

	public void DecideEnemy() {
		Tank chosenEnemy = EnemiesInSight [Random.Range(0, EnemiesInSight.Count)];
		CurrentMindState = AI_MindState.SHOOT_ENEMY;
		CurrentTarget = chosenEnemy.transform;
		EnemyTarget = chosenEnemy;
		CancelInvoke ("CheckEnemyTargetHealth");
		InvokeRepeating ("CheckEnemyTargetHealth", 0f, 0.25f);
	}

	public void CheckEnemyTargetHealth() {
		if (EnemyTarget == null) {
			CancelInvoke ("CheckEnemyTargetHealth");
			return;
		}
		// Pursuit ends when the target dies or outlevels this tank. A living, stronger target
		// sends the mind exploring toward a random node; a dead one sends it to MOVE_TO_GOLD at
		// the target's position.
		if (!EnemyTarget.IsAlive || EnemyTarget.CurrentLevel > ControlledTank.CurrentLevel) {
			CancelInvoke ("CheckEnemyTargetHealth");
			CurrentMindState = EnemyTarget.IsAlive ? AI_MindState.EXPLORING : AI_MindState.MOVE_TO_GOLD;
			CurrentTarget = EnemyTarget.IsAlive ? AI_Map.CurrentMap.GetRandomNode ().transform : EnemyTarget.transform;
			EnemiesInSight.Remove (EnemyTarget);
			EnemyTarget = null;
		}
	}

	public void EvadeEnemy() { 
		var EvasionVector = EnemyTarget.transform.position - ControlledTank.transform.position;

		// Takes a point 3 units from the tank, directly away from EnemyTarget, and snaps it to the
		// nearest map node; EnemyTarget must be set.
		Vector3 evasionPosition = ControlledTank.transform.position - EvasionVector.normalized*3.0f;
		EvasionTarget = AI_Map.CurrentMap.GetNearestNode (evasionPosition).transform;
	}
	#endregion

	#region Gold
	//Search all around
	void ScanForGold(){ 
		Vector3 scanStart = ControlledTank.transform.position + Vector3.up;
		int bestDirection = -1;
		int pointsInDirection = -1;
		GoldInSight.Clear ();
		for(int i = 0; i < scanDirections.Length; i++){
			int points = 0;
			Vector3 scanDir = scanDirections [i];
			if(DEBUG)Debug.DrawLine (scanStart, ControlledTank.transform.position + scanDir*GoldScanDistance , Color.red, 1.0f);
			RaycastHit[] gold = Physics.SphereCastAll(scanStart, GoldScanSphereRadius, scanDir, GoldScanDistance, LayerMask.GetMask(new string[]{"Gold"}));
			foreach (RaycastHit hit in gold) {
				if(DEBUG)Debug.LogError (name + " : Seen object" + hit.collider.name);
				Cash goldBlock = hit.transform.GetComponentInParent<Cash> ();
				if (goldBlock != null) {
					if(DEBUG)Debug.LogError (name + " : Spotted Cash" + goldBlock.name);
					points += goldBlock.CashValue;
					// A cash piece hit by more than one cast is added once per cast.
					GoldInSight.Add (goldBlock);
				}
			}

			// Strict comparisons make ties keep the earlier direction: with CashToBother 2 and
			// totals 0, 3, 5, 5 for the first four directions, index 2 wins.
			if (points > CashToBother && points > pointsInDirection) {
				bestDirection = i;
				pointsInDirection = points;
			}
		}
		if (bestDirection != -1) {
			CurrentMindState = AI_MindState.MOVE_TO_GOLD;
			// Unnormalized diagonals push the aimed point farther out. With GoldScanDistance 10,
			// direction (1,0,1) aims 10 along both X and Z, about 14.1 units away, before snapping
			// to the nearest node.
			Vector3 targetDir = scanStart + scanDirections [bestDirection]*GoldScanDistance;
			CurrentTarget = AI_Map.CurrentMap.GetNearestNode (targetDir).transform;
		}
	}
	#endregion
}
