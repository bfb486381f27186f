/*
 * Keeps a list of tiles that can be sorted with Tile.CompareByValue. GetCardHandName logs an error
 * and returns FOUR_LETTERS, and the Space key logs that result.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileWord : MonoBehaviour
{
    public List<Tile> CardsInHand = new List<Tile>();
    [ContextMenu("Sort Hand")]
    public void SortHand()
    {
        CardsInHand.Sort(Tile.CompareByValue);
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            CardHandName n = GetCardHandName();
            Debug.Log("Hand : " + n);
        }
    }
    public CardHandName HandName
    {
        get { return GetCardHandName(); }
    }
    /// <summary>
    /// The integer value of the HandName enum.
    /// </summary>
    public int HandValue
    {
        get { return (int)HandName; }
    }

    public CardHandName GetCardHandName()
    {
        Debug.LogError("TODO : Check word : ");
        return CardHandName.FOUR_LETTERS;
    }
}
