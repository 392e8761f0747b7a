using UnityEngine;

public class RendererSortLayer : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		// Needs a LineRenderer on the same object, otherwise this throws.
		gameObject.GetComponent<LineRenderer>().sortingLayerName = "floatWin2";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
