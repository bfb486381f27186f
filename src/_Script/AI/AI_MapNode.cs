using UnityEngine;

// Marks a point of the arena that the AI can travel to (see AI_Map)
public class AI_MapNode : MonoBehaviour {
}
