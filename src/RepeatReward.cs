/*
 * Posts the repeat-reward event immediately and then every 15 seconds from Start until StopRepeat
 * cancels the schedule.
 */
using UnityEngine;

public class RepeatReward : MonoBehaviour {
	
	private float fDelay = 0.0f;
	private float fDurion = 15.0f;
	// Use this for initialization
	void Start () {
		StartRepeat();
	}
	
	public void StartRepeat()
	{
		InvokeRepeating("RepeatAction", fDelay, fDurion);
	}
	
	void RepeatAction()
	{
		EventManager.PostEvent(Evt.CMD_REWARD_WIN_REPEAT, null);
	}
	
	public void StopRepeat()
	{
		CancelInvoke("RepeatAction");	
	}
}
