/*
 * Plays bomb explosions in the room scene. Four events drive it: the local player's bomb, a bomb
 * fired by another player, the bomb's coin award info and the explosion result. LevelInit loads
 * the bomb and flash prefabs and finds the UI root. Each bomb event stores the screen-pixel bomb
 * point in _position and in the hunting controller, then starts BombEnd. BombEnd spawns the flash
 * and plays the sound; for the local player's bomb only, after 0.7 seconds it hits each listed
 * fish and plays a pooled explosion on it. The result event flies a coin panel from the bomb point
 * to the player's money display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

/// <summary>
/// 炸弹爆炸视图.
/// </summary>
public class BombFlashView : ViewBase
{
	//gameObject bundle
	private GameObject goBombFlashBundle;
	/// <summary>
	/// Bomb sprite prefab. While it is null, InitBomb and InitFlash return without doing anything.
	/// </summary>
	private GameObject goBombBundle;
	
	//the position of the bomb to explode.
	private Vector3 _position;
	private GameObject panelObj;	//面板对象
	/// <summary>
	/// Replaced by the award event's payload, then posted again from CleanUp.
	/// </summary>
	private PopUpCoinInfo info;

	//==========data======================
	private RoomModel _roomModel;            								// 房间数据。
	private ActiveFishModel _activeFishModel;
	private HuntingCtrl _huntingCtrl;
    private CameraShake _shankeAnim;        //＂摇晃＂动画
	private PlayerModel _playerModel;
	/// <summary>
	/// Looked up on the first explosion result and reused for later ones.
	/// </summary>
	private Transform _moneyObj;
	
	public BombFlashView()
	{

	}

	public override void PostInit()
	{
		// 活鱼数据。
		_activeFishModel = GetModel<ActiveFishModel>();
		
		// 房间数据。
		_roomModel = GetModel<RoomModel>();
		
		// 捕鱼控制器。
		_huntingCtrl = GetControl<HuntingCtrl>();
		
		// 玩家数据。
		_playerModel = GetModel<PlayerModel> ();
		
		//just handle with some cases.
		List<int> sceneLevel = new List<int>();
		// Levels 2 and 5 go to SetSceneLevel, but BOMB_EXPLORE is only acted on in level 2.
		sceneLevel.Add (2);
		sceneLevel.Add (5);
		SetSceneLevel (sceneLevel);
		
		//register event
		EventManager.RegisterEvent(Evt.BOMB_EXPLORE, this);
		EventManager.RegisterEvent(Evt.BOMBFISH_AWARD_COIN, this);
		//net event
		EventManager.RegisterEvent(Evt.NET_BOMB_FISHING_SHOOT_BACK, this);
		EventManager.RegisterEvent(Evt.BOMB_EXPLORE_RESULT, this);
	}
	
	//减少对象的创建和销毁，常用的东西尽量先创建。
	protected override void LevelInit()
	{
		// Cleared so the guards in InitBomb and InitFlash skip bombs until CreateGOFromBundle has
		// reloaded the prefabs for this level.
		goBombFlashBundle = null;
		goBombBundle = null;
		panelObj = GameObject.Find ("UI Root");
		info = new PopUpCoinInfo();
		
		//create bomb and bomb flash gameobject.
		Utils.GetMain().StartCoroutine(CreateGOFromBundle());
	}
	
	protected override void SafeProcessEvent(Evt evt, object param)
	{
		switch(evt)
		{
		case Evt.BOMB_EXPLORE:
			//position
			if (Application.loadedLevel == 2)
			{
				// The param must be a boxed Vector3 in screen pixels, or the cast throws.
				_position = (Vector3)param;
				_huntingCtrl._bombPos = _position;
				InitBomb(true);
			}
			break;
		case Evt.BOMBFISH_AWARD_COIN:
			{
				//static point
				info = param as PopUpCoinInfo;
				// Takes whatever bomb position was stored last, so a bomb event should arrive
				// before this one.
				info.pos = _position;
				info.stayTime = 1.3f;
			}
			break;
		case Evt.NET_BOMB_FISHING_SHOOT_BACK:
		{
			Hashtable content = (Hashtable)param;
			
			// Messages with no userId or from the local player are ignored, because the local bomb
			// arrives through BOMB_EXPLORE.
			if (content["userId"] == null || int.Parse(content["userId"].ToString()) == _huntingCtrl.GetModel<PlayerModel>().UserId)
				break;
			
			int userid = this.GetControl<CannonCtrl>().GetOtherSeatNo(int.Parse(content["userId"].ToString()));
			
			ArrayList pos = content["pos"] as ArrayList;
			Vector3 _pos = Vector3.zero;
			
			// Entries 3 and 4 of pos give x and y, so the list needs at least five entries; for
			// example, "400" and "300" give (400, 300, 0).
			_pos = new Vector3(float.Parse(pos[3].ToString()), float.Parse(pos[4].ToString()), 0);
			
			//init the position.
			_position = _pos;
			_huntingCtrl._bombPos = _position;
			//initialize the bomb
			InitBomb(false);
			break;
		}
		case Evt.BOMB_EXPLORE_RESULT:
		{
			//自己已经使用过自动射击，转而观看别人射击
			if (_playerModel.bOnLookingModel)
				return;

			if(_moneyObj == null)
			{
				int seat = GetControl<CannonCtrl>().GetSeatNo(_playerModel.UserId);
				// The seat number is zero-based: seat 0 maps to Battery1.
				_moneyObj = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery/Battery"+(seat+1)+"/BatteryPanel/moneyBg").transform;
			}
			float odds = (float)param;
			// The panel waits 3 seconds at the bomb's world point, then flies to the money
			// background.
			BombResult(odds,_moneyObj.position,Utils.GetCamera().ScreenToWorldPoint(_position),3);
		}
			break;
		}
	}
	
	private IEnumerator CreateGOFromBundle()
	{		
		//create bundle
		//bomb
		string goName = "Room-Bomb";
		// If the resource is missing, the "as" cast leaves the field null and later guards skip
		// the bomb.
		goBombBundle = Resources.Load("Prefabs/UI/Room/" + goName) as GameObject;

		//bomb flash
		goName = "Room-BombExploreFlash";
		goBombFlashBundle = Resources.Load("ToBeBundle/Room-BombFlash/" + goName) as GameObject;
		// Both loads finish in the coroutine's first step.
		yield break;
	}
	
	private void InitBomb(bool isMySelf)
	{
		//to resolve the error brought by "Game quit"
		if(!goBombBundle)
		{
			return;
		}
		Utils.GetMain().StartCoroutine (BombEnd (isMySelf));
	}

	public IEnumerator BombEnd(bool isMySelf)
	{
		//invoke the bomb flash effect.
		InitBombFlash();
		AudioClip bossDie = Resources.Load<AudioClip>(Word.SCENECLIPS_BOMB);
		AudioSource.PlayClipAtPoint(bossDie, Vector3.zero, Config.audio_volume);
		// The 0.7 second wait lets the flash play before the fish react.
		yield return new WaitForSeconds(0.7f);
		//将我自己的炸鱼特效显示出来
		if (isMySelf)
		{
			List<GameObject> tempfishlist = _activeFishModel.BombedFishsOnScreenList;
			if (tempfishlist != null)
			{
				for (int i = 0; i < tempfishlist.Count; ++i)
				{
					// Entries for fish that have already been destroyed are skipped.
					if (tempfishlist[i] != null)
					{
						Debug.Log("Fish Hit By Bomb:" + tempfishlist[i].name);
						tempfishlist[i].GetComponent<Fish_U3D>().Hit();
						//show explode effect.
						Utils.GetMain().StartCoroutine(ShowExplode(tempfishlist[i].transform.position));
					}
				}
			}
		}
	}
	
	public void InitBombFlash()
	{
		if (!goBombFlashBundle)
		{
			return;
		}
		
		GameObject goFlash = GameObject.Instantiate(goBombFlashBundle) as GameObject;
		goFlash.layer = LayerMask.NameToLayer("foreground");
		// _position is in screen pixels, so it is converted to a world point here.
		goFlash.transform.position = Utils.GetCamera().ScreenToWorldPoint (_position);
		goFlash.transform.localScale = Vector3.one;
		goFlash.SetActive(true);
		GameObject.Destroy(goFlash, 1.1f);
	}
	
	public void InitFlash(Vector3 endP)
	{
		//to resolve the error brought by "Game quit"
		if(!goBombBundle)
		{
			return;
		}
		GameObject go = GameObject.Instantiate(goBombBundle) as GameObject;
		go.layer = LayerMask.NameToLayer("foreground");
		go.transform.parent = panelObj.transform;
		
		//resize
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		
		float orisize = sr.bounds.size.x;
		// For example, points 100 pixels apart with a sprite 2 units wide give a factor of 50, so
		// the scale is 288 × 50 = 14400.
		float theReSize = (Vector3.Distance(_position, endP)/orisize);//_position的坐标是像素。
		go.transform.localScale = new Vector3(288*theReSize, 288*theReSize, 1);
		
		//rotate
		float rotation = Utils.Angle(_position, endP, Vector3.right);
		go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
		
		//position
		go.transform.position = new Vector3(_position.x/2+endP.x/2, _position.y/2+endP.y/2, 0);
		GameObject.Destroy(go, 1f);
	}

	public IEnumerator CleanUp()
	{
		EventManager.PostEvent(Evt.BOMB_SHOW_AWARD_COIN, info);
		// Posts the award info, then clears PartyBonus one second later.
		yield return new WaitForSeconds(1.0f);
		//reset to zero
		_roomModel.PartyBonus = 0f;
	}
	
	//对方爆炸结果显示
	public void BombResult(float Money, Vector3 worldToPos, Vector3 worldFromPos, float fstayTime)
	{
		GameObject FishBombObj = Instantiate (Resources.Load("Prefabs/UI/shared/Scroll/CoinScrollPanel")) as GameObject;
		FishBombObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		FishBombObj.transform.position = worldFromPos;
		FishBombObj.transform.localRotation = Quaternion.identity ;
		
		//渐进渐远
		TweenScale twscale = FishBombObj.AddComponent<TweenScale>();
		twscale.from = Vector3.one;
		twscale.to = new Vector3(0.3f,0.3f,0.3f);
		twscale.duration = 1f;
		// Both tweens hold for fstayTime and then run for 1 second, so with 3 the panel arrives at
		// about 4 seconds.
		twscale.delay = fstayTime;
        twscale.enabled = true;
		twscale.PlayForward();
		//位移
		TweenPosition tp = FishBombObj.AddComponent<TweenPosition>();
		tp.from = worldFromPos;
		tp.to = worldToPos;
		tp.duration = 1f;
		tp.delay = fstayTime;
        tp.enabled = true;
		// The panel is removed when the move tween finishes.
		EventDelegate.Add(tp.onFinished,()=>{
			FishBombObj.SetActive(false);
			Destroy(FishBombObj);
		});
		tp.PlayForward();
		
		//图片转换
		TurnTableRotation turntableTrm = FishBombObj.GetComponent<TurnTableRotation>();
		// The flip starts 1.5 seconds before the stay ends: with 3, that is after 1.5 seconds.
		Utils.GetMain().StartCoroutine(turntableTrm.FlipStart(Money,fstayTime - 1.5f));
	}
	
	private IEnumerator ShowExplode(Vector3 _pos)
	{
		// The explosion is taken from the pool and returned to it after 2 seconds.
		Explode curExplode = ExplodeManager.GetInstance().GetExplode((int)EXPLODE_TYPE.Bomb);
		curExplode.PlayExplode(_pos);
		yield return new WaitForSeconds(2f);
		ExplodeManager.GetInstance().RecycleExplode(curExplode, (int)EXPLODE_TYPE.Bomb);
	}
}
