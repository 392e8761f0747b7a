/*
 * Drives one fish on the client. InitData binds a Fish record, converts its path to world space
 * and starts a worker thread that samples that path at _timePercent. FixedUpdate then calls
 * SetPos, which turns elapsed time (with speedup and freeze) into that fraction and moves the
 * transform to the last sampled point. Both threads share _timePercent and _curServerPos under
 * _lockObj, and any negative _timePercent ends the worker. Hit, Die and DestroyMyself handle the
 * hit reaction, death sounds, coin popups and the FISH_DIE or BOMB_EXPLORE events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System;

public class Fish_U3D : MonoBehaviour
{
	#region FIELD 

	/// <summary>
	/// Its curve list is overwritten in place with world-space points during init.
	/// </summary>
	private Fish _fish;
	/// <summary>
	/// Elapsed path time, compared against the fish's timeToLive; per-tick updates count it in
	/// milliseconds of Time.time scaled by the speedup factor.
	/// </summary>
	private uint accuTime;
	#endregion

	#region PROPERTY

	public bool die {
		get {
			return _die;
		}
	}
	#endregion

	private float _speedupFactor = 1.0f;
	/// <summary>
	/// Negative means not frozen; a positive value counts down in SetPos and holds the fish still.
	/// </summary>
	private float _frozeTime = -1.0f;
	private int _hitByUserId;
	private bool _hit;
	private bool _die;
	private bool _destroyed;
	private bool _dying;
	private Animator _anim;
	/// <summary>
	/// Gate for the hit reaction. FishHit closes it, and FixedUpdate reopens it after _fishTimeHit
	/// runs out: first after 10 s, then after 5 s.
	/// </summary>
	private bool _fishHitBool = true;
	private float _fishTimeHit = 10.0f;
    private float win_value = 0;
	/// <summary>
	/// Weights for Choose; with three equal weights, index 0 (which triggers the hit reaction)
	/// comes up about one time in three.
	/// </summary>
	private float[] fRation = {0.33f, 0.33f, 0.33f};
	private GameObject _bomb;
	private bool _DieByBomb;
	private Animator _bombAnim;
	/// <summary>
	/// Together with _SpeedAccuTime this is the base for accuTime = (Time.time - _startTime) * 1000
	/// * factor + _SpeedAccuTime; Speedup and Froze move the base.
	/// </summary>
	private float _startTime;
	private uint _startAccuTime;
	private uint _SpeedAccuTime;
	private ActiveFishCtrl _activeFishCtrl;
	private AutoFishingModel _autoFishModel;
	private TimerCtrl _timerCtrl;
	private FishModel _fishModel;
	private SceneModel _sceneModel;
	private RoomModel _roomModel;
	private GamblingModel _gamblingModel;
	private PlayerModel _playerModel;

	//tips计时
	private float hOverTime = 0.0f;

	private Network _network;

	private GameObject detailObj = null;
	private GameObject objLocking = null;
	private uint _fishRom = 0;

	private Quaternion rotation = Quaternion.identity;
	private Vector3 _nextWorldPos = Vector3.zero;

	/// <summary>
	/// Worker that samples the path; it reads _timePercent and writes _curServerPos, both guarded
	/// by _lockObj.
	/// </summary>
	private Thread _threadCaulatePos;
	private float _timePercent;
	private object _lockObj;
	private Vector3 _curServerPos;
	private bool _bStartThread;


	#region Gray Fish Grey  Fish Normal
	private const string GRAY_SHADER_PATH = "GrayscaleLolTransparent";
	private const string NORMAL_SHADER_PATH = "Shader Forge/Fish Sim";
    private const string OUTLIGHT_SHADER_PATH = "Custom/OutLighting";
	private Material fishGrey;
	private Material fishNormal;
	private SkinnedMeshRenderer fishSpriteRenderer;
	private bool _bInit = false;
	private Camera Obj3DCamera = null;
	#endregion
    #region Math
    /// <summary>
    /// Divisor that maps timeToLive to the animator speed in MathcFishSpeed.
    /// </summary>
    private const float _MinTTL = 20000.0f;

    /// <summary>
    /// Types at or above this value, except type 50, get a doubled speedup, a boss death sound and
    /// a BGM stop, and show no coin popup.
    /// </summary>
    private const int bossFishType = 20;
	#endregion

	#region Init Data

	/// <summary>
	/// Must run before FixedUpdate does anything. Services are fetched first because SetPos(true)
	/// needs _timerCtrl and the fish data.
	/// </summary>
	public void InitData(Fish f)
	{
        _timerCtrl = ControlMgr.GetControl<TimerCtrl>();
        _activeFishCtrl = ControlMgr.GetControl<ActiveFishCtrl>();
        _fishModel = ModelMgr.GetModel<FishModel>();
        _sceneModel = ModelMgr.GetModel<SceneModel>();
        _autoFishModel = ModelMgr.GetModel<AutoFishingModel>();
        _playerModel = ModelMgr.GetModel<PlayerModel>();
        _roomModel = ModelMgr.GetModel<RoomModel>();
        _gamblingModel = ModelMgr.GetModel<GamblingModel>();
         _anim = GetComponent<Animator>();
        _network = Utils.GetNetwork();
        
		// Created once and kept when the component is reused, so an old worker and the new setup
		// lock the same object.
		if (_lockObj == null)
		{
			_lockObj = new object();
		}



		_fish = f;

		Obj3DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));

		SetPos(true);

		if(!_playerModel.bOnLookingModel) {
			SetInfo(false);
		}

		if(fishSpriteRenderer == null)
		{
			fishSpriteRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>( );
		}
				
		try
		{
			// Each material is cloned from its Resources template once per component and given the
			// fish's own main texture; any exception is logged with the type id.
			if(fishGrey == null && fishSpriteRenderer)
			{
                Material tempMaterial = Resources.Load<Material>("Materials/GreyFish");
                fishGrey = new Material(tempMaterial);
                if (fishSpriteRenderer.sharedMaterial.HasProperty("_MainTex"))
                {
                    Texture tempTexture = fishSpriteRenderer.sharedMaterial.GetTexture("_MainTex");
                    if (tempTexture != null)
                    {
                        fishGrey.SetTexture("_MainTex", tempTexture);
                    }
                }
			}

			if(fishNormal == null && fishSpriteRenderer)
			{
                Material tempMaterial = Resources.Load<Material>("Materials/NormalFish");
                fishNormal = new Material(tempMaterial);
                if (fishSpriteRenderer.sharedMaterial.HasProperty("_MainTex"))
                {
                    Texture tempTexture = fishSpriteRenderer.sharedMaterial.GetTexture("_MainTex");
                    if (tempTexture != null)
                    {
                        fishNormal.SetTexture("_MainTex", tempTexture);
                    }
                }
			}
		}
		catch {
			Debug.LogError("fishID:" + _fish.typeId);
		}

		_bInit = true;
	}
	#endregion
	//匹配鱼的速度和时间相等
	public void MathcFishSpeed(float fishTTL)
	{
		// The animator gets the speed computed from the type's rate and the TTL.
		float speed = _fishModel.fishAnimateRate[_fish.typeId] * fishTTL / _MinTTL;
        // Example: an animate rate of 1 and a TTL of 40000 give speed 2.
        if (_anim)
        {
            _anim.SetFloat("speed", speed);
        }
	}

    /// <summary>
    /// Random offset whose range depends on the type: above 16 it is -2.5 to -1, from 11 to 16 it
    /// is -1.5 to 0, otherwise -1 to 0.5.
    /// </summary>
    public float RandownByTypeID(int typeId)
    {
        float fOffset = 0.0f;

        if (typeId > 16)
        {
           fOffset = UnityEngine.Random.Range(-2.5f, -1.0f);
        }
        else if (typeId > 10)
        {
           fOffset = UnityEngine.Random.Range(-1.5f, 0.0f);
        }
        else
        {
            fOffset = UnityEngine.Random.Range(-1.0f, 0.5f);
        }
        return fOffset;
    }
	#region Property Function

	public SkinnedMeshRenderer GetFishSpriteRenderer()
	{
		return fishSpriteRenderer;
	}

	#endregion

	/// <summary>
	/// 0 selects the normal material and 1 the grey one; any other index assigns null.
	/// </summary>
	public void SetFishSpriteRenderer(int iMaterIndex = 0)
	{
		Material selectMaterial = null;
		if(iMaterIndex == 0)
		{
			selectMaterial = fishNormal;
		}
		else if (iMaterIndex == 1)
		{
			selectMaterial = fishGrey;
		}
		fishSpriteRenderer.material = selectMaterial;
	}

	/// <summary>
	/// Switches to the normal material and sets its emission to white for a flash or to black to
	/// clear it.
	/// </summary>
	public void SetFishWhiteRenderer(bool bWhite)
	{
        if (fishSpriteRenderer.material != fishNormal)
        {
            fishSpriteRenderer.material = fishNormal;
            
        }
		if(bWhite)
		{
			fishNormal.SetColor("_EmissionColor", Color.white);
		}
		else
		{
			fishNormal.SetColor("_EmissionColor", Color.black);
		}

	}


	/// <summary>
	/// Greys the fish out when its cost is at or below the bullet cost and flags it as transparent;
	/// type 50, or a fish with no renderer, is left alone.
	/// </summary>
	public void SetSpriteRender(float bulletCost)
	{
		if(fishSpriteRenderer == null || _fish.typeId == 50)
		{
			return;
		}

		if(_fish.cost <= bulletCost)
		{
			fishSpriteRenderer.sharedMaterial = fishGrey;
			_fish.bShowTransparent = true;
			return;
		}
		else
		{
			fishSpriteRenderer.sharedMaterial = fishNormal;
			_fish.bShowTransparent = false;
		}



	}

	/// <summary>
	/// Besides the check, an off-screen fish is destroyed as a timeout while a gambling round has
	/// started and not finished.
	/// </summary>
	public bool IsOnScreen()
	{
		Vector3 _screenPos = Utils.GetCamera().WorldToScreenPoint(transform.position);

		if(_screenPos.x < 0 || _screenPos.x >  Screen.width || _screenPos.y < 0 || _screenPos.y > Screen.height){

			if(_gamblingModel.Start && !_gamblingModel.Finish)
			{
				DestroyMyself(true);
			}
			
			return false;		
		}
		return true;
	}
    private void SetSpeed(float speed)
    {
		this._speedupFactor = speed;
    }
    private void SetPos( bool init)
    {
		if (init)
		{
            // Initial elapsed time comes from the shared timer since spawnTime, scaled by the
            // speedup factor and divided by 1,000,000.
            accuTime = (uint)(((_timerCtrl.GetCurrentTime() - _fish.spawnTime) * (_speedupFactor)) / 1000000.0f);

			_startTime = Time.time;
			_startAccuTime = accuTime;
			_SpeedAccuTime = _startAccuTime;            

            float fSpeedScale = 1.0f;
			if (_fish.IsFormationFish)
				fSpeedScale = 1.0f;
			else
				fSpeedScale = 1.0f;

            Vector3 _oldCurve = new Vector3();
			// Each point keeps x and y, has z scaled by 0.1, and goes through screen scale to
			// world. The list is overwritten, so initialising the same Fish twice would convert
			// the points again.
			for (int i = 0; i < _fish.curve.Count; i++)
			{
                _oldCurve.x = _fish.curve[i].x * fSpeedScale;
                _oldCurve.y = _fish.curve[i].y * fSpeedScale;
                _oldCurve.z = _fish.curve[i].z * 0.1f;
                _oldCurve = Utils.Server2ScreenScale(_oldCurve);
				_fish.curve[i] = Utils.ScreenScale2World(_oldCurve);
			}

			// A reused component first stops the path thread of the previous fish.
			if (null != _threadCaulatePos)
			{
				lock (_lockObj)
				{
					_timePercent = -1;
				}
				_threadCaulatePos.Join();
				_threadCaulatePos = null;
			}
			// _timePercent is reset to 0 before the new worker starts; a negative value left from
			// the previous fish would make its loop exit at once.
			_bStartThread = false;
			lock (_lockObj)
			{
				_timePercent = 0;
			}

			//当没有启动线程时启动线程
			if (!_bStartThread)
			{				
				if (null == _threadCaulatePos)
				{
					ParameterizedThreadStart ParStart = new ParameterizedThreadStart(CaculateFishPos);
					_threadCaulatePos = new Thread(ParStart);
					// The worker gets a copy of the points (ToArray), so later changes to the list
					// don't reach it.
					_threadCaulatePos.Start(_fish.curve.ToArray());
				}
				
				_bStartThread = true;
			}
			
			if(_fish.typeId != 50)
			{
				MathcFishSpeed(_fish.timeToLive);
			}
			
			// Seeds the position so the first placement has a point before the worker has sampled
			// one.
			_curServerPos = _fish.curve[0];
		}
		else
		{
			// While frozen, the countdown runs and the method returns, so the fish neither moves
			// nor times out.
			if (_frozeTime < 0.0f)
			{
				// Example: _startTime 10 s, Time.time 12 s, factor 1 and _SpeedAccuTime 500 give
				// accuTime 2500.
				accuTime = (uint)(((Time.time - _startTime) * 1000 * _speedupFactor) + _SpeedAccuTime);

			}
			else
			{
				_frozeTime -= Time.deltaTime;
				return;
			}
		}

		

        //该鱼游动到时间了
		uint accuTimeOut = (uint)this._fish.timeToLive;
		// Reaching the end of the path counts as a timeout: there is no death event, and the fish
		// is removed from the active list.
		if (accuTime >= accuTimeOut)
		{
			DestroyMyself(true);
			return;
		}

		// A dead fish stops its worker and stays where it is.
		if (_die)
		{
			lock (_lockObj)
			{
				_timePercent = -1;
			}
			return;
		}

		_fish.liveTime = (int)accuTime;

        //持续更新位置信息
		lock (_lockObj)
		{
			// Example: accuTime 2500 of a 10000 TTL gives 0.25. The position read here is the
			// worker's latest sample, so it can lag by up to one 15 ms cycle.
			_timePercent = (float)accuTime / (float)accuTimeOut;
			
			// The sampled point is in world space; it goes back to server space and then through
			// screen scale to world again.
			_nextWorldPos = Utils.World2Server(_curServerPos);
			
		}

		_nextWorldPos = Utils.Server2ScreenScale(_nextWorldPos);
		_nextWorldPos = Utils.ScreenScale2World(_nextWorldPos);


		// Rotation is only eased on per-tick calls: it turns toward the direction of travel at 2.5
		// times deltaTime, and is skipped when there is no movement so LookRotation never gets a
		// zero vector.
		if(!init)
		{
			Vector3 offPos = _nextWorldPos - transform.position;
			if (offPos != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(_nextWorldPos - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2.5f);
			}

		}
		

		transform.position = _nextWorldPos;
    }
	

	/// <summary>
	/// Runs on the worker thread and samples the path about every 15 ms until _timePercent is
	/// negative. The loop condition reads that value outside the lock.
	/// </summary>
	private void CaculateFishPos(object objParam)
	{
		Vector3[] _points = (Vector3[])objParam;
		while(_timePercent >= 0)
		{
			lock(_lockObj)
			{
				_curServerPos = Utils.PointOnPath(_points, _timePercent);
			}

			Thread.Sleep(15);
        }
    }


	/// <summary>
	/// Returns -1 before any Fish is bound.
	/// </summary>
	public int GetFishTypeID()
	{
		if(_fish != null)
		{
			return _fish.typeId;
		}

		return -1;
	}
	#region Locking

	public void ShowLockingLogo(bool bShow)
	{
		if(objLocking != null)
		{
			objLocking.SetActive(bShow);
		}
	}
	#endregion

	#region hover detail
	/// <summary>
	/// Only an enable call with lock-shooting off does anything: it marks this fish for the
	/// cursor's detail display. Passing false changes nothing.
	/// </summary>
	public void SetInfo(bool enable)
	{

		bool canlock = _autoFishModel._bStartLockShoot;

		if (enable && !canlock)
		{
			MyCursor.showDetailSignFish = this.gameObject;
		}
	}

	private void HoverReset()
	{
		hOverTime = 0f;
	}
	
	/// <summary>
	/// Hover shows info only when the scene type is 1.
	/// </summary>
	public void HandleHover(bool bShowInfo)
	{
		if (_sceneModel.sceneType == 1 && bShowInfo)
		{
			SetInfo(true);
			hOverTime = 0f;
		}
		else
		{
			SetInfo(false);
		}
	}

	/// <summary>
	/// Sends an owner query for this fish, using the local user id and the fish's serial id.
	/// </summary>
	public void RequestFishInfo()
	{
		System.Collections.Hashtable data = Packing.QueryFishOwner(_playerModel.UserId, _fish.serialId);
		_network.SendPacket(data);
	}


	#endregion


    void FixedUpdate()
    {
		if (!_bInit)
		{
			return;
		}
		
		SetPos(false);

		_fish.isOnScreen = IsOnScreen();

		//鱼被点击后一定时间之后才会播放受击声音
		if(_playerModel.bOnLookingModel == false && _fish.typeId >= 10 && _fishHitBool == false)
		{
			if(_fishTimeHit < 0.0f)
			{
				_fishTimeHit = 5.0f;
				_fishHitBool = true;
			}
			else
			{
				_fishTimeHit -= Time.deltaTime;
			}
		}
	}

	public Fish FetchFishData()
	{
		return _fish;
	}

	public void SetFishHealth(uint health)
	{
		_fish.health = health;
	}

	public uint GetFishHealth()
	{
		return _fish.health;
	}
	public bool CanBeHit()
	{
		return (!_die);
	}

	/// <summary>
	/// Ignored while dead, while the hit animation is already on, or once a gambling round has
	/// started; FishHit then rolls whether to react.
	/// </summary>
	public void Hit()
	{
		if(_die)
		{
			return;
		}
		if(_hit)
		{
			return;
		}

		if(_gamblingModel.Start)
		{
			return;
		}

		FishHit();
	}

	/// <summary>
	/// Coroutine. _dying makes DestroyMyself ignore calls during the delay, so the fish can't time
	/// out mid-death. A non-zero delay marks the death as a bomb death, which suppresses the coin
	/// popup.
	/// </summary>
	public IEnumerator Die(int userId, float cost, float delay)
	{
		if(_destroyed)
		{
			yield break;
		}
		_dying = true;

		if(delay != 0)
		{
			_DieByBomb = true;
		}

		yield return new WaitForSeconds(delay);

		// Returns if the fish is already dead, so a second Die call has no effect after the wait.
		if (null != gameObject)
		{
			if (_die)
			{
				yield break;
			}
		}
		else
		{
			yield break;
		}

		_die = true;
		_hitByUserId = userId;
		Vector3 scorePos = transform.position;
		scorePos.y += 0.15f;
		win_value = cost;

		// Type 50 flashes white for 0.1 s instead of playing a die animation.
		if(_fish.typeId != 50)
		{
			_anim.SetBool("die", true );
		}
		else
		{
              SetFishWhiteRenderer(true);
            yield return new WaitForSeconds(0.1f);
		}

		// Types 10 to 24 reveal their Head child.
		if(_fish.typeId >= 10 && _fish.typeId < 25)
		{
			//鱼被击中头显示
			transform.FindChild("Head").gameObject.SetActive(true);
		}
		
		if(_fish.typeId >= 10)
		{
			// The clip name ends in the type id padded to two digits, for example 12 gives "12".
			AudioClip _audioClip = (AudioClip)Resources.Load(Word.SCENECLIPS_FISHVOICECLIPS_DIE + _fish.typeId.ToString("00"));
			
			AudioSource.PlayClipAtPoint(_audioClip , Vector3.zero, Config.audio_volume);
			
			//boss死亡时所播放的声音
			if(_fish.typeId >= bossFishType && _fish.typeId != 50)
			{
				AudioClip _bossAudioClip = (AudioClip)Resources.Load(Word.SCENECLIPS_BOSSCLIPS_BOSS_DEATH);
				
				AudioSource.PlayClipAtPoint(_bossAudioClip , Vector3.zero, Config.audio_volume);
			}
		}

		// Cleared before DestroyMyself; otherwise that call would be rejected as still dying.
		_dying = false;
		DestroyMyself();
	}

	public void Recover()
	{
		if (_hit)
		{
			_hit = false;
			_anim.SetBool("hit", false );
		}
	}

	/// <summary>
	/// bTimeout is true for a path end or an off-screen gambling removal, and false for a death.
	/// The GameObject isn't destroyed here: removal goes through RemoveActiveFish, which runs on
	/// timeout and at once for a type 50 death. For other deaths RecoverOrDestroy removes the fish
	/// once _die is set.
	/// </summary>
	public void DestroyMyself(bool bTimeout = false)
	{

		if(_dying)
		{
			Debug.Log("Fish is Dying:" + _fish.typeId);
			return;
		}

		_destroyed = true;
        if (_fish.typeId != 50)
        {
            if (_fish.typeId < bossFishType)
            {
                //产生浮动的金币数字
                PopUpPoints _numText = transform.GetComponent<PopUpPoints>();

                // The popup shows only when there is a win, it wasn't a bomb death, and the player
                // isn't in looking mode.
                if (win_value > 0 && !_DieByBomb && !_playerModel.bOnLookingModel)
                {
                    bool hitByMe = (_hitByUserId == _playerModel.UserId) ? true : false;
                    float cost = _fish.cost * _roomModel.betX;
                    float fValue = win_value - cost;
                    if(Math.Abs(fValue) < 0.0001f)
                    {
                        fValue = 0f;
                    }
                    else
                    {
                        fValue = float.Parse(Utils.NoRoundEx(win_value - cost + 0.0001, 2));
                    }
                    _numText.PointsDisplay(win_value, hitByMe, 0);
                }
            }
        }
		else
		{
			if(!bTimeout)
			{
				// The position is mapped from the 3D camera to UI space and then to screen pixels
				// for the explosion event.
				Camera camera3D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
				Vector3 screenPosition = Utils.WorldToUI(camera3D, transform.position);

				screenPosition = Utils.GetCamera().WorldToScreenPoint(screenPosition);

				EventManager.PostEvent(Evt.BOMB_EXPLORE, screenPosition);


                _activeFishCtrl.RemoveActiveFish(transform.gameObject);
			}
		}

		// Timeouts post no FISH_DIE event.
		if(!bTimeout)
		{
			FishDieInfo info = new FishDieInfo();

			info.typeId = _fish.typeId;
			info.winMoney = win_value;
			info.pos = transform.position;
			info.userId = _hitByUserId;
			info.serialId = _fish.serialId;
			info.pellaRaBomb = _fish.fishType;
			EventManager.PostEvent(Evt.FISH_DIE, info);
		}

		if(_fish.typeId >= bossFishType && _fish.typeId != 50)
		{
			Utils.GetMain().StopResultBgm();
		}

		// Ends the worker thread in every path through this method.
		lock (_lockObj)
		{
			_timePercent = -1;
		}

		if(bTimeout)
		{
			_activeFishCtrl.RemoveActiveFish(transform.gameObject);
		}

	}

	public void RecoverOrDestroy()
	{
		if (_die)
		{
            _activeFishCtrl.RemoveActiveFish(transform.gameObject);
		}
		else
		{
			Recover();
		}
	}

	public void Speedup(float factor)
	{
		// Rebases the clock so accumulated time continues from now. Example: accuTime 3000 and
		// factor 2 give 5000 one second later.
		_SpeedAccuTime = accuTime;
		_startTime = Time.time;

		if(_fish.typeId >= bossFishType && _fish.typeId != 50)
		{
			_speedupFactor = factor * 2;
		}
		else
		{
			_speedupFactor = factor;
		}

	}

	/// <summary>
	/// Holds the fish for the given number of seconds. _startTime moves later by the time cast to
	/// uint (Froze(3) adds 3 s), so the pause isn't counted as path time.
	/// </summary>
	public void Froze(float time)
	{
		_frozeTime = time;
		_startTime += (uint)time;
	}

	/// <summary>
	/// With the gate open, a roll of index 0 plays the hit sound (only on screen, type 10 and up,
	/// not type 50) and starts the hit animation, which also closes the gate.
	/// </summary>
	public void FishHit()
	{
		if (_fishHitBool == true)
		{
			_fishRom = Choose(fRation);
			if(_fishRom  == 0)
			{
				if(_fish.isOnScreen && _fish.typeId >= 10 && _fish.typeId != 50)
				{
					AudioClip _audioClip = (AudioClip)Resources.Load(string.Format ("Audio/SceneClips/FishVoiceClips/FishHit/{0}", _fish.typeId.ToString ("00")));
					
					AudioSource.PlayClipAtPoint(_audioClip , Vector3.zero, Config.audio_volume);		
				}
				
				if(_fish.typeId != 50)
				{
					_hit = true;
					_anim.SetBool("hit", true);

					_fishHitBool = false;
				}			
			}
		}
	}
	
	#region Help Function

	/// <summary>
	/// Weighted pick. Example: weights 0.33 each sum to 0.99; a draw of 0.5 is at least 0.33,
	/// becomes 0.17 and returns index 1. The last index is the fallback if rounding lets the draw
	/// pass every weight.
	/// </summary>
	private uint Choose(float[] fRation)
	{
		float roll = 0;
		for (uint i = 0; i < fRation.Length; i++)
		{
			roll += fRation[i];
		}
		float randVale = UnityEngine.Random.Range(0, roll);
		
		for (uint i = 0; i < fRation.Length; i++)
		{
			if (randVale < fRation[i])
			{
				return i;
			}
			randVale -= fRation[i];
		}
		return (uint)(fRation.Length - 1);
	}

	#endregion
}
