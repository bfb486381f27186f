/*
 * Every frame, resizes the grid layout's cells so that Columns by Rows cells plus spacing fill the
 * rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridCellAutoAdjust : MonoBehaviour {

	public int Rows = 4;
	public int Columns = 4;

	public GridLayoutGroup G;
	private void Awake() {
		G = GetComponent<GridLayoutGroup>();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		updateSize();
	}

	void updateSize()
	{
		Vector2 newSize;
		// Width 400, 4 columns and spacing 10 give 100 - 7.5 = 92.5, and 4 * 92.5 + 3 * 10 = 400.
		newSize.x = GetComponent<RectTransform>().rect.width / Columns - G.spacing.x*(Columns-1)/Columns;
		newSize.y = GetComponent<RectTransform>().rect.height / Rows - G.spacing.y*(Rows-1)/Rows;
		Debug.Log("cellsize : " + newSize.ToString());
		G.cellSize = newSize;
	}
}
