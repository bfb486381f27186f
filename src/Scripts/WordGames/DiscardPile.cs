/*
 * Discards the tile being dragged when it is dropped here: its holder is emptied and refilled with
 * a card drawn from the current deck, and the tile plays its discard animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DiscardPile : MonoBehaviour, IDropHandler
{
	public void OnDrop(PointerEventData eventData)
	{
		if(Tile.CurrentlyDragged!=null){
			Debug.LogError("drop : "+name);
			if(Tile.CurrentlyDragged.ParentHolder!=null){
				Tile.CurrentlyDragged.ParentHolder.CurrentCard = null;
			}
			Debug.LogError("Discarding letter");
				Tile.CurrentlyDragged.Dropping = true;
				//reenable raycast target

				Tile.CurrentlyDragged.FrontCardRaycastTarget.raycastTarget = true;
				//here set new letter
				Tile.CurrentlyDragged.ParentHolder.SetCard(TileManager.Instance.CurrentDeck.DrawCard());
				//discard animation
				Tile.CurrentlyDragged.DiscardAnimation();
				Tile.CurrentlyDragged=null;
		}
	}
}
