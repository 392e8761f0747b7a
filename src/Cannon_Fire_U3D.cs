/*
 * Plays a cannon's firing effects. Fire starts PlayFire as a coroutine on the object from
 * Utils.GetMain, which plays three shooting particle systems and restarts the Animator on the
 * Parts child. Start caches the parts, effect nodes and animator, and must run before firing.
 */
using UnityEngine;
using System.Collections;

public class Cannon_Fire_U3D : MonoBehaviour
{
	GameObject cannon_Main;
	GameObject cannon_Up;

	GameObject cannon_Up_NormalFX;

	Animator cannonFireAnimator;
	float m_posTime = 0.125f;
	Vector3 m_upStartPos = new Vector3 (0, 72, 0);

	ParticleSystem shootEffect_1;
	ParticleSystem shootEffect_2;
	ParticleSystem shootEffect_3;
	GameObject sepcialFX;
	
	ParticleSystem jinEffect;

	float m_posTime1 = 0.05F;
	float m_posTime2 = 0.05F;

	// Use this for initialization
	void Start ()
	{

		cannon_Main = transform.FindChild ("Parts/Main").gameObject;
		cannon_Up = transform.FindChild ("Parts/Up").gameObject;
		
		cannon_Up_NormalFX = transform.FindChild ("Effect/FX/NormalFX").gameObject;

		shootEffect_1 = transform.FindChild ("Effect/Shooting").GetComponent<ParticleSystem> ();
		shootEffect_2 = transform.FindChild ("Effect/Shooting/ShootEffect1").GetComponent<ParticleSystem> ();
		shootEffect_3 = transform.FindChild ("Effect/Shooting/ShootEffect2").GetComponent<ParticleSystem> ();	
		jinEffect = transform.FindChild ("Effect/JN").GetComponent<ParticleSystem> ();
			
		sepcialFX = transform.FindChild ("Effect/FX/SpecialFX").gameObject;
		
		cannonFireAnimator = transform.FindChild ("Parts").GetComponent<Animator> ();
		// The animator is disabled here so it stays idle until the first shot enables it in
		// PlayFire.
		cannonFireAnimator.enabled = false;
		
		
		transform.FindChild ("Effect/FX/SpecialFX/FX_Mesh1").GetComponent<MeshRenderer> ().sortingLayerName = "foreground";
		
		if(cannon_Up != null)
		{
			// When the top part exists, its actual local position replaces the default start
			// position.
			m_upStartPos = cannon_Up.transform.localPosition;
		}
	}
	
	void SetCannonSprite (int m_cannonId)
	{
		// Ids outside 1 to 5 fall back to 1, so 7 becomes 1 and one of the children FX1 to FX5 is
		// always looked up.
		if (m_cannonId < 1 || m_cannonId > 5) {
			m_cannonId = 1;
		}
		
		Utils.HideAllOtherBrotherNodeGameObject (cannon_Up_NormalFX.transform.FindChild (string.Format ("FX{0}", m_cannonId)).gameObject);

		// When the loaded scene has build index 2, sprite and effect variant 1 are used whatever
		// the id.
		if(Application.loadedLevel == 2)
		{
		
			cannon_Up.GetComponent<UISprite> ().spriteName = string.Format ("gun_top_{0}", 1);
			Utils.HideAllOtherBrotherNodeGameObject (cannon_Up_NormalFX.transform.FindChild (string.Format ("FX{0}", 1)).gameObject);
			Debug.Log("name:" + string.Format ("FX{0}", 1));
		}
		else
		{
			cannon_Up.GetComponent<UISprite> ().spriteName = string.Format ("gun_top_{0}", m_cannonId);
			Utils.HideAllOtherBrotherNodeGameObject (cannon_Up_NormalFX.transform.FindChild (string.Format ("FX{0}", m_cannonId)).gameObject);
		}

	
	}
	
	public void Fire ()
	{
		Utils.GetMain ().StartCoroutine (PlayFire ());
	}
	
	public IEnumerator PlayFire ()
	{
		// Without the main part or the animator nothing plays, not even the particles.
		if (cannon_Main == null || cannonFireAnimator == null) {
			yield break;
		}
		
		PlayCannonFireEffect ();
		
		// The animator must be enabled here because Start turned it off.
		if (!cannonFireAnimator.enabled) {
			cannonFireAnimator.enabled = true;
		}
		cannonFireAnimator.Play (0);
		
		yield return null;
	}


	public void PlayCannonFireEffect ()
	{

		// Each particle system is checked on its own, so a missing one does not stop the others.
		if (shootEffect_1 != null) {
			shootEffect_1.Play ();
		}

		if (shootEffect_2 != null) {
			shootEffect_2.Play ();
		}
		if (shootEffect_3 != null) {
			shootEffect_3.Play ();
		}
	}
	
}
