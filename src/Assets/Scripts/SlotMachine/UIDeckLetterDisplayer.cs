/*
 * Holds the background Image of one tile shown for the deck.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDeckLetterDisplayer : MonoBehaviour
{
    public Image TileBackground;

    void Start ()
    {

    }

    void Update()
    {

    }
}
