/*
 * Copies LayerName to the attached MeshRenderer's sortingLayerName through an Inspector
 * context-menu command; Start and Update do nothing.
 */
using UnityEngine;

public class SetRendererSortingGroupLayer : MonoBehaviour {

    public string LayerName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    [ContextMenu("Apply Layer Name")]
    public void SetLayerSortingGroup()
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // Logs an error with the object's name and leaves the object unchanged when there is no
        // MeshRenderer.
        if (meshRenderer == null)
        {
            Debug.LogError("No Meshrenderer attached : " + name);
            return;
        }
        meshRenderer.sortingLayerName = LayerName;
    }
}
