/*
 * Moves one pooled bullet, detects its hits and reports them. Init loads the bullet data and path
 * and then activates the object, so OnEnable can cache who owns it and whether auto fishing runs
 * for that owner. Each Update advances the live time. An auto bullet steers toward a target fish
 * and hits it by distance in AutoHuntingProcess. Any other bullet follows a straight line from its
 * origin, bounces off screen edges in CollisionEnterWall and hits through OnTriggerEnter. Hit
 * packets go out only when the local player owns the bullet or acts as agent for its robot owner.
 * After a hit the bullet plays an explosion and returns to the pool through DestroyMyself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bullet_U3D : MonoBehaviour {
    private Bullet _bullet;
    private float _accuTime;
    private int bulletType;    // 炮弹子弹类型

    private AutoFishingCtrl _autoFishingCtrl;
    private AutoFishingModel _autoFishingModel;
    private CompetitorModel _competitorModel;
    private CannonModel _cannonModel;
    private PlayerModel _playerModel;
    private RoomModel _roomModel;
    private Network _network;
    private CannonCtrl _canonCtrl;

    /// <summary>
    /// Path points copied from _bullet.line. Index 0 is the origin SetPos measures from; in auto
    /// mode it is replaced every frame by the current position.
    /// </summary>
    private List<Vector2> _lineVect;
    private bool _bInit;
    /// <summary>
    /// Heading angle, measured from up, that Utils.line uses to move the bullet.
    /// </summary>
    private float _fAngelValue;
    private Camera Obj3DCamera;
    private bool _bRobot;
    private GameObject _fishTargetObj;
    /// <summary>
    /// Set once a hit has been handled or the target refused the hit. Update then stops calling
    /// AutoHuntingProcess.
    /// </summary>
    private bool _bRotationBullet;
    private bool _bAgaent;
    private bool _bSelf;
    private bool _bAutoShoot;
    /// <summary>
    /// Set when an auto bullet comes within 1.2 units of its target, which stops further rotation.
    /// </summary>
    private bool _hitted;
    // Use this for initialization
    void Start() {
        _playerModel = ModelMgr.GetModel<PlayerModel>();
        _roomModel = ModelMgr.GetModel<RoomModel>();
        if (_cannonModel == null) {
            _cannonModel = ModelMgr.GetModel<CannonModel>();
        }
        _autoFishingModel = ModelMgr.GetModel<AutoFishingModel>();
        Obj3DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
    }

    /// <summary>
    /// OnEnable reads _bullet.userId, so the object must be activated through Init, which assigns
    /// _bullet before SetActive(true).
    /// </summary>
    void OnEnable() {
        if(_canonCtrl == null){
            _canonCtrl = ControlMgr.GetControl<CannonCtrl>();
        }
        if (_competitorModel == null) {
            _competitorModel = ModelMgr.GetModel<CompetitorModel>();
        }
        if (_playerModel == null) {
            _playerModel = ModelMgr.GetModel<PlayerModel>();
        }
        // Three ownership flags: a robot's bullet, the local player being the robot agent, and the
        // local player's own bullet. Together they decide who sends packets.
        _bRobot = _canonCtrl.IsRobotUser(_bullet.userId);
        _bAgaent = _competitorModel.GetAgentRobot() == _playerModel.UserId;
        _bSelf = _playerModel.UserId == _bullet.userId;

        _fishTargetObj = null;
        if (this._autoFishingCtrl == null) {
            this._autoFishingCtrl = ControlMgr.GetControl<AutoFishingCtrl>();
        }
        _bAutoShoot = this._autoFishingCtrl.Running(_bullet.userId);
        // Auto bullets keep their trigger collider off, so they hit only through the distance
        // check in AutoHuntingProcess.
        if (_bAutoShoot) {
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else {
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public Bullet GetBullet() {
        return _bullet;
    }

    public void SetBulletType(int _bulletType) {
        bulletType = _bulletType;
    }

    #region 子弹碰撞检测
    /// <summary>
    /// Utils.line gives the point reached from srcPoint after durTime at the given speed and angle.
    /// The point is stored as livePos and placed in world space. Straight bullets pass total
    /// elapsed time from a fixed origin; auto bullets pass the frame delta from their last
    /// position.
    /// </summary>
    private Vector2 SetPos(Vector2 srcPoint, float durTime, float speed, float fAngelValue) {
        Vector2 pos = Utils.line(srcPoint, durTime, speed, fAngelValue);
        _bullet.livePos = pos;
        transform.position = Utils.ScreenScale2World(pos);
        return pos;
    }
    #endregion 子弹碰撞检测

    /// <summary>
    /// 自动捕捉
    /// </summary>
    /// <param name="fishObj">Fish.</param>
    private bool AutoHuntingProcess(GameObject fishObj) {
        // Despite its name, fishScreenPos is in the same space as transform.position, so the
        // distance and angle below compare the two directly.
        Vector3 fishScreenPos = Utils.WorldToUI(Obj3DCamera, fishObj.transform.position);
        Vector2 vBulletScreen = Utils.World2ScreenScale(fishScreenPos);

        float fAngle = 0;
        float speedFactor = 0;
        fAngle = Utils.Angle(transform.position, fishScreenPos, Vector3.up);
        speedFactor = Vector3.Distance(transform.position, fishScreenPos);
        // There are two thresholds. Under 1.2 only marks _hitted, which stops rotation. At 0.9 or
        // closer, and only once, the hit itself is processed.
        if (speedFactor < 1.2f) {
            if (_bAutoShoot && !_hitted) {
                _hitted = true;
            }
            if (speedFactor <= 0.9f && !_bRotationBullet) {
                Fish_U3D fishUObj = fishObj.gameObject.GetComponent<Fish_U3D>();
                Fish fish = fishUObj.FetchFishData();
                Hashtable fish1 = new Hashtable();
                ArrayList fish_list = new ArrayList();
                fish1["FSID"] = fish.serialId;
                fish1["fishLiveTime"] = fish.liveTime;
                // A fish that cannot be hit flags the bullet and returns true, so Update keeps
                // moving it but stops hunting.
                if (fishUObj.CanBeHit()) {
                    fish_list.Add(fish1);
                    fishUObj.Hit();
                    FishHitInfo tempFishInfo = new FishHitInfo();
                    tempFishInfo.typeId = fish.typeId;
                    tempFishInfo.userId = _bullet.userId;
                    tempFishInfo.fishObj = fishObj;
                    EventManager.PostEvent(Evt.FISH_HIT, tempFishInfo);
                } else {
                    _bRotationBullet = true;
                    return true;
                }

                // Only the local player's own bullet, or a robot bullet while this client is the
                // agent, reports to the server. Other clients just show the hit.
                if (_bSelf || (_bRobot && _bAgaent)) {
                    Hashtable packet = new Hashtable();
                    if (_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM) {
                        packet = Packing.Hit(_bullet.serialId, _bullet.liveTime, fish_list, true, _roomModel.Id, -1);
                    } else {
                        packet = Packing.Hit(_bullet.serialId, _bullet.liveTime, fish_list, false, -1, _bRobot ? _bullet.userId : -1);
                    }
                    _network.SendPacket(packet);
                    _bRotationBullet = true;
                }
                Vector3 explodePos = Utils.WorldToUI(Obj3DCamera, fishObj.transform.position);
                explodePos = Vector3.Lerp(transform.position, explodePos, 0.5f);
                Utils.GetMain().StartCoroutine(this.Explode(explodePos));
                this._cannonModel.FetchTrackedBullet(_bullet.serialId);
                DestroyMyself();
                // False tells Update that the bullet has gone back to the pool and must not be
                // moved this frame.
                return false;
            }
        }
        // Rotate bullet.
        if (!_hitted && fAngle > 0.1f) {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, fAngle));
        }

        // Aims one unit beside the fish. With fAngle 90 and factor -1, the point is sin 90 = 1 to
        // the left and cos 90 = 0 up. An angle of 300 is mirrored to 60 with factor 1, giving
        // +0.87 in x and +0.5 in y.
        int factor = -1;
        if (fAngle > 270) {
            fAngle = 360 - fAngle;
            factor = 1;
        }

        Vector3 desPos = new Vector3(fishScreenPos.x + (float)(factor* System.Math.Sin((fAngle * System.Math.PI / 180))), fishScreenPos.y + (float)System.Math.Cos((fAngle * System.Math.PI / 180)), 0);

        vBulletScreen = Utils.World2ScreenScale(desPos);
        // The new heading runs from the current origin to that point and is used by the next
        // SetPos.
        this._fAngelValue = Utils.Angle(this._lineVect[0], vBulletScreen, Vector2.up);

        return true;
    }

    // Update is called once per frame
    void Update() {
        if (_bullet == null) {
            return;
        }
        _accuTime += Time.deltaTime;
        // Live time in whole milliseconds; for example, 0.5 s of travel gives 500.
        this._bullet.liveTime = (uint)System.Math.Round(_accuTime * 1000);

        if (_bAutoShoot) {
            if (null == this._fishTargetObj) {
                bool agentRobot = _bAgaent;
                if (_bSelf || (_bRobot && agentRobot)) {
                    // The owner, or the robot agent, asks auto fishing for the next fish. Other
                    // clients use the target the server assigned to that user.
                    _fishTargetObj = this._autoFishingCtrl.GetNextFish(this._bullet.userId, false);
                }
                else {
                    _fishTargetObj = this._autoFishingCtrl.GetTargetFishBySrvID(_bullet.userId);
                }
                if (null != _fishTargetObj && !_bSelf) {
                    float tempAngle = 0;
                    Vector3 fishScreenPos = Utils.WorldToUI(Obj3DCamera, _fishTargetObj.transform.position);
                    Vector2 vBulletScreen = Utils.World2ScreenScale(fishScreenPos);

                    tempAngle = Utils.Angle(transform.position, fishScreenPos, Vector3.up);
                    // When the target lies more than 1 degree off the fire angle, a
                    // BULLET_UPDATE_CANON event carries the new angle.
                    if ((Mathf.Abs(tempAngle - _bullet.fireAngle) > 1)) {
                        BulletAngleInfo bulletAngle = new BulletAngleInfo();
                        bulletAngle.angle = tempAngle;
                        bulletAngle.userId = this._bullet.userId;
                        EventManager.PostEvent(Evt.BULLET_UPDATE_CANON, bulletAngle);
                    }
                }
            }
            if (null != _fishTargetObj && !_bRotationBullet && !AutoHuntingProcess(_fishTargetObj)) {
                return;
            }
            // Moving by frame delta from the last position lets the heading change each frame.
            this._lineVect[0] = SetPos(this._lineVect[0], Time.deltaTime, _bullet.speed, _fAngelValue);
        }
        else {
            // Straight bullets recompute from a fixed origin with total _accuTime, so their
            // position depends only on elapsed time.
            SetPos(this._lineVect[0], _accuTime, _bullet.speed, _fAngelValue);
        }

        Vector3 tempPos = transform.position;
        Vector3 bulletScreenPos = UICamera.mainCamera.WorldToScreenPoint(tempPos);
        if (bulletScreenPos.x < 0 || bulletScreenPos.x > Screen.width || bulletScreenPos.y < 0 || bulletScreenPos.y > Screen.height) {
            // Auto bullets leaving the screen report an empty hit and return to the pool instead
            // of bouncing.
            if (_bAutoShoot) {
                this.InvalidBullet();
                DestroyMyself();
                return;
            }
            CollisionEnterWall(bulletScreenPos);
        }
    }

    /// <summary>
    /// Only one edge is handled, checked in the order left, bottom, right, top. The bullet is
    /// clamped to that edge and its direction reflected. The path is then rebuilt from the clamped
    /// point and a point one unit along the new direction.
    /// </summary>
    private void CollisionEnterWall(Vector3 bulletScreenPos) {
        Vector3 newDirVec = Vector3.zero;
        Vector3 oldDirVec = transform.TransformDirection(Vector3.up);
        Vector3 newBulletScreenPos = bulletScreenPos;
        if (newBulletScreenPos.x <= 0) {
            newBulletScreenPos.x = 0;
            newDirVec = Vector3.Reflect(oldDirVec, Vector3.left);
        }
        else if (newBulletScreenPos.y <= 0) {
            newBulletScreenPos.y = 0;
            newDirVec = Vector3.Reflect(oldDirVec, Vector3.down);
        }
        else if (newBulletScreenPos.x >= Screen.width) {
            newBulletScreenPos.x = Screen.width;
            newDirVec = Vector3.Reflect(oldDirVec, Vector3.right);
        }
        else if (newBulletScreenPos.y >= Screen.height) {
            newBulletScreenPos.y = Screen.height;
            newDirVec = Vector3.Reflect(oldDirVec, Vector3.up);
        }

        transform.position = UICamera.mainCamera.ScreenToWorldPoint(newBulletScreenPos);
        transform.rotation = Quaternion.FromToRotation(Vector3.up, newDirVec);
        Vector2 bulletPos = Utils.World2ScreenScale(this.transform.position);
        Vector2 newBulletPos = Utils.World2ScreenScale(new Vector3(this.transform.position.x + newDirVec.x, this.transform.position.y + newDirVec.y, 0));
        this._bullet.line.Clear();
        this._bullet.AddPos(bulletPos);
        this._bullet.AddPos(newBulletPos);
        this._lineVect.Clear();
        for (int i = 0; i < this._bullet.line.Count; i++) {
            this._lineVect.Add(new Vector2(_bullet.line[i][0], _bullet.line[i][1]));
        }
        // Resetting elapsed time to 0 makes straight movement restart from the wall point. Marking
        // it inited keeps a later Init from recomputing the heading.
        ResetValue(0, true);
        this._fAngelValue = Utils.Angle(bulletPos, newBulletPos, Vector2.up);
    }

    /// <summary>
    /// Sends a Hit packet with an empty fish list, under the same ownership rule as real hits.
    /// </summary>
    public void InvalidBullet() {
        if (_network == null) {
            _network = Utils.GetNetwork();
        }
        ArrayList fish_list = new ArrayList();
        Hashtable packet = new Hashtable();

        if (_playerModel == null) {
            _playerModel = ModelMgr.GetModel<PlayerModel>();
        }
        if (_bSelf || (_bRobot && _bAgaent)) {
            if (_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM) {
                packet = Packing.Hit(_bullet.serialId, _bullet.liveTime, fish_list, true, _roomModel.Id, -1);
            } else {
                packet = Packing.Hit(_bullet.serialId, _bullet.liveTime, fish_list, false, -1, _bRobot?_bullet.userId:-1);
            }
            _network.SendPacket(packet);
        }
    }

    void OnTriggerEnter(Collider col) {
        if (this._bAutoShoot) {
            return;
        }
        if (col.CompareTag("Fish")) {
            Fish_U3D fishUObj = col.gameObject.GetComponent<Fish_U3D>();
            if (fishUObj == null) {
                return;
            }
            Fish fish = fishUObj.FetchFishData();
            if (fish == null) {
                return;
            }
            Hashtable fishHT = new Hashtable();
            ArrayList fish_list = new ArrayList();
            fishHT["FSID"] = fish.serialId;
            fishHT["fishLiveTime"] = fish.liveTime;
            // In onlooking mode, fish worth no more than 10 × lever × betX are ignored; for
            // example, lever 2 and betX 1 skip fish costing 20 or less. Otherwise, fish costing no
            // more than the bullet are ignored, except type 50.
            if (_playerModel.bOnLookingModel) {
                float bulletMuti = 10 * _bullet.lever * _roomModel.betX;
                float fishMuti = fish.cost * _roomModel.betX;
                if (bulletMuti >= fishMuti) {
                    return;
                }
            }else{
				if (_bullet.cost >= fish.cost && fish.typeId != 50) {
					return;
				}
			}
            if (fishUObj.CanBeHit()) {
                fish_list.Add(fishHT);
                fishUObj.Hit();
                FishHitInfo tempFishInfo = new FishHitInfo();
                tempFishInfo.typeId = fish.typeId;
                tempFishInfo.userId = _bullet.userId;
                tempFishInfo.fishObj = col.gameObject;
                EventManager.PostEvent(Evt.FISH_HIT, tempFishInfo);
            } else {
                _bRotationBullet = true;
                return;
            }

            if (_bSelf || (_bRobot && _bAgaent)) {
                Hashtable packet = new Hashtable();
                if (_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM) {
                    packet = Packing.Hit(_bullet.serialId, _bullet.liveTime, fish_list, true, _roomModel.Id, -1);
                } else {
                    packet = Packing.Hit(_bullet.serialId, _bullet.liveTime, fish_list, false, -1, _bRobot? _bullet.userId : -1);
                }
                _network.SendPacket(packet);
                _bRotationBullet = true;
            }

            Vector3 explodePos = Utils.WorldToUI(Obj3DCamera, col.transform.position);
            explodePos = Vector3.Lerp(transform.position, explodePos, 0.5f);
            Utils.GetMain().StartCoroutine(this.Explode(explodePos));
            this._cannonModel.FetchTrackedBullet(_bullet.serialId);
            DestroyMyself();
        }
    }

    /// <summary>
    /// Non-auto bullets may hit anything. An auto bullet may hit only its current target, and the
    /// local player's auto bullet only the locked fish while lock shooting is on.
    /// </summary>
    public bool canHit(GameObject targetFishObj) {
        if (_bAutoShoot) {
            if (_playerModel.UserId == _bullet.userId && _autoFishingModel._bStartLockShoot
                && _autoFishingModel._lockFishTarget != targetFishObj) {
                return false;
            }
            if (_fishTargetObj == null) {
                return false;
            }

            if (_fishTargetObj != targetFishObj) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A nonzero accuTime starts the bullet partway along its path.
    /// </summary>
    public void Init(Bullet b, float accuTime, bool bOnlookModel=false, int seatId = -1) {
        this._accuTime = accuTime;
        transform.position = b.startPos;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, b.fireAngle));
        gameObject.layer = LayerMask.NameToLayer("Bullet");

        this._bullet = b;
        this._lineVect = new List<Vector2>();
        this._lineVect.Clear();
        if (_network == null) {
            _network = Utils.GetNetwork();
        }
        for (int i = 0; i < this._bullet.line.Count; i++) {
            this._lineVect.Add(new Vector2(_bullet.line[i][0], _bullet.line[i][1]));
        }
        // A fresh bullet computes its heading from the first two path points, so the path needs at
        // least two. A bullet marked inited keeps its previous heading.
        if (!this._bInit) {
            this._fAngelValue = Utils.Angle(this._lineVect[0], this._lineVect[1], Vector2.up);
        }
        _bAutoShoot = ControlMgr.GetControl<AutoFishingCtrl>().Running(b.userId);
        if (_bAutoShoot) {
            this._lineVect[0] = SetPos(this._lineVect[0], this._accuTime, _bullet.speed, _fAngelValue);
        }
        else {
            SetPos(this._lineVect[0], this._accuTime, _bullet.speed, _fAngelValue);
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Per-shot flags are reset before the object goes back to the pool, so a reused bullet starts
    /// clean.
    /// </summary>
    public void DestroyMyself() {
        if (gameObject != null) {
            gameObject.SetActive(false);
            this._bInit = false;
            this._bRotationBullet = false;
            this._fishTargetObj = null;
            _hitted = false;
            BulletPool.GetInstance().RecacleBulletBack(gameObject);
        }
    }
    /// <summary>
    /// Run on Utils.GetMain(), so the explosion is recycled after 2 s even though the bullet is
    /// already back in the pool.
    /// </summary>
    public IEnumerator Explode(Vector3 p) {
        int explodeType = bulletType;
        Explode curExplode = ExplodeManager.GetInstance().GetExplode(explodeType);
        curExplode.PlayExplode(p);
        yield return new WaitForSeconds(2.0f);
        ExplodeManager.GetInstance().RecycleExplode(curExplode, explodeType);
    }

    public void ResetValue(float fAcctureTime, bool bInited) {
        this._bInit = bInited;
        this._accuTime = fAcctureTime;
    }
}
