/*
 * One leaderboard row, bound to a player by SetPlayer. UpdateDisplay writes the score and
 * UpdateRank shows, orders and marks the row by rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class IOLeaderboardItem : MonoBehaviour {
	private IOPlayer DisplayedPlayer;
	[Header ("Public References")]
	public Image BackgroundImage;
	public Text RankDisplayer;
	public GameObject DeadDisplayerGO;
	public Text PlayerNameDisplayer;
	public Text ScoreDisplayer;
	public GameObject YouHighlight;

	void Start () {
		
	}

	void Update () {
		
	}

	public void SetPlayer(IOPlayer player) {
		DisplayedPlayer = player;
		// Multiplying a Color scales alpha too, so the background is 85% as bright and as opaque.
		BackgroundImage.color = DisplayedPlayer.PlayerColor*0.85f;
		PlayerNameDisplayer.text = DisplayedPlayer.PlayerName;
		YouHighlight.SetActive (DisplayedPlayer.HumanPlayer);
		RankDisplayer.text = "1";
		DeadDisplayerGO.SetActive (false);
	}

	public void UpdateDisplay() {		
		ScoreDisplayer.text = DisplayedPlayer.CurrentScore.ToString();
	}

	public void UpdateRank(int maxDisplayedRank) {
		int r = DisplayedPlayer.CurrentRank;
		// Rows ranked above the limit are hidden. Shown rows take a sibling index equal to their
		// rank, so they read in rank order. Dead players keep their slot but show the dead marker
		// instead of a number.
		if (r <= maxDisplayedRank) {
			gameObject.SetActive (true);
			if (DisplayedPlayer.IsAlive) {
				RankDisplayer.gameObject.SetActive (true);
				DeadDisplayerGO.SetActive (false);
				RankDisplayer.text = r.ToString (); 
				transform.SetSiblingIndex (r); 
			} else {
				transform.SetSiblingIndex (r);
				RankDisplayer.gameObject.SetActive (false);
				DeadDisplayerGO.SetActive (true);
			}
		} else { 
			gameObject.SetActive (false);
		}
	}
}
