/*
 * A floating label for one player, showing name, score and rank. Init must run first: it stores
 * the player and starts polling the score every 0.1 s and the rank every 0.5 s.
 */
using UnityEngine;
using TMPro;

public class IOInfoDisplayer3D : MonoBehaviour {
	public IOPlayer displayedPlayer;
	public SpriteRenderer RankBackground;
	public TextMeshPro NameDisplayer;
	public TextMeshPro RankDisplayer;
	public TextMeshPro ScoreDisplayer;
	public GameObject HumanHighlightGO;
	public GameObject FirstRankGO;
	public GameObject DeadGO;
	/// <summary>
	/// -1 matches no rank, so the first rank poll always redraws.
	/// </summary>
	int lastRank = -1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(IOPlayer player) {
		// A null player logs and returns before the polls start, so the label stays inert.
		if (player == null) {
			Debug.LogError ("Can't init with null pilot");
			return;
		}
		displayedPlayer = player;
		NameDisplayer.text = displayedPlayer.PlayerName;
		ScoreDisplayer.text = "0";
		if (player.HumanPlayer && HumanHighlightGO != null) {
			HumanHighlightGO.SetActive (true);
		}
		DeadGO.SetActive (false);
		FirstRankGO.SetActive (false);
		InvokeRepeating ("UpdateScoreDisplay", 0, 0.1f);
		InvokeRepeating ("UpdateRankDisplay", 0, 0.5f);
		RankBackground.color = player.PlayerColor;
	}

	public void UpdateScoreDisplay() {
		ScoreDisplayer.text = ValueConvertor.ConvertDoubleToString (displayedPlayer.CurrentScore);
	}

	public void UpdateRankDisplay() {
		// Skipping unchanged ranks keeps the first-place pop and announcement from replaying on
		// every poll.
		if (lastRank == displayedPlayer.CurrentRank) {
			return;
		}
		RankDisplayer.text = displayedPlayer.CurrentRank.ToString ();
		if (displayedPlayer.CurrentRank == 1) {
			// The announcement goes to the human player only, and not in the first five seconds of
			// the session.
			if (displayedPlayer.HumanPlayer && IOGameManager.Instance.ElapsedSessionTime > 5.0f) {
				AnnouncementManager.Instance.DisplayAnnouncement ("You're in first place!", AnnouncementIconName.TOOK_FRIST_PLACE);
			}
			FirstRankGO.SetActive (true);
			FirstRankGO.transform.localScale = Vector3.zero;
			LeanTween.cancel (FirstRankGO);
			LeanTween.scale (FirstRankGO, Vector3.one, 0.25f).setEase (LeanTweenType.easeOutBack);
		} else {
			// Only a marker that is shown shrinks out, and it is disabled when the shrink
			// finishes.
			if (FirstRankGO.activeSelf) {
				LeanTween.cancel (FirstRankGO);
				LeanTween.scale (FirstRankGO, Vector3.zero, 0.25f).setEase (LeanTweenType.easeInBack).setOnComplete (delegate(object c) {
					FirstRankGO.SetActive (false);
				});
			}
		}
		lastRank = displayedPlayer.CurrentRank;
	}

	public void SetDead() {
		DeadGO.SetActive (true);
		ScoreDisplayer.gameObject.SetActive (false);
	}
}
