using UnityEngine;

/// <summary>
/// Removes the object it sits on once its pop-up has played.
/// </summary>
public class Destroyer_U3D : MonoBehaviour
{
	public float lifeTime = 1.5f;

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
