/*
 * A singleton that holds all players and re-sorts them by score every second to set their ranks
 * and refresh the rank rows. On game end it fills the result rows from the top. CheckGameEnd ends
 * the session when at most one player is alive or the human has died; otherwise it announces how
 * many remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class IOLeaderboard : MonoBehaviour {
	public static IOLeaderboard Instance;

	public List<IOPlayer> InGamePlayers = new List<IOPlayer> ();
	public List<IOLeaderboardItem> PlayerScoreDisplayers = new List<IOLeaderboardItem> ();
	public List<IOLeaderboardItem> ResultDisplayers = new List<IOLeaderboardItem> ();

	public IOLeaderboardItem DisplayerModel;
	public IOLeaderboardItem HumanScoreDisplayer;
	List<Vector3> itemPositions = new List<Vector3> ();

	public int PlayerScoresToDisplay = 3;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		InitLeaderboard ();
		InvokeRepeating ("SortLeaderboard", 1f, 1f);
		IOGameManager.OnGameEnded += OnGameEnd;
	}

	void OnDestroy() {
		IOGameManager.OnGameEnded -= OnGameEnd;
	}

	void OnGameEnd() {
		SortLeaderboard ();
		for (int i = 0; i < ResultDisplayers.Count; i++) {
			// Row i takes the i-th highest score, so row 0 shows the winner; there must be no more
			// result rows than players.
			ResultDisplayers [i].SetPlayer (InGamePlayers [InGamePlayers.Count - i - 1]);
			ResultDisplayers [i].UpdateDisplay ();
			ResultDisplayers [i].UpdateRank (PlayerScoresToDisplay);
		}
	}

	// Update is called once per frame
	void Update () {
	}

	void InitLeaderboard() {
		// The human row takes whichever player is first in the list at Start, before the first
		// sort one second later.
		HumanScoreDisplayer.SetPlayer (InGamePlayers [0]);
		for (int i = 0; i < PlayerScoresToDisplay && i < InGamePlayers.Count; i++) {
			IOLeaderboardItem displayer = Instantiate (DisplayerModel, DisplayerModel.transform.parent);
			displayer.gameObject.SetActive (true);
			PlayerScoreDisplayers.Add (displayer);
			displayer.SetPlayer (InGamePlayers [i]);
		}
	}

	public void UpdateScoreboard() { 

		HumanScoreDisplayer.UpdateDisplay ();

		for (int i = 0; i < PlayerScoresToDisplay && i < PlayerScoreDisplayers.Count; i++) {
			PlayerScoreDisplayers [i].UpdateDisplay ();
		}
		SortLeaderboard ();
	}

	public void SortLeaderboard() { 
		// Sorting is ascending, so the top scorer is last, and rank is Count minus index. With 4
		// players, index 3 gets rank 1 and index 0 gets rank 4.
		InGamePlayers.Sort (delegate(IOPlayer x, IOPlayer y) {
			return x.CurrentScore.CompareTo (y.CurrentScore);
		});

		for (int i = 0; i < InGamePlayers.Count; i++) {
			InGamePlayers[i].SetRank(InGamePlayers.Count - i);
		}
			
		for (int i = 0; i < PlayerScoreDisplayers.Count; i++) {
			PlayerScoreDisplayers[i].UpdateRank(3);
		}
		// The 3000 limit keeps the human row visible unless its rank exceeds 3000.
		HumanScoreDisplayer.UpdateRank(3000);
	}

	public void CheckGameEnd() { 
		bool isHumanDead = false;
		int aliveCount = 0;
		foreach (IOPlayer p in InGamePlayers) {
			if (p.IsAlive) {
				aliveCount++;
			} else {
				if (p.HumanPlayer) {
					isHumanDead = true;
				}
			}
		}
		if (aliveCount <= 1 || isHumanDead) {
			IOGameManager.Instance.StopSession (isHumanDead);
		} else {
			AnnouncementManager.Instance.DisplayAnnouncement (aliveCount + " players remaining!", AnnouncementIconName.REMAINING_PLAYERS);
		}

	}
}
