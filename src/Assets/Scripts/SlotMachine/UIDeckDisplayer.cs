/*
 * Keeps a stack of letters waiting to be drawn and mirrors its size in the UI. It shows one tile
 * image per letter, up to the number of displayers, and a text shows the count. Letters come in
 * from WordBankManager's random letter and leave through TryDrawLetter, which hands the top letter
 * to ScrabbleSolitaire.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIDeckDisplayer : MonoBehaviour
{
    public static UIDeckDisplayer Instance;

    public List<UIDeckLetterDisplayer> TileDisplayers = new List<UIDeckLetterDisplayer>();
    public Text RemainingCountDisplayer;
    public Stack<ScrabbleLetter> LettersInDeck = new Stack<ScrabbleLetter>();

    private void Awake()
    {
        Instance = this;
    }

    void Start ()
    {

    }

    void Update()
    {

    }

    public void InitDeck ()
    {
        // The deck starts with two letters.
        for (int i = 0; i < 2; i++)
        {
            AddLetterToDeck(true);
        }

        UpdateTileDisplayers(true);
    }

    public void AddLetterToDeck (bool instantly)
    {
        LettersInDeck.Push(WordBankManager.Instance.RandomScrabbleLetter);
    }

    public void UpdateTileDisplayers (bool instantly)
    {
        // Shows the first LettersInDeck.Count displayers and hides the rest: with four displayers
        // and two letters, 0 and 1 show and 2 and 3 hide. Letters beyond the displayer count
        // appear only in the number.
        for (int i = 0; i < TileDisplayers.Count; i++)
        {
            if (i >= LettersInDeck.Count)
            {
                TileDisplayers[i].gameObject.SetActive(false);
            }
            else
            {
                TileDisplayers[i].gameObject.SetActive(true);
            }
        }

        // The count text is refreshed on every call, including when the deck is empty and shows 0.
        RemainingCountDisplayer.text = LettersInDeck.Count.ToString();
    }

    public void TryDrawLetter ()
    {
        if (LettersInDeck.Count > 0)
        {
            Debug.Log("draw");
            // Pop takes the most recently pushed letter, and the displayers refresh after it.
            ScrabbleSolitaire.Instance.InitRandomLetter(LettersInDeck.Pop(), 0f);
            UpdateTileDisplayers(false);
        }
        else
        {
            Debug.Log("drawnt");
        }
    }
}
