/*
 * Base for camera image effects. It turns itself off when the platform lacks image effects or the
 * shader is missing or unsupported. It builds a hidden material from the shader on first use and
 * destroys it on disable.
 */
using UnityEngine;


[RequireComponent (typeof(Camera))]
[AddComponentMenu ("")]
public class FXMakerImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	
	protected void Start()
	{
		if(!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}

		if(!shader || !shader.isSupported)
			enabled = false;
	}


	/// <summary>
	/// The material is recreated on the next access after OnDisable destroys it.
	/// </summary>
	protected Material material
	{
		get
		{
			if(m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}


	protected void OnDisable()
	{
		if( m_Material )
			DestroyImmediate( m_Material );
	}
}
