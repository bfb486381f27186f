/*
 * A singleton square board of TableSize by TableSize holders. The flat Tiles list is mapped into
 * the TableState grid in Start. TileHolder drops fill ModifiedHolders, and CheckTable judges the
 * move through IsMoveValid. The new tiles must share one row or column and bridge at most one gap
 * with existing letters. Every run of two or more letters in every row and column must pass
 * WordBankManager, and only runs containing a new tile score. On success the new tiles are locked,
 * the scroll view centres on them, the list is cleared and the hand is refilled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileTable : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; TileHolder reads it to decide whether a drop counts as a table placement.
    /// </summary>
    public static TileTable Instance;
    /// <summary>
    /// Must hold at least TableSize squared holders in row-major order, where cell (x, y) is index
    /// x + y * TableSize.
    /// </summary>
    public List<TileHolder> Tiles = new List<TileHolder>();
    public int TableSize = 9;
    /// <summary>
    /// Indexed [x, y] and built by InitTable in Start, so it is null before Start runs.
    /// </summary>
    public TileHolder[,] TableState;
    public TileHolder[,] LastTableState;
    public List<TileHolder> ModifiedHolders = new List<TileHolder>();
    public Transform scrollviewCenter;
    public Transform scrollviewContent;

    public Transform DEBUG_TileHolder;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InitTable();
        PrintTable();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // The C key checks the current move without adding score.
            Debug.Log("Table move : " + IsMoveValid(false));
        }
    }

    public void InitTable()
    {
        // With TableSize 9, Tiles[12] becomes cell x = 3, y = 1.
        TableState = new TileHolder[TableSize, TableSize];
        for (int y = 0; y < TableSize; y++)
        {
            for (int x = 0; x < TableSize; x++)
            {
                Tiles[x + y * TableSize].X = x;
                Tiles[x + y * TableSize].Y = y;
                TableState[x, y] = Tiles[x + y * TableSize];
            }
        }
    }
    public void PrintTable()
    {
        string table = "";

        for (int y = 0; y < TableSize; y++)
        {
            string l = "";
            for (int x = 0; x < TableSize; x++)
            {
                if (TableState[x, y].CurrentCard != null)
                {
                    l += TableState[x, y].CurrentCard.Letter.ToString() + " ";
                }
                else
                {
                    l += "_ ";
                }
            }
            table += l + "\n";
        }
        Debug.Log(table);
    }
    public bool IsMoveValid(bool addScore = true)
    {
        // Holders whose tile was dragged away again are pruned. They are collected first because
        // removing from a list during foreach throws.
        List<TileHolder> toRemove = new List<TileHolder>();
        foreach (TileHolder t in ModifiedHolders)
        {
            if (t.CurrentCard == null)
            {
                toRemove.Add(t);
            }
        }
        foreach (TileHolder t in toRemove)
        {
            ModifiedHolders.Remove(t);
        }
        toRemove.Clear();

        if (ModifiedHolders.Count == 0)
        {
            Debug.Log("No new tiles on table");
            return false;
        }
        // The first new tile sets the reference row and column. A single tile leaves both flags
        // false, skips the gap checks and goes straight to the word checks.
        int axisX = ModifiedHolders[0].X;
        int axisY = ModifiedHolders[0].Y;
        bool yUpdated = false;
        bool xUpdated = false;

        if (ModifiedHolders.Count > 1)
        {
            foreach (TileHolder t in ModifiedHolders)
            {
                if (t.X != axisX)
                {
                    xUpdated = true;
                }
                if (t.Y != axisY)
                {
                    yUpdated = true;
                }
            }
            // Tiles that differ in both X and Y do not lie on one line.
            if (yUpdated & xUpdated)
            {
                Debug.Log("Letters are not on a single orientation");
                return false;
            }
        }
        // Once sorted by Y, any gap of 2 or more between neighbouring new tiles must be filled by
        // letters already on the board. Only one such bridged gap is allowed. For example, new
        // tiles at Y 2 and 5 with letters at Y 3 and 4 give space 3, and Y 4 and 3 are checked.
        if (yUpdated)
        {
            Debug.Log("Checking vertical spaces");
            ModifiedHolders.Sort(delegate (TileHolder a, TileHolder b) { return a.Y.CompareTo(b.Y); });
            bool filledHole = false;
            for (int i = 1; i < ModifiedHolders.Count; i++)
            {
                int space = ModifiedHolders[i].Y - ModifiedHolders[i - 1].Y;
                if (space >= 2)
                {
                    if(filledHole)
                    {
                        Debug.Log("Letters are not together vertically ( 2 gaps)!");
                        return false;
                    }
                    bool gapFilled = true;
                    for (int g = 1; g < space; g++)
                    {
                        gapFilled &= TableState[ModifiedHolders[i].X, ModifiedHolders[i].Y - g].CurrentCard != null;
                    }
                    if (gapFilled)
                    {
                        filledHole = true;
                    }
                    else
                    {
                        Debug.Log("Letters are not together vertically ( gap with no letter)!");
                        return false;
                    }
                }
            }
        }
        else if(xUpdated)
        {
            Debug.Log("Checking horizontal spaces");
            bool filledHole = false;
            ModifiedHolders.Sort(delegate (TileHolder a, TileHolder b) { return a.X.CompareTo(b.X); });
            for (int i = 1; i < ModifiedHolders.Count; i++)
            {
                int space = ModifiedHolders[i].X - ModifiedHolders[i - 1].X;
                if (space >= 2)
                {
                    if (filledHole)
                    {
                        Debug.Log("Letters are not together horizontally ( 2 gaps)!");
                        return false;
                    }
                    bool gapFilled = true;
                    for (int g = 1; g < space; g++)
                    {
                        gapFilled &= TableState[ModifiedHolders[i].X - g, ModifiedHolders[i].Y].CurrentCard != null;
                    }
                    if (gapFilled)
                    {
                        filledHole = true;
                    }
                    else
                    {
                        Debug.Log("Letters are not together vertically ( gap with no letter)!");
                        return false;
                    }
                }
            }
        }

        // Every row and then every column is checked, not only those touching new tiles, so any
        // invalid word on the board rejects the move. A new tile that forms both a row word and a
        // column word is scored in both.
        int totalScore = 0;
        for (int y = 0; y < TableSize; y++)
        {
            int score = CheckTableRow(y);
            if (score < 0)
            {
                Debug.Log("Invalid horizontal word on row " + y);
                return false;
            }
            else
            {
                totalScore += score;
            }
        }
        for (int x = 0; x < TableSize; x++)
        {
            int score = CheckTableColumn(x);
            if (score < 0)
            {
                Debug.Log("Invalid vertical word on col " + x);
                return false;
            }
            else
            {
                totalScore += score;
            }
        }

        if (addScore)
        {
            TileManager.Instance.AddScore(totalScore);
        }
        return true;
    }
    /// <summary>
    /// Splits row y into runs of occupied cells and keeps runs of length 2 or more. For example, "_
    /// C A T _ A" keeps CAT and drops the lone A. A run scores its Points sum only if one of its
    /// cells is in ModifiedHolders. Returns -1 at the first word WordBankManager rejects; otherwise
    /// it returns the total, which can be 0.
    /// </summary>
    public int CheckTableRow(int y)
    {
        int totalScore = 0;
        string r = "ROW " + y + " ";
        for (int x = 0; x < TableSize; x++)
        {
            if (TableState[x, y].CurrentCard != null)
            {
                r += TableState[x, y].CurrentCard.Letter.ToString() + " ";
            }
            else
            {
                r += "_ ";
            }
        }

        List<string> words = new List<string>();
        string currentWord = "";
        bool updatedWord = false;
        int currentScore = 0;
        for (int x = 0; x < TableSize; x++)
        {
            if (TableState[x, y].CurrentCard != null)
            {
                if (ModifiedHolders.Contains(TableState[x, y]))
                {
                    updatedWord = true;
                }
                currentScore += TableState[x, y].CurrentCard.Points;
                currentWord += TableState[x, y].CurrentCard.Letter.ToString();
            }
            else
            {
                if (currentWord.Length > 1)
                {
                    words.Add(currentWord);
                    if (updatedWord)
                    {
                        totalScore += currentScore;
                    }
                    currentWord = "";
                    updatedWord = false;
                    currentScore = 0;
                }
                else
                {
                    currentWord = "";
                    updatedWord = false;
                    currentScore = 0;
                }
            }
        }
        // A run that reaches the row's last cell has no empty cell after it, so it is flushed
        // here.
        if (currentWord.Length > 1)
        {
            words.Add(currentWord);
            if (updatedWord)
            {
                totalScore += currentScore;
            }
        }
        foreach (var word in words)
        {
            bool wordValid = WordBankManager.Instance.CheckWord(word);
            Debug.Log(word + " is " + wordValid);
            if (!wordValid)
            {
                return -1;
            }
        }
        return totalScore;
    }
    /// <summary>
    /// Same run scan as CheckTableRow, down column x from top to bottom.
    /// </summary>
    public int CheckTableColumn(int x)
    {
        int totalScore = 0;
        string r = "COL " + x + " ";
        for (int y = 0; y < TableSize; y++)
        {
            if (TableState[x, y].CurrentCard != null)
            {
                r += TableState[x, y].CurrentCard.Letter.ToString() + " ";
            }
            else
            {
                r += "_ ";
            }
        }

        List<string> words = new List<string>();
        string currentWord = "";
        bool updatedWord = false;
        int currentScore = 0;
        for (int y = 0; y < TableSize; y++)
        {
            if (TableState[x, y].CurrentCard != null)
            {
                if (ModifiedHolders.Contains(TableState[x, y]))
                {
                    updatedWord = true;
                }
                currentScore += TableState[x, y].CurrentCard.Points;
                currentWord += TableState[x, y].CurrentCard.Letter.ToString();
            }
            else
            {
                if (currentWord.Length > 1)
                {
                    words.Add(currentWord);
                    if (updatedWord)
                    {
                        totalScore += currentScore;
                    }
                    currentWord = "";
                    updatedWord = false;
                    currentScore = 0;
                }
                else
                {
                    currentWord = "";
                    updatedWord = false;
                    currentScore = 0;
                }
            }
        }
        if (currentWord.Length > 1)
        {
            words.Add(currentWord);
            if (updatedWord)
            {
                totalScore += currentScore;
            }
        }

        foreach (var word in words)
        {
            bool wordValid = WordBankManager.Instance.CheckWord(word);
            Debug.Log(word + " is " + wordValid);
            if (!wordValid)
            {
                return -1;
            }
        }
        return totalScore;
    }
    /// <summary>
    /// Order matters here. The scroll view is centred on ModifiedHolders, so that must happen
    /// before Clear, and IsMoveValid has already added the score.
    /// </summary>
    public void CheckTable()
    {

        if(IsMoveValid())
        {
            foreach(TileHolder t in ModifiedHolders)
            {
                t.FixLetter();
            }
            MoveScrollViewToAverageModifiedPositions();

            ModifiedHolders.Clear();
            TileManager.Instance.FillHandCards();
        }
        else
        {
            Debug.LogError("INVALID MOVE");
        }

    }
    [ContextMenu("Move Scrollview")]
    public void DEBUG_MoveScroll()
    {
        MoveScrollView(DEBUG_TileHolder.position);
    }
    /// <summary>
    /// Shifts the content by the offset between the target and the viewport centre, so the target
    /// ends up at the centre. For example, target (10,0), centre (0,0) and content at (5,5) send
    /// the content to (-5,5). Any running tween on the content is cancelled first so two moves do
    /// not compete.
    /// </summary>
    public void MoveScrollView(Vector3 t)
    {
        Vector3 diff = t - scrollviewCenter.position;
        Vector3 pos = scrollviewContent.transform.position - diff;

        LeanTween.cancel(scrollviewContent.gameObject);
        LeanTween.move(scrollviewContent.gameObject, pos, 0.5f).setEase(LeanTweenType.easeInOutSine);

    }
    /// <summary>
    /// Averages the world x and y of the new tiles, so holders at x 0 and 4 give 2; z is taken from
    /// the content.
    /// </summary>
    public void MoveScrollViewToAverageModifiedPositions()
    {
        if(ModifiedHolders.Count == 0)
        {
            return;
        }
        float avX = 0;
        float avY = 0;
        for (int i = 0; i < ModifiedHolders.Count; i++)
        {
            avX += ModifiedHolders[i].transform.position.x;
            avY += ModifiedHolders[i].transform.position.y;
        }
        avX /= ModifiedHolders.Count;
        avY /= ModifiedHolders.Count;

        MoveScrollView(new Vector3(avX,avY,scrollviewContent.position.z));

    }

}
