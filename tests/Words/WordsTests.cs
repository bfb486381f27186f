/*
 * Builds two word-game scenes in code and drives them the way a player would, checking the results
 * against words_scrabble.txt from the test's Resources folder. Solitaire sets up a word bank, a
 * three-tile deck display and an eight-letter grid with score widgets for ScrabbleSolitaire. Board
 * sets up a camera, a 9x9 board of 100-unit cells inside a scroll view, a seven-cell hand, a deck,
 * a discard pile and a word TileSet, and can fix letters on the board. Drag replays a finger's
 * pointer events on a tile, and Play deals chosen letters from the deck onto chosen cells, so each
 * test can set up exact positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WordsTests : HostTest
{
	/// <summary>
	/// The word list is read once for the class, and expected words and counts are checked against
	/// it.
	/// </summary>
	static readonly string[] Dictionary = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "words_scrabble.txt"));

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		// The GameObject is created with a RectTransform already, so asking for RectTransform
		// returns that component instead of adding a second one.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// Scrabble solitaire: word bank, deck display, 8-letter grid, HUD.
	static ScrabbleSolitaire Solitaire()
	{
		ScrabbleSolitaire s = null;
		Host.LoadScene(() =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
			Add<WordBankManager>("WordBank", canvas);
			var deck = Add<UIDeckDisplayer>("Deck", canvas);
			// The deck display gets three tile slots, matching the three draws that empty it in
			// Decks_WhenEmpty.
			for (int i = 0; i < 3; i++) deck.TileDisplayers.Add(Add<UIDeckLetterDisplayer>("DeckTile", deck.transform));
			deck.RemainingCountDisplayer = Add<Text>("Remaining", deck.transform);
			s = Add<ScrabbleSolitaire>("Game", canvas);
			s.LetterGridParent = Add<RectTransform>("Grid", s.transform);
			for (int i = 0; i < 8; i++)
			{
				// The eight grid letters are laid out 100 units apart along x.
				var l = Add<UILetterDisplayer>("Letter", s.LetterGridParent, i * 100);
				l.LetterGO = Add<RectTransform>("LetterGO", l.transform).gameObject;
				l.HighlightGO = Add<Image>("Highlight", l.LetterGO.transform).gameObject;
				l.BackgroundImage = Add<Image>("Background", l.LetterGO.transform);
				l.BackgroundShadow = l.BackgroundImage.gameObject.AddComponent<Shadow>();
				l.LetterDisplayer = Add<Text>("Letter", l.LetterGO.transform);
				l.ValueDisplayer = Add<Text>("Value", l.LetterGO.transform);
			}
			s.LevelSlider = Add<Slider>("Level", s.transform);
			// A maximum of 1000 keeps the slider from capping the small word scores that W1 reads
			// back from it.
			s.LevelSlider.maxValue = 1000;
			s.CurrentScoreDisplayer = Add<Text>("Score", s.transform);
			s.CurrentWordDisplayer = Add<Text>("Word", s.transform);
			s.CurrentWordScoreDisplayer = Add<Text>("WordScore", s.transform);
			s.ValidateButton = Add<Button>("Validate", s.transform);
			s.ValidateButtonImage = s.ValidateButton.gameObject.AddComponent<Image>();
			s.ValidateHighlightGO = Add<Image>("ValidateHighlight", s.ValidateButton.transform).gameObject;
		});
		// One step runs the scene's start-up code so the grid and deck are filled before the test
		// reads them.
		Host.Step();
		return s;
	}

	static Tile NewTile(Transform parent)
	{
		var t = Add<Tile>("Tile", parent);
		t.FrontCardRaycastTarget = Add<Image>("Front", t.transform);
		t.FrontCardRaycastTarget.gameObject.AddComponent<Shadow>();
		t.ValueDisplayer = Add<Text>("Value", t.transform);
		t.PointsDisplayer = Add<Text>("Points", t.transform);
		t.HighlightGO = Add<Image>("Highlight", t.transform).gameObject;
		return t;
	}

	// The letter board: 9x9 board in a scroll view, 7-tile hand, deck, discard pile, a word set; given letters "xyL".
	static TileManager Board(string given = "")
	{
		TileManager m = null;
		Host.LoadScene(() =>
		{
			// The main camera is placed at z = −10 looking at the canvas.
			new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
			var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
			Add<WordBankManager>("WordBank", canvas);
			m = Add<TileManager>("TileManager", canvas);
			m.ScoreDisplayer = Add<Text>("Score", canvas);
			m.TileModel = NewTile(canvas);
			m.TileModel.gameObject.SetActive(false);
			m.CurrentDeck = Add<TileDeck>("Deck", canvas, 800, -1100);
			m.CurrentDeck.RemainingTilesDisplayer = Add<Text>("Remaining", m.CurrentDeck.transform);
			m.CurrentDeck.DeckStackAppearance = m.CurrentDeck.gameObject.AddComponent<Shadow>();
			m.HandCards = Add<TileSet>("Hand", canvas, 0, -1100);
			for (int i = 0; i < 7; i++)
			{
				var h = Add<TileHolder>("HandCell", m.HandCards.transform, i * 100);
				h.Draggable = true;
				m.HandCards.CardHolders.Add(h);
			}
			var table = Add<TileTable>("Table", canvas);
			// The scroll view centre at (400, −400) is the position of cell (4, 4), so a word
			// around the middle is already centred.
			table.scrollviewCenter = Add<RectTransform>("Center", canvas, 400, -400);
			table.scrollviewContent = Add<RectTransform>("Content", canvas);
			m.TableCards = Add<TileSet>("Board", table.scrollviewContent);
			for (int i = 0; i < 81; i++)
			{
				// Cell i sits at column i % 9 and row i / 9, 100 units apart with rows going down:
				// i = 40 is (4, 4) at (400, −400).
				var h = Add<TileHolder>("Cell", m.TableCards.transform, i % 9 * 100, -(i / 9) * 100);
				h.Draggable = h.Replaceable = true;
				table.Tiles.Add(h);
				m.TableCards.CardHolders.Add(h);
			}
			foreach (string g in given.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				// A given tile "xyL" goes to cell x + 9y, so "44S" fills index 40 with S.
				var h = table.Tiles[g[0] - '0' + (g[1] - '0') * 9];
				var t = NewTile(h.transform);
				t.Letter = g[2];
				// Every given tile is worth 1 point and is wired both ways, holder to tile and
				// tile to holder.
				t.Points = 1;
				t.ParentHolder = h;
				h.CurrentCard = t;
			}
			Add<DiscardPile>("Discard", canvas, 900, -1100);
			var word = Add<TileSet>("Word", canvas, 0, -1300);
			word.Model = Add<TileHolder>("WordCell", canvas);
			((RectTransform)word.Model.transform).sizeDelta = new Vector2(150, 150);
			word.Model.gameObject.SetActive(false);
		});
		// One second lets the deal into the hand finish before the test starts.
		Host.Run(1);
		return m;
	}

	/// <summary>
	/// TableState is indexed [x, y] in the same column and row order as the "xy" move codes.
	/// </summary>
	static TileHolder Cell(int x, int y) => TileTable.Instance.TableState[x, y];
	static DiscardPile Pile => UnityEngine.Object.FindObjectOfType<DiscardPile>();
	static string DeckCount => TileManager.Instance.CurrentDeck.RemainingTilesDisplayer.text;

	// A finger drags the tile and releases it over the target (null: over nothing).
	static void Drag(Tile t, IDropHandler onto)
	{
		var e = new PointerEventData(null) { position = new Vector2(540, 960) };
		t.OnPointerDown(e);
		t.OnBeginDrag(e);
		// dragging is set before OnDrag, and OnDrop on the target comes before OnEndDrag, so the
		// tile can see it was dropped somewhere.
		e.dragging = true;
		t.OnDrag(e);
		onto?.OnDrop(e);
		t.OnEndDrag(e);
	}

	// Moves "xyL": the hand is discarded, dealt these letters from the deck, each dragged to its cell.
	static void Play(string moves)
	{
		var hand = TileManager.Instance.HandCards;
		// Discarding first frees every hand cell, so the dealt letters fill cells 0, 1, … in move
		// order.
		hand.DiscardAll(Pile.transform);
		var ms = moves.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < ms.Length; i++)
		{
			// GetTileWithLetter takes the tile from the deck, so each move uses up one deck tile
			// of that letter.
			hand.CardHolders[i].SetCard(TileManager.Instance.CurrentDeck.GetTileWithLetter(ms[i][2]));
			Drag(hand.CardHolders[i].CurrentCard, Cell(ms[i][0] - '0', ms[i][1] - '0'));
		}
		// One second lets the moved tiles finish settling before CheckTable runs.
		Host.Run(1);
	}

	[Fact]
	public void W1_ScrabbleSolitaire_TapWordValidateClearAndDraw()
	{
		var s = Solitaire();
		var deck = UIDeckDisplayer.Instance;
		// After 2 s the grid shows 5 letters and the deck display reads 2 left, with two of its
		// three slots shown.
		Host.Run(2);
		var shown = s.LetterGrid.Where(l => l.IsSet).ToList();
		Assert.Equal(5, shown.Count);
		Assert.All(shown, l => Assert.Equal(Vector3.one, l.LetterGO.transform.localScale));
		Assert.Equal("2", deck.RemainingCountDisplayer.text);
		Assert.Equal(2, deck.TileDisplayers.Count(d => d.gameObject.activeSelf));

		// Arrange yields ordered picks of 2 to 5 distinct letters in increasing length, so Last
		// takes the final dictionary word among the longest lengths found.
		var word = Enumerable.Range(2, 4).SelectMany(n => Arrange(shown, n))
			.Where(w => Dictionary.Contains(string.Concat(w.Select(l => l.DisplayedLetter.Letter)).ToLower())).Last();
		string text = string.Concat(word.Select(l => l.DisplayedLetter.Letter));
		word[0].ToggleSelection();
		// A one-letter selection is refused: no score text, Validate is disabled, and the
		// selection is kept.
		s.ValidateWord(); // not a word: not scored, nothing validated
		Assert.True(s.CurrentWordScoreDisplayer.text == "" && !s.ValidateButton.interactable && s.SelectedLetters.Count == 1);
		word[0].ToggleSelection();
		Assert.Empty(s.SelectedLetters);
		foreach (var l in word) l.ToggleSelection();
		Host.Run(1);
		// The expected score is looked up by word length in this fixed table.
		int score = new[] { 0, 0, 14, 21, 56, 126 }[word.Count];
		Assert.Equal(text, s.CurrentWordDisplayer.text);
		Assert.True(s.ValidateButton.interactable);
		Assert.Equal("+" + score, s.CurrentWordScoreDisplayer.text);

		var before = word.Select(l => l.DisplayedLetter).ToList();
		// The displayed word loses its last letter within 0.25 s; after 3 s more every letter is
		// back at full scale with new tiles.
		s.ValidateWord(); // the word is eaten letter by letter, each new tile shrinks away and comes back
		Assert.Equal(text, s.CurrentWordDisplayer.text);
		Host.Run(0.25f);
		Assert.Equal(text[..^1], s.CurrentWordDisplayer.text);
		Host.Run(3);
		Assert.All(word, l => Assert.Equal(Vector3.one, l.LetterGO.transform.localScale));
		Assert.Equal(score, s.LevelSlider.value);
		Assert.Equal(score.ToString(), s.CurrentScoreDisplayer.text);
		// Validated letters are replaced, so the tiles shown differ from the ones before.
		Assert.NotEqual(before, word.Select(l => l.DisplayedLetter));
		Assert.Equal("", s.CurrentWordDisplayer.text);
		Assert.False(s.ValidateButton.interactable);

		shown[0].ToggleSelection();
		s.ClearSelection();
		Assert.True(s.SelectedLetters.Count == 0 && !shown[0].Selected && s.CurrentWordDisplayer.text == "");

		// A draw sets a sixth letter and lowers the deck count from 2 to 1.
		deck.TryDrawLetter();
		Assert.Equal(6, s.LetterGrid.Count(l => l.IsSet));
		Assert.Equal("1", deck.RemainingCountDisplayer.text);
		Assert.Equal(1, deck.TileDisplayers.Count(d => d.gameObject.activeSelf));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Builds every ordering of n distinct items from the list by choosing a first item and
	/// recursing on the rest: 5 letters with n = 2 give 20 pairs.
	/// </summary>
	static IEnumerable<List<UILetterDisplayer>> Arrange(List<UILetterDisplayer> from, int n) => n == 0
		? new[] { new List<UILetterDisplayer>() }
		: from.SelectMany(l => Arrange(from.Where(o => o != l).ToList(), n - 1).Select(r => r.Prepend(l).ToList()));

	[Fact]
	public void W2_WordBank_LoadsTheDictionaryGivesRandomWordsAndScrabbleLetters()
	{
		Solitaire();
		var bank = WordBankManager.Instance;
		// The bank must hold every line of the file.
		Assert.Equal(Dictionary.Length, bank.m_WordBank.Count);
		for (int i = 0; i < 20; i++) Assert.Contains(bank.GetRandomWord(), Dictionary);
		// Before KeepOnlyWordOfLength the fixed-length list is empty, and "error" is returned.
		Assert.Equal("error", bank.GetRandomWordFixedLength());
		bank.KeepOnlyWordOfLength(4);
		Assert.Equal(Dictionary.Count(w => w.Length == 4), bank.m_WordBankShorten.Count);
		for (int i = 0; i < 20; i++) Assert.Equal(4, bank.GetRandomWordFixedLength().Length);

		// Among 9800 letters, E must appear 1050 to 1350 times and Z 50 to 150 times. Points are
		// checked as E 1, D 2 and Q 10.
		var letters = Enumerable.Range(0, 9800).Select(_ => bank.RandomScrabbleLetter).ToList();
		Assert.InRange(letters.Count(l => l.Letter == 'E'), 1050, 1350);
		Assert.InRange(letters.Count(l => l.Letter == 'Z'), 50, 150);
		Assert.Equal(new[] { 1, 2, 10 }, new[] { 'E', 'D', 'Q' }.Select(c => letters.First(l => l.Letter == c).Points));
	}

	[Fact]
	public void WordBank_CheckWord_IgnoresCaseRefusesOneLetterAndUnknownWords()
	{
		Solitaire();
		var bank = WordBankManager.Instance;
		// The check ignores case but refuses one-letter words even when they are in the bank, as
		// well as unknown words and the empty string.
		Assert.True(bank.CheckWord("cat") && bank.CheckWord("CAT") && bank.CheckWord("Cat"));
		bank.m_WordBank.Add("a");
		Assert.False(bank.CheckWord("a"));
		Assert.False(bank.CheckWord("tc"));
		Assert.False(bank.CheckWord(""));
		bank.m_WordBank.Clear();
		// An empty bank gives "error" instead of a word.
		Assert.Equal("error", bank.GetRandomWord());
	}

	[Fact]
	public void W3_LetterBoard_DragSwapDiscardCheckTableAndTap()
	{
		var m = Board("44S");
		var hand = m.HandCards.CardHolders;
		Assert.All(hand, h => Assert.True(h.CurrentCard && h.CurrentCard.gameObject.activeSelf));
		// With the hand dealt, the deck shows 91 left; discarding one draws a replacement, leaving
		// 90.
		Assert.Equal("91", DeckCount);

		var old = hand[6].CurrentCard;
		Drag(old, Pile);
		Assert.True(hand[6].CurrentCard && hand[6].CurrentCard != old);
		Assert.Equal("90", DeckCount);

		var tiles = hand.Select(h => h.CurrentCard).ToList();
		// The first ordered pair of hand letters that forms a dictionary word.
		var (a, b) = tiles.SelectMany(x => tiles.Where(y => y != x).Select(y => (x, y)))
			.First(p => Dictionary.Contains(("" + p.x.Letter + p.y.Letter).ToLower()));
		TileHolder ha = a.ParentHolder, hb = b.ParentHolder;
		// Dragging to (0, 0) and back to its cell sets up the swap that follows.
		Drag(a, Cell(0, 0));
		Drag(a, ha);
		var given = Cell(4, 4).CurrentCard;
		Drag(a, Cell(4, 4)); // onto the holder of a board tile: the two switch
		Assert.Same(a, Cell(4, 4).CurrentCard);
		Assert.Same(given, ha.CurrentCard);
		// Dropping b on an empty cell moves it there and leaves its hand cell empty.
		Drag(b, Cell(5, 4));
		Assert.Same(b, Cell(5, 4).CurrentCard);
		Assert.Null(hb.CurrentCard);
		Host.Run(1);

		// The accepted word makes its cells non-draggable, scores the sum of its points, refills
		// the one empty hand cell (89 left) and centres the view between the two cells.
		TileTable.Instance.CheckTable();
		Host.Run(1);
		Assert.False(Cell(4, 4).Draggable || Cell(5, 4).Draggable);
		Assert.Equal((a.Points + b.Points).ToString(), m.ScoreDisplayer.text);
		Assert.True(hb.CurrentCard);
		Assert.Equal("89", DeckCount);
		var mid = (Cell(4, 4).transform.position + Cell(5, 4).transform.position) / 2;
		Assert.True(Vector3.Distance(TileTable.Instance.scrollviewCenter.position, new Vector3(mid.x, mid.y, 0)) < 0.01f);

		Tile c = hand[0].CurrentCard, d = hand[1].CurrentCard;
		// Selecting d and then a board tile from an accepted word changes nothing. Selecting c
		// then swaps d onto c's cell, discards c and refills the hand, which draws two tiles to
		// reach 87.
		Drag(c, Cell(4, 6));
		d.ToggleSelection();
		a.ToggleSelection();
		Assert.Equal((a, d), (Cell(4, 4).CurrentCard, hand[1].CurrentCard));
		c.ToggleSelection();
		Host.Run(1);
		Assert.Same(d, Cell(4, 6).CurrentCard);
		Assert.Contains(Cell(4, 6), TileTable.Instance.ModifiedHolders);
		Assert.False(c.gameObject.activeSelf);
		Assert.All(hand, h => Assert.True(h.CurrentCard));
		Assert.Equal("87", DeckCount);
		Tile e = hand[2].CurrentCard;
		// A selected hand tile can also be put down through ApplySelectedCard on the target
		// holder.
		e.ToggleSelection();
		Cell(4, 7).ApplySelectedCard();
		Assert.Same(e, Cell(4, 7).CurrentCard);
		Tile f = hand[3].CurrentCard;
		Drag(f, e); // a hand tile dropped onto a new board tile replaces it, and the hand is refilled
		Host.Run(1);
		Assert.Same(f, Cell(4, 7).CurrentCard);
		Assert.False(e.gameObject.activeSelf);
		Assert.True(hand[3].CurrentCard && hand[3].CurrentCard != e && !hand[3].Replaceable);
		// Two more tiles drawn after e's and f's moves bring the deck to 85.
		Assert.Equal("85", DeckCount);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Each case gives fixed letters "xyL", moves and whether CheckTable must accept them. For
	/// example, 44A 54T with 34C 64S forms CATS in one row, while 44A alone with 34C 64S leaves a
	/// gap at 54.
	/// </summary>
	[Theory]
	[InlineData("", "34A 44T", true)]
	[InlineData("44A", "34C 54T", true)]
	[InlineData("44A", "43C 45T", true)]
	[InlineData("44A 54T", "34C 64S", true)]
	[InlineData("44A 45T", "43C 46S", true)]
	[InlineData("44A", "34C 64S", false)]
	[InlineData("44A", "", false)]
	[InlineData("", "33C 44A", false)]
	[InlineData("", "34C 54T", false)]
	[InlineData("", "43C 45T", false)]
	[InlineData("", "24A 54T", false)]
	[InlineData("", "42A 45T", false)]
	[InlineData("34A 54T", "24T 44S 64E", false)]
	[InlineData("43A 45T", "42T 44S 46E", false)]
	[InlineData("", "34T 44C", false)]
	[InlineData("", "43T 44C", false)]
	public void LetterBoard_CheckTable_OneLineOneFilledGapDictionaryWords(string given, string moves, bool accepted)
	{
		var m = Board(given);
		Play(moves);
		TileTable.Instance.CheckTable();
		var placed = moves.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => Cell(p[0] - '0', p[1] - '0')).ToList();
		// An accepted move scores the sum of points of all tiles on the board, given tiles
		// included.
		int score = TileTable.Instance.Tiles.Where(h => h.CurrentCard).Sum(h => h.CurrentCard.Points);
		Assert.All(placed, h => Assert.Equal(!accepted, h.Draggable));
		Assert.Equal(accepted ? score.ToString() : "0", m.ScoreDisplayer.text);
		Assert.Equal(accepted, m.HandCards.CardHolders.All(h => h.CurrentCard));
	}

	[Fact]
	public void Decks_WhenEmpty_RefuseTheDraw()
	{
		var s = Solitaire();
		// The third draw is refused: 5 + 2 = 7 letters set, 0 left, and no deck slot shown.
		for (int i = 0; i < 3; i++) UIDeckDisplayer.Instance.TryDrawLetter();
		Assert.Equal(7, s.LetterGrid.Count(l => l.IsSet));
		Assert.Equal("0", UIDeckDisplayer.Instance.RemainingCountDisplayer.text);
		Assert.All(UIDeckDisplayer.Instance.TileDisplayers, d => Assert.False(d.gameObject.activeSelf));

		var m = Board();
		var hand = m.HandCards.CardHolders;
		// 91 discards, cycling through the hand, empty the deck while every hand cell is refilled.
		for (int i = 0; i < 91; i++) Drag(hand[i % 7].CurrentCard, Pile);
		Assert.Equal("0", DeckCount);
		Assert.All(hand, h => Assert.True(h.CurrentCard));
		// One more discard with an empty deck must leave the cell empty, and DrawCard and
		// FillHandCards must add nothing.
		Drag(hand[0].CurrentCard, Pile);
		Assert.Null(hand[0].CurrentCard);
		Assert.Null(m.CurrentDeck.DrawCard());
		m.FillHandCards();
		Assert.Null(hand[0].CurrentCard);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void W4_TileSetHelpers_InitializeDynamicSortSetDiscardAll()
	{
		var m = Board();
		var hand = m.HandCards;
		// After sorting, the hand's letters read in alphabetical order, and each tile must sit on
		// its holder after one second.
		string sorted = string.Concat(hand.CurrentWord.OrderBy(c => c));
		hand.SortSet();
		Host.Run(1);
		Assert.Equal(sorted, hand.CurrentWord);
		Assert.All(hand.CardHolders, h => Assert.True(Vector3.Distance(h.transform.position, h.CurrentCard.transform.position) < 0.01f));

		var tiles = hand.CardHolders.Select(h => h.CurrentCard).ToList();
		// After DiscardAll, every hand cell is empty and every tile is inactive under the discard
		// pile.
		hand.DiscardAll(Pile.transform);
		Host.Run(1);
		Assert.All(hand.CardHolders, h => Assert.Null(h.CurrentCard));
		Assert.All(tiles, t => Assert.False(t.gameObject.activeSelf || t.transform.parent != Pile.transform));

		var row = GameObject.Find("Word").GetComponent<TileSet>();
		// The copy shares the row's parent and its 150-wide model, so both sets build from the
		// same template.
		var column = UnityEngine.Object.Instantiate(row, row.transform.parent);
		row.InitializeDynamic(4, false);
		column.InitializeDynamic(3, true);
		Host.Step();
		var xs = row.CardHolders.Select(h => h.transform.position).ToList();
		var ys = column.CardHolders.Select(h => h.transform.position).ToList();
		Assert.Equal(new[] { 4, 3 }, new[] { xs.Count, ys.Count });
		// A row of 4 steps +155 in x and a column of 3 steps −155 in y between neighbouring
		// holders.
		Assert.All(xs.Skip(1).Zip(xs), p => Assert.Equal(new Vector3(155, 0, 0), p.First - p.Second));
		Assert.All(ys.Skip(1).Zip(ys), p => Assert.Equal(new Vector3(0, -155, 0), p.First - p.Second));
	}
}
