/*
 * A draggable letter tile with a point value. Select and Deselect tween its scale and highlight
 * and notify its ParentHolder. Dragging lifts the tile to the root transform and makes it follow
 * the pointer. The static CurrentlyDragged links the dragged tile to the tile it lands on. That
 * target's OnDrop either swaps the two tiles between holders or discards itself for the dragged
 * tile, and sets Dropping so the dragged tile's OnEndDrag, which Unity's event system calls after
 * OnDrop, skips its snap-back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Tile : MonoBehaviour,
	IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerUpHandler,IPointerClickHandler,IDropHandler,
	IPointerEnterHandler,IPointerExitHandler
{
	public TileHolder ParentHolder;

	public Image FrontCardRaycastTarget;


	public float CardSelfAnimationSpeed = 0.25f;

	public int Points;
	public char Letter;

	public Text ValueDisplayer;
	public Text PointsDisplayer;

	public GameObject HighlightGO;

	/// <summary>
	/// Ids of the running scale and highlight tweens, so select, deselect and discard can cancel
	/// the previous ones first.
	/// </summary>
	int ltSelect;
	int ltAlphaHighlight;

	public bool Selected;

	public Tile(int points, char letter)
	{
		Letter = letter;
		Points = points;
	}

	void Start()
	{
		DisplayCardValue();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Uppercases for display only; Letter itself keeps its case.
	/// </summary>
	public static string GetValueText(char letter)
	{
		return char.ToUpper(letter).ToString();
	}

	[ContextMenu("Update Value Display")]
	public void DisplayCardValue()
	{
		name = "TILE "+ Letter.ToString() + " " + Points.ToString();
		ValueDisplayer.text = GetValueText(Letter);
		PointsDisplayer.text = Points.ToString();
	}

	/// <summary>
	/// Orders by character code, so uppercase letters sort before lowercase ones; fits List.Sort as
	/// a Comparison.
	/// </summary>
	public static int CompareByValue(Tile c1, Tile c2)
	{
		return c1.Letter.CompareTo(c2.Letter);
	}

	public static int CompareByPoints(Tile c1, Tile c2)
	{
		return c1.Points.CompareTo(c2.Points);
	}

	public void Select()
	{
		if (!Selected)
		{
			Debug.Log("Select : " + name);
			Selected = true;
			LeanTween.cancel(ltSelect);
			LeanTween.cancel(ltAlphaHighlight);
			ltSelect = LeanTween.scale(gameObject, Vector3.one * 1.25f, 0.25f).setEase(LeanTweenType.easeOutExpo).id;
			ltAlphaHighlight = LeanTween.alpha(HighlightGO, 1, 0.15f).id;
		
 			if (ParentHolder != null)
			{
				ParentHolder.ApplySelectedCard();	
			}
		}
	}

	public void Deselect()
	{
		if (Selected)
		{
			Debug.Log("Deselect : " + name);
			Selected = false;
			LeanTween.cancel(ltSelect);
			LeanTween.cancel(ltAlphaHighlight);
			ltSelect = LeanTween.scale(gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutExpo).id;
			ltAlphaHighlight = LeanTween.alpha(HighlightGO, 0, 0.15f).id;

			if (ParentHolder != null)
			{
				ParentHolder.ApplyDeselectedCard();
			}
		}
	}

	/// <summary>
	/// Unlike Deselect, this does not notify ParentHolder. The tile deactivates once it has shrunk
	/// to zero.
	/// </summary>
	public void Discard()
	{
		Debug.Log("Discard : " + name);
		Selected = false;
		LeanTween.cancel(ltSelect);
		LeanTween.cancel(ltAlphaHighlight);
		ltSelect = LeanTween.scale(gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeOutExpo).setOnComplete(
		(v) => {gameObject.SetActive(false);}
		
		).id;
		ltAlphaHighlight = LeanTween.alpha(HighlightGO, 0, 0.15f).id;
	}

	public void ToggleSelection()
	{
		if (Selected)
		{
			Deselect();
		} else
			Select();
	}

	public void Lock()
	{
		FrontCardRaycastTarget.GetComponent<Shadow>().enabled = false;
		LeanTween.scale(HighlightGO, Vector3.zero, 0.25f).setEase(LeanTweenType.easeInExpo);
	}

	public void DiscardAnimation()
	{
		LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
	}



	Transform originParent;


	public void OnPointerDown(PointerEventData eventData)
	{
		Debug.Log("Pointer Down ");
		// Start position that OnEndDrag returns the tile to when no drop takes place.
		beginPosition = transform.position;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// Recorded before the Draggable check so OnEndDrag can restore it.
		originParent = transform.parent;

		if (ParentHolder.Draggable)
		{



			transform.parent = transform.root;
			// Marks the source holder replaceable only when it is one of the table's holders.
			// OnDrop uses this to tell a table swap from a tile coming from elsewhere.
			ParentHolder.Replaceable = TileTable.Instance != null && TileTable.Instance.Tiles.Contains(ParentHolder);
			Dropping = false;
			// With raycasts off on the dragged tile, the pointer hits the tile underneath, which
			// then receives OnDrop.
			FrontCardRaycastTarget.raycastTarget = false;

			Debug.Log("Begin Drag ");
			LeanTween.cancel(draglt);

			CurrentlyDragged = this;

			if (TileManager.Instance.GAMEPLAY == GameplayMode.REPLACE_LETTERS)
			{
				TileManager.Instance.TableCards.ClearSelection();
			}
		}
	}

	Vector3 beginPosition;
	Vector3 dragOffset;


	public void OnDrag(PointerEventData eventData)
	{
		if (ParentHolder.Draggable)
		{
			// Follows the pointer in world space with z forced to 0.
			Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
			pos.z = 0;
			transform.position = pos;
		}
	}

	int draglt;

	public void OnEndDrag(PointerEventData eventData)
	{
		if (ParentHolder.Draggable)
		{
			// The target's OnDrop has already run and set Dropping. Without a drop, the tile
			// tweens back to its pointer-down position and returns to its original parent.
			if (!Dropping)
			{
				LeanTween.cancel(draglt);
				draglt = LeanTween.move(gameObject, beginPosition, 0.25f).setEase(LeanTweenType.easeOutExpo).id;
				transform.parent = originParent;
			}
			Deselect();
			FrontCardRaycastTarget.raycastTarget = true;
			CurrentlyDragged = null;
		}
	}

	public static Tile CurrentlyDragged;

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public bool Dropping = false;

	public void OnPointerClick(PointerEventData eventData)
	{
		Dropping = false;
	}

	public void OnDrop(PointerEventData eventData)
	{
		Debug.LogError("try drop on: " + name);
		// Accepts a drop only onto a replaceable holder, from another tile that is being dragged.
		if (ParentHolder.Replaceable && CurrentlyDragged != null && CurrentlyDragged != this)
		{
			CurrentlyDragged.Dropping = true;


				// The tile came from a table holder, so the two tiles swap holders and the source
				// holder stops being replaceable.
				if (CurrentlyDragged.ParentHolder.Replaceable)
				{
					Debug.LogError("Switch with table tile : ");
					TileHolder origin = CurrentlyDragged.ParentHolder;
					ParentHolder.CurrentCard = null;

					ParentHolder.SetCard(CurrentlyDragged);
					origin.SetCard(this);
					origin.Replaceable = false;
					// Checks the holder CurrentlyDragged reports after SetCard, and records it as
					// modified when it belongs to the table.
					if (TileTable.Instance != null && TileTable.Instance.Tiles.Contains(CurrentlyDragged.ParentHolder))
						TileTable.Instance.ModifiedHolders.Add(CurrentlyDragged.ParentHolder);

				} else
				{
					// The tile came from elsewhere, so this tile is discarded, the dragged tile
					// takes its holder and the hand is refilled.
					Debug.LogError("Overridden by hand tile : ");
					Discard();
					ParentHolder.CurrentCard = null;
					ParentHolder.SetCard(CurrentlyDragged);
					
					TileManager.Instance.FillHandCards();
				}

			if (TileTable.Instance != null)
				TileTable.Instance.PrintTable();
			// Restores raycasts and clears CurrentlyDragged here. The dragged tile's OnEndDrag
			// then sees Dropping and skips the snap-back.
			CurrentlyDragged.FrontCardRaycastTarget.raycastTarget = true;
			CurrentlyDragged = null;
		}
	}
	

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (eventData.dragging)
		{
			Debug.LogError("pointer enter with drag: "+ name);
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (eventData.dragging)
		{
			Debug.LogError("pointer exit with drag: " + name);
		}
	}
}
