/*
 * Every frame, sets the texture scale to oscillate between 0.5 and 1.5 on each axis, a quarter
 * cycle apart, and scrolls the offset horizontally at scrollSpeed per second.
 */
using UnityEngine;

public class ZoomBgScript : MonoBehaviour
{
	
	private float scrollSpeed = 0.5f;
	void Start ()
	{

	}
	
	void Update ()
	{
		// At Time.time 0 this gives a scale of 1.5 by 1.0.
		float scaleValueU = Mathf.Cos (Time.time) * 0.5f + 1;
		float scaleValueV = Mathf.Sin (Time.time) * 0.5f + 1;
		gameObject.GetComponent<Renderer> ().material.mainTextureScale = new Vector2 (scaleValueU, scaleValueV);

		float offsetU = Time.time * scrollSpeed;
		gameObject.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (offsetU, 0);
	}
}
