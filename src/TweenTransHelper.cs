/*
 * Moves its GameObject between the from and to transforms with a TweenTransform that plays forward
 * on Start; MoveIn and MoveOut replay it forward or backward, and Reset rewinds it.
 */
using UnityEngine;

public class TweenTransHelper : MonoBehaviour
{
	private TweenTransform tween;
	public Transform from;
	public Transform to;

	private void Start () 
	{
		// A missing endpoint is only logged; setup continues.
		if (!from || !to)
		{
			Debug.LogError("初始点和目标点未设置,gameObject = " + gameObject.name);
		}

		if (!gameObject.GetComponent<TweenTransform>())
		{
			gameObject.AddComponent<TweenTransform>();			
		}

		tween = gameObject.AddComponent<TweenTransform>();
		tween.from = from;
		tween.to = to;

		MoveIn();
	}

	public void Reset()
	{
		tween.ResetToBeginning();
	}

	public void MoveIn()
	{
		tween.PlayForward();
	}

	public void MoveOut()
	{
		tween.PlayReverse();
	}
}
