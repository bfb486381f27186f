/*
 * A line of TileHolders, such as a hand, read in list order as one word and one point total.
 * InitializeDynamic can build the line at runtime by cloning Model into a horizontal or vertical
 * layout group. The set can refill empty holders from a TileDeck, sort tiles by letter, discard
 * all of them, and track a selected holder. Holders report selection through ParentSet, which
 * Awake assigns only to holders already in CardHolders at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TileSet : MonoBehaviour
{
    public List<TileHolder> CardHolders = new List<TileHolder>();
    [Header("Hand Settings")]
    public bool OnlyOneSelected = true;
    public TileHolder Model;
    public TileHolder SelectedCardHolder;
    public int LetterCount;
    public bool Vertical;

    /// <summary>
    /// Empty holders are skipped, so the gaps close up: holders holding A, nothing, B give "AB"; an
    /// empty set gives "".
    /// </summary>
    public string CurrentWord
    {
        get
        {
            string w = "";
            for (int i = 0; i < CardHolders.Count; i++)
            {
                if (CardHolders[i].CurrentCard != null)
                {
                    w += CardHolders[i].CurrentCard.Letter.ToString();
                }
            }

            return w;
        }
    }

    /// <summary>
    /// Sums Points over occupied holders only; an empty set scores 0.
    /// </summary>
    public int CurrentScore
    {
        get
        {
            int s = 0;
            for (int i = 0; i < CardHolders.Count; i++)
            {
                if (CardHolders[i].CurrentCard != null)
                {
                    s += CardHolders[i].CurrentCard.Points;
                }

            }
            return s;
        }
    }

    void Awake()
    {
        foreach (var h in CardHolders)
        {
            h.ParentSet = this;
        }
    }

    void Start()
    {

    }

    [ContextMenu("DEBUG Init Dynamic")]
    public void Debug_InitDynamic()
    {
        InitializeDynamic(LetterCount,Vertical);
    }
    /// <summary>
    /// Sizes the rect to 160 units per letter along the chosen axis, with spacing 5 and child sizes
    /// left alone. It sets the pivot to 0.5/letterCount along that axis. For 5 letters the rect is
    /// 800 long and the pivot is 0.1, or 80 units, about the centre of the first cell. New holders
    /// are appended to any already in the list.
    /// </summary>
    public void InitializeDynamic(int letterCount,bool vertical)
    {
        Vertical = vertical;
        if(vertical)
        {
            GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 160f * letterCount);
            VerticalLayoutGroup l = gameObject.AddComponent<VerticalLayoutGroup>();
            l.childAlignment = TextAnchor.MiddleCenter;
            l.childForceExpandHeight = false;
            l.childForceExpandWidth = false;
            l.childControlHeight = false;
            l.childControlWidth = false;
            l.spacing = 5;
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f/ letterCount);
        }
        else
        {
            GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 160f * letterCount);

            HorizontalLayoutGroup l = gameObject.AddComponent<HorizontalLayoutGroup>();
            l.childAlignment = TextAnchor.MiddleCenter;
            l.childForceExpandHeight = false;
            l.childForceExpandWidth = false;
            l.childControlHeight = false;
            l.childControlWidth = false;
            l.spacing = 5;
            GetComponent<RectTransform>().pivot = new Vector2(0.5f / letterCount, 0.5f);
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }
        for (int i = 0; i < letterCount; i++)
        {
            var newCell = Instantiate(Model, transform);
            // Each clone is activated, so the Model template can stay inactive in the scene.
            newCell.gameObject.SetActive(true);
            CardHolders.Add(newCell);
        }
    }
    void Update()
    {

    }
    [ContextMenu("Sort Set")]
    public void SortSet()
    {
        List<Tile> cards = new List<Tile>();
        foreach (TileHolder c in CardHolders)
        {
            if(c.CurrentCard != null)
            {
                cards.Add(c.CurrentCard);
                c.CurrentCard = null;
            }
        }

        int max = cards.Count;
        for (int i=0; i< max; i++)
        {
            Tile lowest = cards[0];
            for (int j = 1; j < cards.Count; j++)
            {
                if (cards[j].Letter < lowest.Letter)
                {
                    lowest = cards[j];
                }
            }
            cards.Remove(lowest);
            CardHolders[i].SetCard(lowest);
        }
    }
    public void DiscardAll(Transform discardPosition)
    {
        foreach (TileHolder c in CardHolders)
        {
            if (c.CurrentCard != null)
            {
                c.DiscardCard(discardPosition);
            }
        }
    }
    /// <summary>
    /// Draws one card per empty holder. If DrawCard returns null, SetCard logs the problem and that
    /// holder stays empty.
    /// </summary>
    public void FillCardSet(TileDeck d)
    {
        foreach (TileHolder c in CardHolders)
        {
            if (c.CurrentCard == null)
            {
                c.SetCard(d.DrawCard());
            }
        }
    }
    /// <summary>
    /// Holders outside this set are rejected. With OnlyOneSelected set, every other holder's tile
    /// is deselected and this holder is recorded; in either mode TileManager is then asked to try
    /// sending a hand tile to the table.
    /// </summary>
    public void ApplyCardHolderSelection(TileHolder c)
    {
        if (!CardHolders.Contains(c))
        {
            Debug.LogError("This holder is not in the set. : " + c.name);
            return;
        }
        if (OnlyOneSelected)
        {
            foreach (TileHolder ch in CardHolders)
            {
                if (ch != c)
                {
                    ch.DeselectCard();
                }
            }
            SelectedCardHolder = c;
        }
        TileManager.Instance.TrySendHandCardToTable();
    }
    /// <summary>
    /// Clears the selection whichever holder was selected before.
    /// </summary>
    public void ApplyCardDeselect(TileHolder c)
    {
        if (!CardHolders.Contains(c))
        {
            Debug.LogError("This holder is not in the set. : " + c.name);
            return;
        }
        SelectedCardHolder = null;
    }
    public void ClearSelection()
    {
        SelectedCardHolder = null;
    }
    /// <summary>
    /// Moves this set's pivot onto the other set's holder at otherIndex. With the pivot from
    /// InitializeDynamic, this lays this set's first cell over that holder.
    /// </summary>
    public void LinkSetTo(TileSet otherSet, int otherIndex, int thisIndex)
    {
        Debug.Log("Linking to : " + otherIndex);
        transform.position = otherSet.CardHolders[otherIndex].transform.position;
    }
}
