/*
 * Shakes the object it is attached to by moving it to a random offset around a saved origin every
 * frame for a set time, then puts it back, and can also vibrate the handheld device. GetInstance
 * returns the cached component or adds one to the object named "3D_Fish"; Start also caches
 * itself. BeginShake captures the origin and arms Update, which ends the shake once the elapsed
 * time reaches shakeTime.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Camera shake.
/// </summary>
public class CameraShake : MonoBehaviour {
	/// <summary>
	/// The offset position.
	/// </summary>
	public Vector2 offsetPos = new Vector2(-0.1f,0.1f);
	//震动的时间
	float shakeTime =1f;
	Vector3 orginPos;
	float mTime;
	bool isStartRun;
	static CameraShake instance;
	public static CameraShake GetInstance(){
		if(instance!=null){
			return instance;
		}
		GameObject perfabObj = GameObject.Find("3D_Fish");
		instance = perfabObj.AddComponent<CameraShake>();
		return instance;
	}
	

	void Awake()
	{
		orginPos = transform.position;
		mTime=0f;
		isStartRun = false;
	}
	void Start ()
	{
		instance = this;
	}
	void Update ()
	{
		if(isStartRun)
		{
			mTime+=Time.deltaTime;
			// Each axis gets its own random offset between offsetPos.x and offsetPos.y, so the
			// default gives -0.1 to 0.1.
			transform.position = new Vector3(orginPos.x+Random.RandomRange(offsetPos.x,offsetPos.y),orginPos.y+Random.RandomRange(offsetPos.x,offsetPos.y),orginPos.z+Random.RandomRange(offsetPos.x,offsetPos.y));
			if(mTime>=shakeTime)
			{
				mTime=0;
				isStartRun=false;
				transform.position = orginPos;
			}
		}
	}
	public void BeginShake(float _shakeTime, bool isShock)
	{
		// Calls during a running shake are ignored, so the origin is never recaptured from a
		// displaced position.
		if(isStartRun)return;
		orginPos = transform.position;
		shakeTime =_shakeTime;
		mTime=0;
		isStartRun = true;
		if (isShock) {
			StartCoroutine (Shock());
		}
	}
	public void StartShock()
	{
		StartCoroutine (Shock());
	}
	
	IEnumerator Shock(){
		// Two vibrations, 0.1 seconds apart.
		for(int i=0;i<2;i++){
			Handheld.Vibrate();
			yield return new WaitForSeconds(0.1f);
		}
	}
}
