/*
 * Builds and hands out a pool of letter tiles. InitDeck clones TileManager.Instance.TileModel 98
 * times under this object, giving each clone a letter and a point value. Every clone starts
 * inactive, centred on the deck and rotated like it. DrawCard and GetTileWithLetter remove one
 * tile from the list, activate it and refresh the counter and the stack shadow. Both return null
 * with a logged error when nothing fits.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class TileDeck : MonoBehaviour {

	/// <summary>
	/// Undrawn tiles, each an inactive child of the deck until it is drawn.
	/// </summary>
	public List<Tile> CardsInDeck = new List<Tile>();

	public Shadow DeckStackAppearance;
	public Text RemainingTilesDisplayer;

	private void Start()
	{
	}

	void Update()
	{
		
	}

	public void InitDeck()
	{
		// Empties the list first, so the count starts from zero on each call.
		CardsInDeck.Clear();
		// Every block below repeats the same steps for one letter. It clones the model under the
		// deck, deactivates it, sets letter and points, adds it to the list and places it at the
		// deck's origin with the deck's rotation. After E the deck holds 12 tiles.
		for (int i = 0; i < 12; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'E';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		// A and I, nine each, bring the total to 30 tiles.
		for (int i = 0; i < 9; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'A';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 9; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'I';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		// O has eight tiles, then N, R and T have six each, for 56 tiles.
		for (int i = 0; i < 8; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'O';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 6; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'N';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 6; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'R';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 6; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'T';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		// L, S, U and D have four each, for 72 tiles; D is the first letter worth 2 points.
		for (int i = 0; i < 4; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'L';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 4; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'S';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 4; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'U';
			c.Points = 1;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 4; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'D';
			c.Points = 2;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		// G has three tiles at 2 points, then B, C, M and P have two each at 3 points, for 83
		// tiles.
		for (int i = 0; i < 3; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'G';
			c.Points = 2;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'B';
			c.Points = 3;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'C';
			c.Points = 3;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'M';
			c.Points = 3;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'P';
			c.Points = 3;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		// F, H, V, W and Y have two each at 4 points, for 93 tiles.
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'F';
			c.Points = 4;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'H';
			c.Points = 4;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'V';
			c.Points = 4;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'W';
			c.Points = 4;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		for (int i = 0; i < 2; i++)
		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'Y';
			c.Points = 4;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}

		{
			// From here on each letter has a single tile: K at 5, J and X at 8, Q and Z at 10.
			// That brings the deck to 98 tiles worth 187 points in all.
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'K';
			c.Points = 5;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}

		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'J';
			c.Points = 8;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}
		

		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'X';
			c.Points = 8;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}

		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'Q';
			c.Points = 10;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}

		{
			var c = Instantiate(TileManager.Instance.TileModel, transform);
			c.gameObject.SetActive(false);
			c.Letter = 'Z';
			c.Points = 10;
			CardsInDeck.Add(c);
			c.transform.localPosition = Vector3.zero;
			c.transform.rotation = transform.rotation;
		}

		// Shows the full count once every tile is in place.
		UpdateCardStackDisplay();
	}

	void UpdateCardStackDisplay()
	{
		RemainingTilesDisplayer.text = CardsInDeck.Count.ToString();
		// The shadow offset grows by half a unit per tile and caps at 26. A full deck of 98 gives
		// 49, capped to 26; the cap holds down to 52 tiles, and 40 tiles give 20.
		DeckStackAppearance.effectDistance = new Vector2(Mathf.Min(CardsInDeck.Count * 0.5f, 26), 0);
	}

	public void ShuffleDeck()
	{

		CardsInDeck.Shuffle();
	}

	public Tile DrawCard()
	{
		// An empty deck logs an error and returns null, so callers must handle a null tile.
		if (CardsInDeck.Count == 0)
		{
			Debug.LogError("DEck is empty! : ");
			return null;
		}


		// Picks a random index, so each draw is random whatever the list order.
		int id = UnityEngine.Random.Range(0,CardsInDeck.Count);

		var c = CardsInDeck[id];
		// Removing by reference takes out exactly this instance.
		CardsInDeck.Remove(c);
		c.gameObject.SetActive(true);
		UpdateCardStackDisplay();
		return c;
	}

	public Tile GetTileWithLetter(char c)
	{
		for (int i = 0; i < CardsInDeck.Count; i++)
		{
			// The match is exact, so a lowercase letter never matches the uppercase tiles built in
			// InitDeck. The first match in list order is taken.
			if (CardsInDeck[i].Letter == c)
			{
				var card = CardsInDeck[i];
				CardsInDeck.Remove(card);
				card.gameObject.SetActive(true);
				UpdateCardStackDisplay();
				return card;
			}
		}

		// Reached when every copy of that letter has been drawn, or when no tile has that letter.
		Debug.LogError("No tile with this letter left in the deck : " + c);
		return null;
	}

	
}
