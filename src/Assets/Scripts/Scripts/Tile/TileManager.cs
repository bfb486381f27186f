/*
 * Runs one round of the letter board. On start it builds and shuffles the deck, fills the hand and
 * shows a zero score. When a hand holder and a table holder are both selected,
 * TrySendHandCardToTable moves the hand tile to the table and discards any tile it replaces. It
 * then records that holder with TileTable, clears both selections and draws into the hand again.
 * The score is kept here and written to its text on each change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the letter board game : the deck, the hand, the table and the score
/// </summary>
public class TileManager : MonoBehaviour
{
    public static TileManager Instance;

    public GameplayMode GAMEPLAY = GameplayMode.REPLACE_LETTERS;

    [Header("Tiles")]
    public Tile TileModel;
    public TileDeck CurrentDeck;
    public TileSet HandCards;
    public TileSet TableCards;

    [Header("Animation")]
    public float CardMoveAnimationSpeed = 0.25f;
    public LeanTweenType CardMoveAnimationEase = LeanTweenType.easeOutExpo;

    [Header("Score")]
    public Text ScoreDisplayer;
    private int m_CurrentScore = 0;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The deck must be built before it is shuffled, and both must happen before the hand draws
        // from it.
        CurrentDeck.InitDeck();
        CurrentDeck.ShuffleDeck();
        FillHandCards();
        // Adding zero writes the starting score to the text.
        AddScore(0);
    }

    // fills every empty hand holder from the deck, as long as it has tiles
    public void FillHandCards()
    {
        foreach (TileHolder h in HandCards.CardHolders)
        {
            if (h.CurrentCard == null)
            {
                if (CurrentDeck.CardsInDeck.Count == 0)
                {
                    Debug.Log("Deck is empty : hand not filled");
                    // Returning rather than continuing also leaves any later empty holders empty,
                    // but with an empty deck nothing more could be drawn anyway.
                    return;
                }
                h.SetCard(CurrentDeck.DrawCard());
            }
        }
    }

    // the selected hand tile replaces the selected table tile (or fills the selected table holder)
    public void TrySendHandCardToTable()
    {
        TileHolder hand = HandCards.SelectedCardHolder;
        TileHolder table = TableCards.SelectedCardHolder;
        // && binds tighter than ||, so an occupied table holder blocks the move only when it is
        // not Draggable; an empty table holder is always accepted.
        if (hand == null || table == null || hand.CurrentCard == null || table.CurrentCard != null && !table.Draggable)
        {
            return;
        }

        // The old tile and the holder are unlinked both ways before the tile is discarded, so the
        // holder no longer refers to it when the hand tile arrives.
        if (table.CurrentCard != null)
        {
            Tile replaced = table.CurrentCard;
            table.CurrentCard = null;
            replaced.ParentHolder = null;
            replaced.Discard();
        }
        hand.MoveCard(table);
        table.Updated = true;

        if (TileTable.Instance != null && TileTable.Instance.Tiles.Contains(table))
        {
            // This check keeps each holder in ModifiedHolders at most once, however many times it
            // is replaced.
            if (!TileTable.Instance.ModifiedHolders.Contains(table))
            {
                TileTable.Instance.ModifiedHolders.Add(table);
            }
            TileTable.Instance.PrintTable();
        }

        // Both selections are cleared, so the next move needs a fresh pair.
        HandCards.ClearSelection();
        TableCards.ClearSelection();
        FillHandCards();
    }

    public void AddScore(int n)
    {
        m_CurrentScore += n;
        ScoreDisplayer.text = m_CurrentScore.ToString();
    }
}
