/*
 * Holds only a bounce strength value; it has no behaviour of its own.
 */
using UnityEngine;

public class BouncePlatform : MonoBehaviour
{
    public float BounceMagnitude = 20f;
}
