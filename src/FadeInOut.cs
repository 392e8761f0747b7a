/*
 * Coroutine that fades a sprite's material color between its current color and the same color at
 * alpha 0 over the given number of seconds. In goes from current to transparent and Out goes the
 * other way.
 */
using System.Collections;
using UnityEngine;

public class FadeInOut : MonoBehaviour {
	public enum FadeInOutType{
		In,
		Out
	}
	
	public static float fadeTime = 3.0f;
	public SpriteRenderer spriteRender;                     // Reference to SpriteRenderer.
	Color solidColor;
	Color fadedColor;
	float alpha = 0.0f;
	// Use this for initialization
	void Start () { }

	public IEnumerator FadeOnGUIAlpha(float time, FadeInOutType fadeType) {
	    solidColor = spriteRender.material.color;					// Cache the sprite color.
		fadedColor = new Color(solidColor.r, solidColor.g, solidColor.b, alpha);
	    Color start = fadeType == FadeInOutType.In ? solidColor : fadedColor;
	    Color end = fadeType == FadeInOutType.In ? fadedColor : solidColor;
	    var i = 0f;
	    while (i < 1f) {
	        // Progress grows by deltaTime/time each frame, e.g. time 2 at 60 fps takes about 120
	        // frames; Lerp clamps above 1, so the last frame lands on the end color.
	        i += (1/time) * Time.deltaTime;
	        spriteRender.material.color = Color.Lerp(start, end, i);
	        yield return null;
	    }
	}
}
