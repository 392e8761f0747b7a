/*
 * Drives one seat's cannon. The Init coroutine waits for the game and for a cannon for the room's
 * bet, then finds the seat's user. After that, Update runs only for the local player's seat or for
 * a robot seat this client acts for. Each frame it aims either at the auto-hunting target or at
 * the touch point, and fires when the timeout, gambling, looking and cooldown checks allow it.
 * GenerateAndFireBullets builds a two-point bullet line and sends a Shoot packet. When the player
 * can't afford a shot, it lowers the cannon level or quits auto-hunting. InitInfo must run first,
 * since it creates cannonBase, which Update and every rotation method use.
 */
using System;
using System.Collections;
using UnityEngine;

public class Cannon_U3D : MonoBehaviour
{
	private AudioClip _soundShoot;
	/// <summary>
	/// Seat index. Seats 0 and 1 and seats 2 and 3 get different base offsets and different allowed
	/// shooting arcs.
	/// </summary>
	private int _posId;
	/// <summary>
	/// Stays -1 until Init looks up the user seated at _posId.
	/// </summary>
	private int _UserId = -1;
	private bool _self;
	private bool _bIsRobot;
	/// <summary>
	/// A robot cannon runs its firing logic only on the client whose own user id equals this value.
	/// </summary>
	private int _RobotAgentUserID = -1;
	private Cannon _cannon;
	private PlayerModel _playerModel;
	private RoomModel _roomModel;
	private NoticeCtrl _noticeCtrl;
	private TimerCtrl _timerCtrl;
	private AutoFishingCtrl _autoFishingCtrl;
	private ActiveFishCtrl _activeFishCtrl;
	private CannonModel _cannonModel;
	private CannonCtrl _cannonCtrl;
	private HuntingCtrl _huntingCtrl;
	private AutoFishingModel _autoFishModel;
	/// <summary>
	/// Time.time thresholds: nextFire applies to the local player's cannon and robotFire to a robot
	/// cannon. A shot is blocked while Time.time is at or below the threshold.
	/// </summary>
	private float nextFire = 0f;
	private float robotFire = 0f;
	public Rigidbody2D _bullet;
	private GameObject cannonBase;
	private GamblingModel _gamblingModel;
	private bool _initDone;
	/// <summary>
	/// Set while an automatic level reduction is pending. It blocks the local player's shots until
	/// the reduction coroutine or the public overload clears it.
	/// </summary>
	private bool isAutoChangeCannon;
	private void Start()
	{
		this._initDone = false;
		this.isAutoChangeCannon = false;
		base.StartCoroutine(this.Init());
		this.Obj3DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
	}
	private IEnumerator Init()
	{
		// Polls once per frame, so none of the model or controller lookups run before the global
		// init flag is set.
		while (!Main.gameInitDone)
		{
			yield return null;
		}
		this._autoFishingCtrl = ControlMgr.GetControl<AutoFishingCtrl>();
		this._playerModel = ModelMgr.GetModel<PlayerModel>();
		this._roomModel = ModelMgr.GetModel<RoomModel>();
		this._cannonModel = ModelMgr.GetModel<CannonModel>();
		this._noticeCtrl = ControlMgr.GetControl<NoticeCtrl>();
		this._timerCtrl = ControlMgr.GetControl<TimerCtrl>();
		this._cannonCtrl = ControlMgr.GetControl<CannonCtrl>();
		this._autoFishModel = ModelMgr.GetModel<AutoFishingModel>();
		this._huntingCtrl = ControlMgr.GetControl<HuntingCtrl>();
		this._activeFishCtrl = ControlMgr.GetControl<ActiveFishCtrl>();
		this._cannon = this._cannonModel.GetCannon(ModelMgr.GetModel<RoomModel>().betX);
		this._gamblingModel = ModelMgr.GetModel<GamblingModel>();
		// GetCannon can return null for the current betX, so the coroutine keeps retrying every
		// frame until it gets a cannon.
		while (this._cannon == null)
		{
			yield return null;
			this._cannon = this._cannonModel.GetCannon(ModelMgr.GetModel<RoomModel>().betX);
		}
		this._UserId = this._cannonCtrl.GetUserIdBySeatNo(this._posId);
		// Replaces the _self value passed to InitInfo with a check against the seat's actual
		// occupant.
		this._self = (this._playerModel.UserId == this._UserId);
		this._initDone = true;
		this.isAutoChangeCannon = false;
		yield break;
	}
	public object ManulShoot(int index, object param)
	{
		this._autoFishingCtrl.QuitAutoHuntingMode();
		return null;
	}
	private void Update()
	{
		if (!this._initDone)
		{
			return;
		}
		// Passes only for the local player's own cannon, or for a robot cannon whose agent is the
		// local user.
		if (!this._self && (!this._bIsRobot || this._RobotAgentUserID != this._playerModel.UserId))
		{
			return;
		}
		if (Config.pause)
		{
			return;
		}
		// Captures the current base rotation so AdjustCannonAngle and RotateCannonBase start from
		// where the cannon actually points.
		this.rotation = this.cannonBase.transform.rotation;
		if (Input.touchCount > 0)
		{
			this.bFire1Down = true;
		}
		else
		{
			this.bFire1Down = false;
		}
		if (this._autoFishingCtrl.Running(this._UserId))
		{
			// A touch on empty space or on a fish during auto-hunting asks whether to quit. No
			// confirmation appears while lock-shoot or a fish detail panel is active, but the
			// frame still ends without firing.
			if (!this._bIsRobot && this.bFire1Down && (null == UICamera.hoveredObject || UICamera.fallThrough == UICamera.hoveredObject || UICamera.hoveredObject.CompareTag("Fish")))
			{
				if (!this._autoFishModel._bStartLockShoot && !this._cannonCtrl.GetbShowFishDetail())
				{
					ViewMgr.GetView<HallView>().ShowConfirmNotice(Word.QUIT_AutoHunting, new EventDelegate(delegate()
					{
						this._autoFishingCtrl.QuitAutoHuntingMode();
						ViewMgr.GetView<HallView>().CloseConfirmNotice();
					}), new EventDelegate(delegate()
					{
						ViewMgr.GetView<HallView>().CloseConfirmNotice();
					}));
				}
				return;
			}
			// The fire-rate limit applies here to every cannon. The manual branch below
			// limits every held touch instead.
			if (Time.time <= (this._self ? this.nextFire : this.robotFire))
			{
				return;
			}
			if (this.CheckIfTimeout())
			{
				return;
			}
			this._objFishTarget = this._autoFishingCtrl.GetNextFish(this._UserId, false);
			if (null == this._objFishTarget)
			{
				return;
			}
			// In lock-shoot mode a serial id of 0 means no fish is locked yet, so a human cannon
			// waits.
			if (!this._bIsRobot && this._autoFishModel._bStartLockShoot && this._autoFishModel._lockFishSearialID == 0u)
			{
				return;
			}
		}
		else
		{
			if (this.bFire1Down)
			{
				this.mousePos = Input.GetTouch(0).position;
			}
			else
			{
				this.mousePos = Vector3.zero;
			}
			// Robot cannons never fire through the manual path, only through auto-hunting.
			if (!this._self)
			{
				return;
			}
			if (this.CheckIfTimeout())
			{
				return;
			}
			if (this._autoFishModel._bStartLockShoot)
			{
				return;
			}
			if (this.bFire1Down && Time.time <= (this._self ? this.nextFire : this.robotFire))
			{
				return;
			}
			// Ends the frame when there is no touch, or when the touch is over a UI object whose
			// name doesn't contain "Fish_". Touches on fish or on the fall-through object go on.
			if (!this.bFire1Down || (this.bFire1Down && null != UICamera.hoveredObject && UICamera.fallThrough != UICamera.hoveredObject && UICamera.hoveredObject.name.IndexOf("Fish_") == -1))
			{
				return;
			}
			if (this.bFire1Down && null != UICamera.hoveredObject && UICamera.hoveredObject.CompareTag("Fish") && this._cannonCtrl.GetbShowFishDetail())
			{
				return;
			}
		}
		// Fails when auto-hunting has no target or the aim falls outside the seat's arc. In that
		// case the cannon neither turns nor fires.
		if (!this.RotateCannonBase())
		{
			return;
		}
		if (this._gamblingModel.Start && !this._gamblingModel.Finish)
		{
			return;
		}
		// Even when looking mode or cooldown blocks the shot, a frame that gets this far still
		// resets the idle timeout counter for the local player.
		if (!this._playerModel.bOnLookingModel && !this._cannonModel.bCDState)
		{
			this.GenerateAndFireBullets();
		}
		if (this._self)
		{
			HuntingUI.t_start = 0f;
		}
	}
	/// <summary>
	/// Runs a shared idle-timeout state machine. Counting adds deltaTime until TIMEOUT_S is
	/// reached. It then goes to Timeout, or to Waiting if no notice can be shown yet. Timeout
	/// creates the notice once and moves to Disable. Only Disable returns true, and that blocks
	/// firing.
	/// </summary>
	public bool CheckIfTimeout()
	{
		bool result = false;
		switch (HuntingUI.cannonTimeoutState)
		{
		case CannonTimeoutState.Counting:
			// Time is counted only on frames that reach this check. Update sets t_start back to 0
			// whenever a frame gets through to the end.
			HuntingUI.t_start += Time.deltaTime;
			if (HuntingUI.t_start >= HuntingUI.TIMEOUT_S)
			{
				if (this._noticeCtrl.CanShowNotice())
				{
					HuntingUI.cannonTimeoutState = CannonTimeoutState.Timeout;
				}
				else
				{
					HuntingUI.cannonTimeoutState = CannonTimeoutState.Waiting;
				}
			}
			break;
		case CannonTimeoutState.Timeout:
			HuntingUI.timeOutNotice = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Room/TimeOutNotice")) as GameObject);
			// Parents the notice under the multi-hunting window found by absolute path, then
			// resets its local scale and position so it sits centred.
			HuntingUI.timeOutNotice.transform.parent = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting").transform;
			HuntingUI.timeOutNotice.transform.localScale = Vector3.one;
			HuntingUI.timeOutNotice.transform.localPosition = Vector3.zero;
			HuntingUI.t_start = 0f;
			HuntingUI.cannonTimeoutState = CannonTimeoutState.Disable;
			break;
		case CannonTimeoutState.Waiting:
			if (this._noticeCtrl.CanShowNotice())
			{
				HuntingUI.cannonTimeoutState = CannonTimeoutState.Timeout;
			}
			break;
		case CannonTimeoutState.Disable:
			result = true;
			break;
		}
		return result;
	}
	private void BrokenNotice()
	{
		// Cost of one shot is bulletCost × level × betX. For example, with bulletCost 1, level 10
		// and betX 2 the shot costs 20. A balance of 15 then shows a notice, unless the player is
		// in a tournament room.
		double num = (double)(this._cannon.bulletCost * (float)this._cannonModel.GetBulletLever() * this._roomModel.betX);
		// Room type 5 checks the trial balance and every other room checks the real balance.
		double money = (this._roomModel.roomType != 5) ? this._playerModel.Money : this._playerModel.TryMoney;
		if (money - num < 0.0 && this._playerModel.SceneId != PlayerScene.SCENE_TOURNAMENT_ROOM)
		{
			if (this._playerModel.UserType == "try")
			{
				this._noticeCtrl.ShowNoticeText(Word.NO_MONEY_FOR_TRY, false, 3, null);
			}
			else
			{
				this._noticeCtrl.ShowNoticeText(Word.RECHARGE_NOTICE_FOR_FORMAL, false, 3, null);
			}
		}
	}
	public void AdjustCannonAngle()
	{
		float axis = Input.GetAxis("Horizontal");
		this.angle = this.rotation.eulerAngles.z;
		if (axis != 0f)
		{
			// Each call turns the cannon 2° per unit of axis, against the axis sign, and wraps
			// negative angles into 0–360.
			this.angle += -2f * axis;
			if (this.angle < 0f)
			{
				this.angle += 360f;
			}
			if (this.angle > 90f && this.angle < 270f)
			{
				// Angles in the lower band (90, 270) snap to the nearest edge. For example, 89°
				// with axis -1 becomes 91° and then snaps to 90°.
				this.angle = ((axis >= 0f) ? 270f : 90f);
			}
			this.rotation.eulerAngles = new Vector3(0f, 0f, this.angle);
			this.cannonBase.transform.rotation = this.rotation;
		}
	}
	public void RotateByBullet(Vector3 bulletWorldPos)
	{
		this.angle = Utils.Angle(this.cannonBase.transform.position, bulletWorldPos, Vector3.up);
		// Ignores targets in the lower band whatever the seat, unlike RotateByBulletAngle, which
		// uses the seat-specific arc.
		if (this.angle > 90f && this.angle < 270f)
		{
			return;
		}
		this.cannonBase.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.angle));
	}
	public void RotateByBulletAngle(float angle)
	{
		if (!this.IsShootAngleMatched(angle))
		{
			return;
		}
		this.cannonBase.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
	}
	public bool RotateCannonBase()
	{
		Vector3 zero = Vector3.zero;
		// Auto-hunting aims at the target fish mapped from the 3D camera into UI space. A touch is
		// converted with ScreenToWorldPoint. If neither applies, the last angle is kept.
		if (this._autoFishingCtrl.Running(this._UserId))
		{
			this._objFishTarget = this._autoFishingCtrl.GetNextFish(this._UserId, false);
			if (null == this._objFishTarget)
			{
				return false;
			}
			this.angle = Utils.Angle(this.cannonBase.transform.position, Utils.WorldToUI(this.Obj3DCamera, this._objFishTarget.transform.position), Vector3.up);
		}
		else if (this.bFire1Down)
		{
			zero = Utils.GetCamera().ScreenToWorldPoint(this.mousePos);
			this.angle = Utils.Angle(this.cannonBase.transform.position, zero, Vector3.up);
		}
		if (!this.IsShootAngleMatched(this.angle))
		{
			return false;
		}
		this.rotation = this.cannonBase.transform.rotation;
		this.rotation.eulerAngles = new Vector3(0f, 0f, this.angle);
		this.cannonBase.transform.rotation = this.rotation;
		return true;
	}
	/// <summary>
	/// Seats 0 and 1 accept angles below 100° or above 260°, an arc that wraps through 0. Seats 2
	/// and 3 accept angles strictly between 80° and 280°. For example, 50° passes for seat 0 but
	/// fails for seat 2.
	/// </summary>
	public bool IsShootAngleMatched(float angle)
	{
		if (this._posId < 2)
		{
			if (angle < 100f || angle > 260f)
			{
				return true;
			}
		}
		else if (angle > 80f && angle < 280f)
		{
			return true;
		}
		return false;
	}
	public void GenerateAndFireBullets()
	{
		if (this._self && this.isAutoChangeCannon)
		{
			return;
		}
		if (this._self && this._playerModel.IsFirstFire)
		{
			this._playerModel.IsFirstFire = false;
			EventManager.PostEvent(Evt.CMD_HIDE_MY_CANNON_ARROW, null);
		}
		// The local player's level comes from its own selection, and any other user's level comes
		// from the per-user records.
		int roomLevel = (!this._self) ? this._cannonModel.GetOthersBulletLever(this._UserId) : this._cannonModel.GetBulletLever();
		if (this.IsMoneyEnoughToFire(this._UserId, roomLevel))
		{
			Bullet bullet = new Bullet();
			bullet.fireTime = this._timerCtrl.GetCurrentTime();
			// Increments the shared counter, then appends the seat as the last digit. For example,
			// counter 41 and seat 3 give serialId 423.
			bullet.serialId = (CannonModel.bulletSerialId += 1u) * 10u + (uint)this._posId;
			bullet.fireAngle = this.angle;
			bullet.userId = this._UserId;
			bullet.sort = (int)this._roomModel.betX;
			bullet.lever = roomLevel;
			int seatNo = this._cannonCtrl.GetSeatNo(bullet.userId);
			bullet.cost = this._cannonModel.bulletTrueCost[seatNo];
			Vector2 vector = Utils.World2ScreenScale(this.cannonBase.transform.position);
			// A bullet line is two points: the cannon base position in screen scale, then a second
			// point added below.
			bullet.AddPos(vector);
			Vector2 vector2;
			if (this._autoFishingCtrl.Running(this._UserId))
			{
				bullet.speed = this._cannon.bulletSpeed * 3f;
				// Passing true here, unlike in the aiming code, asks for the fish the bullet is
				// actually sent toward. If there is none, nothing is sent.
				GameObject nextFish = this._autoFishingCtrl.GetNextFish(this._UserId, true);
				if (null == nextFish)
				{
					return;
				}
				Vector3 vector3 = Utils.WorldToUI(this.Obj3DCamera, nextFish.transform.position);
				int num = -1;
				// Angles above 270° are folded to 360 − angle and the x offset's sign is flipped.
				// For example, 30° gives an offset of (-0.5, 0.866) and 330° gives (0.5, 0.866).
				// fireAngle was recorded before this fold, but this.angle is left changed
				// afterwards.
				if (this.angle > 270f)
				{
					this.angle = 360f - this.angle;
					num = 1;
				}
				Vector3 pos = new Vector3(vector3.x + (float)((double)num * Math.Sin((double)this.angle * 3.1415926535897931 / 180.0)), vector3.y + (float)Math.Cos((double)this.angle * 3.1415926535897931 / 180.0), 0f);
				vector2 = Utils.World2ScreenScale(pos);
			}
			else
			{
				bullet.speed = this._cannon.bulletSpeed * 3f;
				if (this.bFire1Down)
				{
					// While a touch is held, the second point is the touch position itself.
					vector2 = Utils.Screen2ScreenScale(this.mousePos);
				}
				else
				{
					int num2 = -1;
					if (this.angle > 270f)
					{
						this.angle = 360f - this.angle;
						num2 = 1;
					}
					Vector3 pos2 = new Vector3(base.transform.position.x + (float)((double)num2 * Math.Sin((double)this.angle * 3.1415926535897931 / 180.0)), base.transform.position.y + (float)Math.Cos((double)this.angle * 3.1415926535897931 / 180.0), 0f);
					vector2 = Utils.World2ScreenScale(pos2);
				}
			}
			bullet.AddPos(vector2);
			if (this._self)
			{
				EventManager.PostEvent(Evt.SHOW_MY_BULLET, bullet);
			}
			Hashtable packet = new Hashtable();
			if (this._playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM)
			{
				// Tournament shots carry the room id and no agent id. Other shots carry the user
				// id only when this is a robot cannon.
				packet = Packing.Shoot(bullet.fireTime, this._cannon.id, bullet.lever, bullet.serialId, new ArrayList(bullet.line.ToArray()), true, this._roomModel.Id, -1);
			}
			else
			{
				packet = Packing.Shoot(bullet.fireTime, this._cannon.id, bullet.lever, bullet.serialId, new ArrayList(bullet.line.ToArray()), false, -1, (!this._bIsRobot) ? -1 : this._UserId);
			}
			EventManager.SendEvent(Evt.TIMER_DELAY_START, 602);
			Utils.GetNetwork().SendPacket(packet);
			if (this._self)
			{
				// _CanonSpeed is in milliseconds, so for example 200 gives a 0.2 s gap. Robot
				// cannons use a fixed 0.25 s gap and return before the tips handling.
				this.nextFire = Time.time + this._cannonModel._CanonSpeed * 0.001f;
			}
			else
			{
				this.robotFire = Time.time + 0.25f;
				return;
			}
			if (TipsCtrl.Instance.curTipsType == TipsType.TIPS_MOUSE_HIT)
			{
				TipsCtrl.Instance.SetTipsState(false);
				Utils.GetMain().StartCoroutine(Utils.GetMain().SetInterval(30f));
				TipsCtrl.Instance.curTipsType = TipsType.MAX;
			}
			return;
		}
		// Reached when the shot can't be afforded. num3 is the current level's position in the
		// level list.
		int num3 = (!this._self) ? this._cannonModel.GetOthersBulletLeverIdx(this._UserId) : this._cannonModel.GetBulletLeverIdx();
		if (this._self)
		{
			AudioClip clip = Resources.Load<AudioClip>(Word.SCENECLIPS_LOCK_FISH);
			AudioSource.PlayClipAtPoint(clip, base.transform.position, Config.audio_volume);
			// The local player is already at the lowest level, so auto-hunting stops and the
			// out-of-money event is posted.
			if (num3 == 0)
			{
				if (this._autoFishingCtrl.Running(this._UserId))
				{
					this._autoFishingCtrl.QuitAutoHuntingMode(this._UserId);
				}
				EventManager.PostSingleEvent(Evt.LED_AMLS_MONEY, false);
			}
			else
			{
				EventManager.PostEvent(Evt.CAD_AUTO_REDUCE_CANNON_LEVEL, null);
				this.isAutoChangeCannon = true;
				int targetLevelIndex = this.TargetCannonLevelIndex(this._UserId);
				// Runs on the main object's coroutine runner. Firing stays blocked by
				// isAutoChangeCannon until the coroutine clears it.
				Utils.GetMain().StartCoroutine(this.AutoReduceCannonLevel(targetLevelIndex));
			}
		}
		else if (num3 > 0)
		{
			num3--;
			// A robot cannon steps down one entry at once, with no delay and no sound.
			this._cannonCtrl.SetBulletLever(this._UserId, this._cannonModel.FetchCannonLeverNs()[num3]);
		}
		else if (this._autoFishingCtrl.Running(this._UserId))
		{
			this._autoFishingCtrl.QuitAutoHuntingMode(this._UserId);
		}
	}
	private bool IsMoneyEnoughToFire(int _UserId, int level = -1)
	{
		if (level == -1)
		{
			level = ((!this._self) ? this._cannonModel.GetOthersBulletLever(_UserId) : this._cannonModel.GetBulletLever());
		}
		double competitorMoney = this._cannonCtrl.GetCompetitorMoney(_UserId);
		// The 0.0001 margin lets an exact match pass despite float rounding. For example, a
		// balance of 20 against a cost of 1 × 10 × 2 = 20 can fire. Accounts that haven't finished
		// initialising can never fire.
		double num = competitorMoney - (double)(this._cannon.bulletCost * (float)level * this._roomModel.betX);
		num += 0.0001;
		return num >= 0.0 && this._playerModel.InitAccountDone;
	}
	private IEnumerator AutoReduceCannonLevel(int targetLevelIndex)
	{
		yield return new WaitForSeconds((float)Config.autoReduceCannonCdTime);
		// The level is applied only if nothing has cleared the flag during the wait. The target
		// index was worked out before the wait.
		if (this.isAutoChangeCannon)
		{
			this._cannonCtrl.SetBulletLever(this._UserId, targetLevelIndex);
			yield return new WaitForSeconds(0.1f);
			// Waits a moment after the level change before refreshing fish transparency with the
			// new cost of the local seat.
			this._activeFishCtrl.UpdataFishTransparentState(this._cannonModel.bulletTrueCost[this._cannonCtrl.GetSelfSeatNo()]);
		}
		// Even at the lowest level the player may still be unable to pay, which ends auto-hunting.
		if (targetLevelIndex == 0 && !this.IsMoneyEnoughToFire(this._UserId, -1))
		{
			if (this._autoFishingCtrl.Running(this._UserId))
			{
				this._autoFishingCtrl.QuitAutoHuntingMode(this._UserId);
			}
			EventManager.PostSingleEvent(Evt.LED_AMLS_MONEY, false);
		}
		this.isAutoChangeCannon = false;
		yield break;
	}
	/// <summary>
	/// Immediate version with no delay. With isAutoChange false it only checks money and clears the
	/// pending flag.
	/// </summary>
	public void AutoReduceCannonLevel(bool isAutoChange = true)
	{
		int num = this.TargetCannonLevelIndex(this._UserId);
		if (isAutoChange)
		{
			this._cannonCtrl.SetBulletLever(this._UserId, num);
		}
		if (num == 0 && !this.IsMoneyEnoughToFire(this._UserId, -1))
		{
			EventManager.PostSingleEvent(Evt.LED_AMLS_MONEY, false);
		}
		this.isAutoChangeCannon = false;
	}
	/// <summary>
	/// Scans from the current level index down to 0 and returns the first affordable one, or 0 if
	/// none is affordable. For example, with levels [1,2,5,10] at index 3, bulletCost 1, betX 2 and
	/// a balance of 12: level 10 costs 20 and fails, level 5 costs 10 and passes, so the result is
	/// 2.
	/// </summary>
	private int TargetCannonLevelIndex(int _UserId)
	{
		int result = 0;
		int num = (!this._self) ? this._cannonModel.GetOthersBulletLeverIdx(_UserId) : this._cannonModel.GetBulletLeverIdx();
		int num2 = 1;
		double num3 = 0.0;
		for (int i = num; i >= 0; i--)
		{
			num2 = this._cannonModel.FetchCannonLeverNs()[i];
			num3 = this._cannonCtrl.GetCompetitorMoney(_UserId) - (double)(this._cannon.bulletCost * (float)num2 * this._roomModel.betX);
			num3 += 0.0001;
			if (num3 >= 0.0 && this._playerModel.InitAccountDone)
			{
				result = i;
				break;
			}
		}
		return result;
	}
	public void DisplayAnimation()
	{
	}
	public void TransferCannonData(Cannon c)
	{
		this._cannon = c;
	}
	/// <summary>
	/// Puts a new CannonBase under parent and reparents this object under it, so rotating the base
	/// turns the cannon. Seats 0 and 1 sit 20 units lower and seats 2 and 3 sit 22 units higher.
	/// </summary>
	public void InitInfo(Transform parent, int posId, bool self, bool bRobot = false)
	{
		this.cannonBase = new GameObject();
		this.cannonBase.name = "CannonBase";
		this.cannonBase.transform.parent = parent;
		this.cannonBase.transform.localScale = Vector3.one;
		this.cannonBase.transform.localRotation = Quaternion.identity;
		switch (posId)
		{
		case 0:
			this.cannonBase.transform.localPosition = new Vector3(0f, -20f, 0f);
			break;
		case 1:
			this.cannonBase.transform.localPosition = new Vector3(0f, -20f, 0f);
			break;
		case 2:
			this.cannonBase.transform.localPosition = new Vector3(0f, 22f, 0f);
			this.cannonBase.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			break;
		case 3:
			this.cannonBase.transform.localPosition = new Vector3(0f, 22f, 0f);
			this.cannonBase.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			break;
		}
		base.transform.parent = this.cannonBase.transform;
		base.transform.localPosition = Vector3.zero;
		base.transform.localRotation = Quaternion.identity;
		base.transform.localScale = Vector3.one;
		this._posId = posId;
		this._self = self;
		this._bIsRobot = bRobot;
	}
	public void SetAgentUserID(int userID)
	{
		this._RobotAgentUserID = userID;
	}
	private Camera Obj3DCamera;
	private GameObject _objFishTarget;
	/// <summary>
	/// Set while aiming and then read by GenerateAndFireBullets as the shot's fire angle.
	/// </summary>
	private float angle;
	/// <summary>
	/// Holds the first touch's screen position, or zero when there is no touch.
	/// </summary>
	private Vector3 mousePos;
	private Quaternion rotation;
	private bool bFire1Down;
}
