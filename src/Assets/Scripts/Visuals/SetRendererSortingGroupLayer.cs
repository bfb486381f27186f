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
        MeshRenderer p = GetComponent<MeshRenderer>();
        if (p == null)
        {
            Debug.LogError("No Meshrenderer attached : " + name);
            return;
        }
        p.sortingLayerName = LayerName;
    }
}
