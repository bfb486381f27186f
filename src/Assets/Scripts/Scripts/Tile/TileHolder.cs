/*
 * A slot that holds at most one Tile and moves tiles in and out with LeanTween move and rotate
 * tweens, using the speed and ease set on TileManager. SetCard, MoveCard and DiscardCard keep two
 * links in step: the holder's CurrentCard and the tile's ParentHolder. OnDrop handles pointer
 * drops while Tile.CurrentlyDragged is set. An empty slot takes the dragged tile, and a full slot
 * marked Replaceable swaps with the holder the dragged tile came from. Drops onto table cells are
 * recorded in TileTable.Instance.ModifiedHolders so the table can validate them later, and
 * selection events are passed up to ParentSet.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TileHolder : MonoBehaviour , IDropHandler
{
    /// <summary>
    /// Grid coordinates, written by TileTable.InitTable for table cells; holders outside the table
    /// keep their inspector values.
    /// </summary>
    public int X;
    public int Y;
    public bool Updated = false;
    /// <summary>
    /// When true, a drop onto this occupied holder swaps tiles. FixLetter and a drop into the empty
    /// holder both clear it.
    /// </summary>
    public bool Replaceable = false;
    public bool Draggable = false;
    /// <summary>
    /// Assigned by TileSet.Awake; while null, ApplySelectedCard and ApplyDeselectedCard do nothing.
    /// </summary>
    public TileSet ParentSet;

    public Tile CurrentCard;
    [NonSerialized]
    public TileHolder OverrideWithAnotherHolder = null;
    /// <summary>
    /// Called by TileTable.CheckTable once a move is accepted. It clears both flags so the placed
    /// tile can no longer be swapped or dragged, then locks the tile itself.
    /// </summary>
    public void FixLetter()
    {
        if(CurrentCard == null)
        {
            Debug.LogError("No letter to fix");
            return;
        }
        Replaceable = false;
        Draggable = false;
        CurrentCard.Lock();
    }

    /// <summary>
    /// Does nothing but log if the slot is occupied or c is null. Otherwise it reactivates the
    /// tile, takes it from its old holder, reparents it and tweens it onto this holder's position
    /// and rotation.
    /// </summary>
    public void SetCard(Tile c)
    {
        if (CurrentCard!=null)
        {
            Debug.LogError("Already a card here : ");
            return;
        }
        if(c == null)
        {
            Debug.LogError("No card to fill with : card is null");
            return;
        }
        c.gameObject.SetActive(true);
        // The old holder is cleared only if it still points at c. During a swap the displaced
        // tile's old holder (this one) already holds the dragged tile, and this check keeps that
        // link intact.
        if(c.ParentHolder!= null && c.ParentHolder.CurrentCard == c)
        {
            c.ParentHolder.CurrentCard = null;
        }
        CurrentCard = c;
        c.transform.parent = transform;
        c.ParentHolder = this;
        LeanTween.move(c.gameObject, transform.position, TileManager.Instance.CardMoveAnimationSpeed).setEase(TileManager.Instance.CardMoveAnimationEase);
        LeanTween.rotate(c.gameObject, transform.eulerAngles, TileManager.Instance.CardMoveAnimationSpeed).setEase(TileManager.Instance.CardMoveAnimationEase);
    }
    public void DiscardCard(Transform discardPosition)
    {
        if (CurrentCard == null)
        {
            Debug.LogError("No card to discard here : ");
            return;
        }
        CurrentCard.transform.parent = discardPosition;
        CurrentCard.ParentHolder = null;
        LeanTween.move(CurrentCard.gameObject, discardPosition.position, TileManager.Instance.CardMoveAnimationSpeed).setEase(TileManager.Instance.CardMoveAnimationEase);
        // The tile lands with a random tilt of -10 to 10 degrees around z, so discarded tiles look
        // scattered.
        LeanTween.rotate(CurrentCard.gameObject, discardPosition.eulerAngles+ Vector3.forward * UnityEngine.Random.Range(-10f,10f), TileManager.Instance.CardMoveAnimationSpeed).setEase(TileManager.Instance.CardMoveAnimationEase);
        CurrentCard.Discard();
        CurrentCard = null;
    }
    /// <summary>
    /// Unlike SetCard, this does not reactivate the tile, but it does deselect it. The receiver
    /// must already be empty.
    /// </summary>
    public void MoveCard(TileHolder receiver)
    {
        if (CurrentCard == null)
        {
            Debug.LogError("No card to move here : ");
            return;
        }
        if (receiver.CurrentCard !=null)
        {
            Debug.LogError("Receiver is already full : ");
            return;
        }
        CurrentCard.transform.parent = receiver.transform;
        CurrentCard.ParentHolder = receiver;
        LeanTween.move(CurrentCard.gameObject, receiver.transform.position, TileManager.Instance.CardMoveAnimationSpeed).setEase(TileManager.Instance.CardMoveAnimationEase);
        LeanTween.rotate(CurrentCard.gameObject, receiver.transform.eulerAngles, TileManager.Instance.CardMoveAnimationSpeed).setEase(TileManager.Instance.CardMoveAnimationEase);
        receiver.CurrentCard = CurrentCard;
        CurrentCard.Deselect();
        CurrentCard = null;
    }
    public void ApplySelectedCard()
    {
        if(ParentSet != null)
        {
            ParentSet.ApplyCardHolderSelection(this);
        }
    }
    public void ApplyDeselectedCard()
    {
        if(ParentSet !=null)
        {
            ParentSet.ApplyCardDeselect(this);
        }
    }
    public void DeselectCard()
    {
        if(CurrentCard!=null)
        {
            CurrentCard.Deselect();

        }
    }
    public void OnDrop(PointerEventData eventData)
    {
        if (Tile.CurrentlyDragged != null)
        {
            Debug.LogError("drop : "+name);
            if (CurrentCard == null)
            {
                Updated = true;
                // Only drops onto cells in the table's Tiles list count as new placements; drops
                // into a hand are not recorded.
                if (TileTable.Instance != null && TileTable.Instance.Tiles.Contains(this))
                {
                    TileTable.Instance.ModifiedHolders.Add(this);
                }
                Debug.LogError("Drop on empty holder : ");

                Tile.CurrentlyDragged.Dropping = true;
                Tile.CurrentlyDragged.FrontCardRaycastTarget.raycastTarget = true;
                SetCard(Tile.CurrentlyDragged);
                Replaceable = false;
                // Clearing the static drag reference marks the drag as consumed.
                Tile.CurrentlyDragged = null;
            }
            else
            {
                if (Replaceable)
                {
                    Debug.LogError("Switch from holder : ");
                    Tile prevCard = CurrentCard;
                    TileHolder prevHolder = Tile.CurrentlyDragged.ParentHolder;
                    Tile.CurrentlyDragged.Dropping = true;
                    Tile.CurrentlyDragged.FrontCardRaycastTarget.raycastTarget = true;
                    // The slot is emptied first because SetCard refuses an occupied holder.
                    CurrentCard = null;
                    SetCard(Tile.CurrentlyDragged);
                    // The displaced tile goes back to the holder the dragged tile left, which
                    // completes the swap.
                    prevHolder.SetCard(prevCard);
                    if (TileTable.Instance != null && TileTable.Instance.Tiles.Contains(this))
                    {
                        TileTable.Instance.ModifiedHolders.Add(this);
                    }
                }
            }
            if (TileTable.Instance != null)
            {
                TileTable.Instance.PrintTable();
            }
        }
    }
}
