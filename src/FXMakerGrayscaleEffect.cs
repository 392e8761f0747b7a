/*
 * Runs in edit mode as well, passing the ramp texture and offset to the base class's material and
 * blitting every rendered camera frame through it.
 */
using UnityEngine;


[ExecuteInEditMode]
public class FXMakerGrayscaleEffect : FXMakerImageEffectBase
{
	public Texture  textureRamp;
	public float  	rampOffset;


	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{	
		material.SetTexture( "_RampTex", textureRamp );
		material.SetFloat( "_RampOffset", rampOffset );
		Graphics.Blit( source, destination, material);
	}
}
