/*
 * Holds a level's target score and word count as inspector data.
 */
using UnityEngine;
public class ScrabbleSolitaireLevel : MonoBehaviour {

	public int ScoreToReach;
	public int WordCount;
}
