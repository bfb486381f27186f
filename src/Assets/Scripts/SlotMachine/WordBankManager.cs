/*
 * Holds the word list and the letter pool. Awake sets the static Instance, reads the word list one
 * word per line from a Resources text asset, and fills the pool with 98 ScrabbleLetter entries.
 * The number of copies of each letter sets how likely it is to be drawn. CheckWord tests a word
 * against the full list. KeepOnlyWordOfLength copies words of one length into m_WordBankShorten,
 * which GetRandomWordFixedLength draws from, so it must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class WordBankManager : MonoBehaviour
{
    [HideInInspector]
    public List<string> m_WordBank = new List<string>();

    public static WordBankManager Instance;

    public List<ScrabbleLetter> DefaultScrabbleLetters = new List<ScrabbleLetter>();

    /// <summary>
    /// Stays empty until KeepOnlyWordOfLength fills it.
    /// </summary>
    public List<string> m_WordBankShorten = new List<string>();

    private void Awake()
    {
        Instance = this;

        // Words load before letters, and both finish in Awake, so other components can use them
        // from their Start.
        LoadDictionaryFromFile();
        LoadDefaultScrabbleLetters();
    }

    void Update ()
    {

    }

    /// <summary>
    /// The context menu entry lets the list be reloaded from the Inspector.
    /// </summary>
    [ContextMenu("Load Words from File")]
    public void LoadDictionaryFromFile ()
    {
        int wordCount = 0;
        // Caps how many lines are kept and pre-sizes the list; lines past the cap are ignored.
        int dictionarySize = 370099;

        // The resource must exist and be a TextAsset; otherwise the cast yields null and reading
        // .text throws.
        string bigString = (Resources.Load("words_scrabble", typeof(TextAsset)) as TextAsset).text;

        // Clearing first makes a repeated load replace the list rather than append to it.
        m_WordBank.Clear();
        m_WordBank.Capacity = dictionarySize;

        using (StringReader reader = new StringReader(bigString))
        {
            string line;
            // ReadLine strips line endings, so each entry is just the line's text; blank lines are
            // kept as empty entries.
            while ((line = reader.ReadLine()) != null && wordCount < dictionarySize)
            {
                wordCount++;
                m_WordBank.Add(line);
            }
        }
        Debug.Log("Found words : " + wordCount);
    }

    public string GetRandomWord ()
    {
        if (m_WordBank.Count == 0)
        {
            Debug.LogError("Word bank is empty");
            // Returns the literal "error" instead of throwing, so callers always get a string
            // back.
            return "error";
        }

        // The int overload of Random.Range excludes the upper bound, so every index from 0 to
        // Count-1 can be picked.
        return m_WordBank[Random.Range(0, m_WordBank.Count)];
    }

    public string GetRandomWordFixedLength ()
    {
        // This list is empty until KeepOnlyWordOfLength has run with a length that matches at
        // least one word.
        if (m_WordBankShorten.Count == 0)
        {
            Debug.LogError("Word bank short is empty");
            return "error";
        }

        return m_WordBankShorten[Random.Range(0, m_WordBankShorten.Count)];
    }

    public bool CheckWord (string word)
    {
        // Lowercases the input, so entries must be lowercase to match, and Contains scans the
        // whole list. A one-letter word fails even if it is listed, and a null word throws.
        if (m_WordBank.Contains(word.ToLower())
        && word.Length > 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void KeepOnlyWordOfLength(int l)
    {
        // Rebuilt from scratch on each call, so only the most recent length is kept.
        m_WordBankShorten.Clear();

        for (int i = 0; i < m_WordBank.Count; i++)
        {
            // A length of 5 keeps only five-character entries; a length that no word has leaves
            // the list empty.
            if (m_WordBank[i].Length == l)
            {
                m_WordBankShorten.Add(m_WordBank[i]);
            }
        }
    }

    public void LoadDefaultScrabbleLetters ()
    {
        // Cleared first so a second call does not double the pool.
        DefaultScrabbleLetters.Clear();

        // Adds 12 E's worth 1 point each; out of 98 entries, an E is drawn with chance 12/98.
        for (int i = 0; i < 12; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'E';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 9; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'A';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 9; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'I';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 8; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'O';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 6; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'N';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 6; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'R';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 6; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'T';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 4; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'L';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 4; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'S';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 4; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'U';
            s.Points = 1;
            DefaultScrabbleLetters.Add(s);
        }

        // From here the points rise: D and G are worth 2, B, C, M and P 3, and F, H, V, W and Y 4.
        for (int i = 0; i < 4; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'D';
            s.Points = 2;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 3; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'G';
            s.Points = 2;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'B';
            s.Points = 3;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'C';
            s.Points = 3;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'M';
            s.Points = 3;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'P';
            s.Points = 3;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'F';
            s.Points = 4;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'H';
            s.Points = 4;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'V';
            s.Points = 4;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'W';
            s.Points = 4;
            DefaultScrabbleLetters.Add(s);
        }

        for (int i = 0; i < 2; i++)
        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'Y';
            s.Points = 4;
            DefaultScrabbleLetters.Add(s);
        }

        {
            // The remaining letters get one entry each, so each is drawn with chance 1/98: K is
            // worth 5, J and X 8, and Q and Z 10.
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'K';
            s.Points = 5;
            DefaultScrabbleLetters.Add(s);
        }

        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'J';
            s.Points = 8;
            DefaultScrabbleLetters.Add(s);
        }

        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'X';
            s.Points = 8;
            DefaultScrabbleLetters.Add(s);
        }

        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'Q';
            s.Points = 10;
            DefaultScrabbleLetters.Add(s);
        }

        {
            ScrabbleLetter s = new ScrabbleLetter();
            s.Letter = 'Z';
            s.Points = 10;
            DefaultScrabbleLetters.Add(s);
        }
    }

    public ScrabbleLetter RandomScrabbleLetter
    {
        get
        {
            // Picks uniformly by index, with Count excluded as the upper bound, and returns the
            // pool's own object rather than a copy, so repeated draws of the same entry share one
            // instance.
            return DefaultScrabbleLetters[Random.Range(0, DefaultScrabbleLetters.Count)];
        }
    }
}
