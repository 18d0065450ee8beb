/*
 * Puts this object's renderer on the "Background" sorting layer at order 100 when it starts.
 */
using UnityEngine;

public class MeshRendererOrderInLayer : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		gameObject.GetComponent<Renderer>().sortingLayerName = "Background";
		gameObject.GetComponent<Renderer>().sortingOrder     = 100;
	}
}
