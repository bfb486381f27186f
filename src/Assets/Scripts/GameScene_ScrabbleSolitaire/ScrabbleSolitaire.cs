/*
 * Runs a word-building round on a grid of letter tiles. Start hides the grid, reveals a few random
 * letters and sets up the deck. The player then changes the selection through SelectLetter,
 * DeselectLetter and ClearSelection. Each change rebuilds the word string, checks it with
 * WordBankManager, toggles the validate button and tweens the pending score. ValidateWord banks
 * that score and gives the used tiles new random letters. It then runs a chain of tweens that
 * removes the displayed word one character per tile, and ends with UpdateCurrentWord on an empty
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class ScrabbleSolitaire : MonoBehaviour {

	public static ScrabbleSolitaire Instance;

	[Header("Public References")]
	public List<UILetterDisplayer> LetterGrid = new List<UILetterDisplayer>();
	public int LettersToSetOnStart = 5;
	public List<UILetterDisplayer> SelectedLetters = new List<UILetterDisplayer>();
	public Slider LevelSlider;
	public Text CurrentScoreDisplayer;
	public Text CurrentWordDisplayer;
	public Text CurrentWordScoreDisplayer;
	public Button ValidateButton;
	public Transform LetterGridParent;

	private int m_CurrentScore;
	private int currentWordScore;
	/// <summary>
	/// Starting value of the next score tween, so the "+N" label counts on from the previous word's
	/// score.
	/// </summary>
	private int lastCurrentWordScore;

	/// <summary>
	/// Id of the running score tween, kept so the next selection change can cancel it before
	/// starting another.
	/// </summary>
	private int currentWordScoreDisplayerid;

	public bool CurrentWordValid;

	/// <summary>
	/// Working copy of the displayed word, trimmed by one character per consume step.
	/// </summary>
	string currentWordAnimation;
	List<UILetterDisplayer> lettersToConsume = new List<UILetterDisplayer>();

	[Header("Validate Button")]
	public Color ValidateAvailableColor;
	public Color ValidateUnavailableColor;
	public Image ValidateButtonImage;
	public GameObject ValidateHighlightGO;
	public Text SendText;

	void Awake()
	{
		Instance = this;
		// AddRange appends, so any tiles assigned in the inspector stay in the list next to those
		// found under LetterGridParent.
		LetterGrid.AddRange(LetterGridParent.GetComponentsInChildren<UILetterDisplayer>());
	}

	// Use this for initialization
	void Start () {

		// Awake has already filled LetterGrid, so the grid can be reset here. UpdateCurrentWord
		// runs last to show the empty word, the disabled button and a blank score.
		InitGrid();

		UIDeckDisplayer.Instance.InitDeck();

		UpdateCurrentWord();
	}

	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape restarts the round by reloading the current scene.
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	void InitGrid()
	{
		foreach (var x in LetterGrid)
		{
			x.Deselect();
			x.HideInstantly();
		}

		for (int i = 0; i < LettersToSetOnStart; i++)
		{
			// Staggers the reveals by a quarter second, so the default of 5 gives delays of 0,
			// 0.25, 0.5, 0.75 and 1 second. Calls beyond the number of free tiles do nothing.
			InitRandomLetter(delay : i * 0.25f);
		}
	}

	public void InitRandomLetter(ScrabbleLetter letter = null, float delay = 0)
	{
		// Collects every tile without a letter. When none are free the call does nothing, so the
		// letter is dropped.
		List<UILetterDisplayer> tryLetters = new List<UILetterDisplayer>();
		foreach (var x in LetterGrid)
		{
			if (!x.IsSet)
				tryLetters.Add(x);
		}

		if (tryLetters.Count>0)
		{
			var randomTile = tryLetters[Random.Range(0, tryLetters.Count)];

			if (letter == null)
				randomTile.SetLetter(WordBankManager.Instance.RandomScrabbleLetter);
			else
				randomTile.SetLetter(letter);
			
			randomTile.Show(delay);
		}
	}



	void UpdateCurrentWord()
	{
		string s = "";
		// Joins the tiles in selection order, so the same tiles picked in another order form a
		// different word.
		for (int i = 0; i < SelectedLetters.Count; i++)
		{
			s += SelectedLetters[i].DisplayedLetter.Letter;
		}
		CurrentWordDisplayer.text = s;

		LeanTween.scale(CurrentWordDisplayer.gameObject,Vector3.one * 1.1f, 0.05f).setLoopPingPong(1);

		CurrentWordValid = WordBankManager.Instance.CheckWord(s);

		if (CurrentWordValid)
		{
			EnableValidateButton();

		}else
		{
			DisableValidateButton();
		}

		// The score depends only on length: each letter adds 7, and from the fourth letter on the
		// running total doubles after the add. Three letters give 21, four give (21+7)*2 = 56,
		// five give 126, six 266 and seven 546.
		if (SelectedLetters.Count>0 && CurrentWordValid)
		{
			currentWordScore = 0;
			for (int i = 0; i < SelectedLetters.Count; i++)
			{
				currentWordScore+=7;
				if (i>2)
					currentWordScore *= 2;
			}

			LeanTween.cancel(currentWordScoreDisplayerid);
			currentWordScoreDisplayerid = LeanTween.value(gameObject,updateCurrentWordScore,lastCurrentWordScore,currentWordScore,0.5f).id;
			lastCurrentWordScore = currentWordScore;

		}else
		{
			currentWordScore = 0;
			CurrentWordScoreDisplayer.text = "";
		}
	}

	public void ClearSelection()
	{
		if (SelectedLetters.Count > 0)
		{
			VibrationManager.VibrateFailure();
			for (int i = 0; i < SelectedLetters.Count; i++)
			{
				SelectedLetters[i].Deselect();
			}
			SelectedLetters.Clear();
			UpdateCurrentWord();
			// currentWordScore is 0 after the update above, so the next score tween starts from
			// zero.
			lastCurrentWordScore = currentWordScore;
		}
	}

	public void SelectLetter(UILetterDisplayer letter)
	{
		if (!SelectedLetters.Contains(letter))
		{
			SelectedLetters.Add(letter);
			UpdateCurrentWord();
		}
	}

	public void DeselectLetter(UILetterDisplayer letter)
	{
		if (SelectedLetters.Contains(letter))
		{
			SelectedLetters.Remove(letter);
			UpdateCurrentWord();
		}
	}

	public void ValidateWord()
	{
		if (CurrentWordValid)
		{
			// Uses the score from the last UpdateCurrentWord, which runs on every selection
			// change.
			m_CurrentScore += currentWordScore;
			// Longer words animate longer: 56 points gives 0.5 + 0.25*56/100 = 0.64 seconds.
			float duration = 0.5f + 0.25f * currentWordScore/100;

			// With the length-based scores, six letters (266) get the success vibration and seven
			// letters (546) get the heavy one.
			if (currentWordScore > 500)
			{
				VibrationManager.VibrateHeavy();	
			}else if (currentWordScore > 300)
			{
				VibrationManager.VibrateMedium();	
			}else
			{
				VibrationManager.VibrateSuccess();
			}


			LeanTween.value(gameObject,updateLevelProgress,LevelSlider.value, m_CurrentScore,duration).setEase(LeanTweenType.easeOutExpo);

			// Tiles are refilled while still listed in SelectedLetters. The list is then copied
			// before it is cleared, so the consume chain still knows which tiles to animate.
			foreach (var x in SelectedLetters)
			{
				x.ReplaceLetter(WordBankManager.Instance.RandomScrabbleLetter);
				x.Deselect();
			}

			lettersToConsume = new List<UILetterDisplayer>(SelectedLetters);
			SelectedLetters.Clear();

			validateCurrentWordAnimation(duration);
		}
	}

	void validateCurrentWordAnimation(float duration)
	{

		DisableValidateButton();
		// Stops the pulse tween on the word label so it does not fight the consume scaling.
		LeanTween.cancel(CurrentWordDisplayer.gameObject);
		currentWordAnimation = CurrentWordDisplayer.text;

		int letterCount = currentWordAnimation.Length;
		float t = duration / letterCount;

		consumeNextLetter();
	}

	void OnCurrentWordScaledUp(object c)
	{
		currentWordAnimation = currentWordAnimation.Remove(currentWordAnimation.Length - 1);
		CurrentWordDisplayer.text = currentWordAnimation;
		LeanTween.scale(CurrentWordDisplayer.gameObject,Vector3.one, 0.1f).setOnComplete(consumeNextLetter);
	}

	private void consumeNextLetter()
	{
		// Each step pops the last tile and plays its consume animation. It scales the label to
		// 1.25, drops one character, scales back to 1 and calls itself again from the tween's
		// completion. Once the list is empty, UpdateCurrentWord runs with nothing selected, which
		// disables the button and blanks the score.
		if (lettersToConsume.Count > 0)
		{
			lettersToConsume[lettersToConsume.Count - 1].ConsumeAnimation();
			lettersToConsume.RemoveAt(lettersToConsume.Count - 1);

			VibrationManager.VibrateLight();	

			LeanTween.scale(CurrentWordDisplayer.gameObject,Vector3.one * 1.25f, 0.1f).setOnComplete(
				(c)=>{
					currentWordAnimation = currentWordAnimation.Remove(currentWordAnimation.Length - 1);
					CurrentWordDisplayer.text = currentWordAnimation;
					LeanTween.scale(CurrentWordDisplayer.gameObject,Vector3.one, 0.1f).setOnComplete(consumeNextLetter);
				});
		}else
		{
			UpdateCurrentWord();
		}
	}

	void updateLevelProgress(float t)
	{
		LevelSlider.value = t;
		CurrentScoreDisplayer.text = t.ToString("0");
	}

	void updateCurrentWordScore(float t)
	{
		CurrentWordScoreDisplayer.text = "+"+t.ToString("0");
	}

	private void EnableValidateButton()
	{
		ValidateButton.interactable = true;
		ValidateHighlightGO.SetActive(true);
		ValidateButtonImage.color = ValidateAvailableColor;
	}

	private void DisableValidateButton()
	{
		ValidateButton.interactable = false;
		ValidateHighlightGO.SetActive(false);
		ValidateButtonImage.color = ValidateUnavailableColor;
	}
}
