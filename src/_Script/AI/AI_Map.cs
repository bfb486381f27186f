/*
 * Holds the current map's navigation nodes and registers itself as CurrentMap in Awake. It can
 * pick a random node or the node nearest a position.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Map : MonoBehaviour {
	public static AI_Map CurrentMap;

	// the map's nodes (found in children when left empty)
	public List<AI_MapNode> Nodes = new List<AI_MapNode>();

	void Awake() {
		CurrentMap = this;
		// Children, inactive ones included, fill the list only when no nodes were set.
		if (Nodes.Count == 0) {
			Nodes.AddRange (GetComponentsInChildren<AI_MapNode> (true));
		}
	}

	public AI_MapNode GetRandomNode() {
		if (Nodes.Count == 0) {
			Debug.LogError ("AI_Map has no nodes");
			return null;
		}
		// Random.Range with ints excludes the maximum, so any index can come up and none falls
		// past the end.
		return Nodes [Random.Range (0, Nodes.Count)];
	}

	public AI_MapNode GetNearestNode(Vector3 position) {
		AI_MapNode nearest = null;
		float bestDistance = float.MaxValue;
		foreach (AI_MapNode node in Nodes) {
			float d = Vector3.Distance (position, node.transform.position);
			if (d < bestDistance) {
				bestDistance = d;
				nearest = node;
			}
		}
		// Returns null when there are no nodes; on a tie, the first node in the list wins.
		return nearest;
	}
}
