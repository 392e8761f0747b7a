/*
 * Moves a coin toward a target point after an optional wait, then destroys it once it arrives.
 * Init must run before Start, which reads the stay time and end point, replaces the end depth with
 * Config.particleZ and turns the stay time into an absolute deadline.
 */
using UnityEngine;

public class PopUpCoinPoints : MonoBehaviour {
	private enum State
	{
		Staying,
		Moving,
		Ending,
	};
	
	// 移动速度
	private int speed = 7;
	
	// 结束动画时间 
	private const float endingAnimationTime = 0.0f;
	
	// 金币缩放比x, y, z
	private const float coinScale = 0.6f;

	// 改Z值让金币浮在选面板前
	// zUpUI改成大值会出现UI反升现象
	private const float zUpUI = 1.0f;
	
	private Vector3 _pos;
	private Vector3 _endPos;
	
	private State _coinState;
	private Vector3 _objPos;
	private float _endingTime;
	
	private float _stayTime;
	
	public void SetCoinSpeed ( int iSpeed ){
		speed = iSpeed ;
	}
	
	// Use this for initialization
	void Start () {
		_pos = gameObject.transform.position;
		
		_endPos.z = Config.particleZ;
		
		if( _stayTime > 0 )
		{
			_coinState = State.Staying;
			_stayTime = Time.time + _stayTime;
		}
		else
		{
			_coinState = State.Moving;
		}
	}
	
	public void Init( float stayTime, Vector3 endPos )
	{
		_stayTime = stayTime;
		_endPos = endPos;
	}
	
	// Update is called once per frame
	void Update () {
		if (null == gameObject)
		{
			return;
		}
		
		switch (_coinState)
		{
		case State.Staying:
			if ( Time.time >= _stayTime)
		{
			_coinState = State.Moving;
		}
			break;
		case State.Moving:
			// Arrival means a distance under 0.6; the coin is then pulled 1 unit nearer than the
			// end depth and destroyed on a later frame.
			if (Vector3.Distance(_endPos, _pos) < coinScale)
		{
			_pos = gameObject.transform.position;
			_pos.z = _endPos.z - zUpUI;
			gameObject.transform.position = _pos;

			gameObject.SetActive (true);
			_coinState = State.Ending;
            _endingTime = Time.time;
		}
		else
		{
			// Moves at speed units per second, so 7 units/s at 60 fps is about 0.12 per frame.
			_pos = Vector3.MoveTowards(_pos, _endPos, speed * Time.deltaTime);
			gameObject.transform.position = _pos;
		}
			break;
		case State.Ending:
			if(Time.time > _endingTime)
			{
				Destroy (gameObject);
			}
			break;
		}
	}
}
