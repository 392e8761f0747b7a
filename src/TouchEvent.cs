/*
 * Drives a five-slot 3D bet ring in the hall: the object turns about its Y axis in 72° steps, one
 * slot per bet value, and a centered tap on the front slot picks that room. Start sets the first
 * target angle from Main's nextId, or else Update sets it once from the player's money. Update
 * turns each finished touch into a swipe or a tap that changes fAngle, and ClampTargetAngle snaps
 * that angle to a slot's target rotation. LateUpdate eases the ring toward the target, and
 * IFtransfromRY reads the actual angle back into _Hall3DId. Touch handling waits until the player
 * model's returnHall flag is set.
 */
using UnityEngine;
using System;



public class TouchEvent : MonoBehaviour 
{
	float x;
	public Transform target;  //该物体用于bet按键弧线缩放
	Quaternion targetRotation;//rotation
    Quaternion _curRotation;//the value is current rotation
	float fAngle;             //摄影机绕中心旋转的角度
    Vector3 vecAxis;
    private RaycastHit hitInfo;
    Camera _obj3DCamera;
    /// <summary>
    /// Bet value per slot index in ring order: slot 0 (0°) is 1000, slot 1 (72°) is 1, slot 2
    /// (144°) is 10, slot 3 (216°) is 100 and slot 4 (288°) is 500; ClampTargetAngle,
    /// IFtransfromRY, OneUpdateScene and OneNextScene use the same order.
    /// </summary>
    int[] _iBetindex = new int[5] { 1000, 1, 10, 100, 500 };
    /// <summary>
    /// Bet value of the front slot when the last tap was read; a tap enters a room only when the
    /// touched object's name equals it.
    /// </summary>
    private int _curBetIndex;//需要压住的注
    const int NUM_OF_BET = 5;
    int iClickId = 0;
    private Vector2 _mousposition;
    private Ray ray;
    /// <summary>
    /// Set on touch begin when the touch may count as a ring tap, and cleared while the curtain is
    /// up so that release is ignored.
    /// </summary>
    private bool _bClick;
    public bool _bIsCurtained;
    /// <summary>
    /// Holds the touch-begin x, then is overwritten with the horizontal drag (end x minus start x)
    /// on release.
    /// </summary>
    private float _fxDistance;
    private Transform tempTransform;
        
    private bool _bOldIsCurtained;
    private bool _showId;
    public bool PlayerTooMach = true;
    private float _transRY;
    public int _Hall3DId = 100;
    /// <summary>
    /// Last Y angle seen by IFtransfromRY; starting at -1 makes its first call always recompute
    /// _Hall3DId.
    /// </summary>
    private float _numZhuan;
    /// <summary>
    /// 360° divided among the five slots.
    /// </summary>
    const float ROTATIONANGEL = 72f;
    private PlayerModel _playerModel;
    private AudioClip clipLand;
    private int nextId;
	// Use this for initialization
	void Start () 
    {
        _obj3DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
        hitInfo = new RaycastHit();
        _curBetIndex = 1;
        _playerModel = ModelMgr.GetModel<PlayerModel>();
        nextId = Utils.GetMain().nextId;
        _showId = true;
        targetRotation.eulerAngles = new Vector3(0f, 0f, 0f);
        // A nextId of -1 means no preset room, and Update then chooses the slot from the player's
        // money on its first active frame.
        if (nextId != -1)
        {
            OneNextScene();
        }
        transform.localRotation = targetRotation;
        _bIsCurtained = false;
        _playerModel.returnHall = false;
        _bClick = true;
        _transRY = 0;
        _numZhuan = -1;
        clipLand = Resources.Load<AudioClip>(Word.UICLIPS_CLIK);
        
	}
	
	// Update is called once per frame
    void Update() 
    {
        if (!_playerModel.returnHall)
        {
            // Nothing below runs, including the angle read-back, until returnHall becomes true;
            // Start clears it.
            return;
        }

        if (_showId && nextId == -1)
        {
            OneUpdateScene();
            _showId = false;
        }
        #region 桌布开关
        if (Input.touchCount > 0)
        {
            //如果还有小球弧线未走完，立马退出触屏事件
            if (_bIsCurtained)
            {
                // Clearing _bClick means the touch lifting now is not read as a tap until a new
                // touch begins.
                _bClick = false;
                return;
            }
            
            if (_bClick)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    try
                    {
                         if (Input.touchCount>0)
                        {
                        _mousposition = Input.GetTouch(0).position;
                        }
                         // Start x 600 and end x 400 give -200, a left swipe that adds 72° and
                         // turns the ring one slot; drags within 100 px either way count as taps.
                         _fxDistance = _mousposition.x - _fxDistance;
                         fAngle = transform.localRotation.eulerAngles.y;

                         if (_fxDistance < -100)//角度计算方式所有按顺时针为减，逆时针为加
                        {
                            fAngle += ROTATIONANGEL;
                        }
                        else if (_fxDistance > 100)
                        {
                            fAngle -= ROTATIONANGEL;
                        }
                        else
                        {
                            if (!_bClick)
                            {
                                return;
                            }
                            // The angle is rounded, divided by 72 as a float, truncated and
                            // wrapped into 0–4: 144 gives slot 2 and bet 10, while an angle still
                            // easing, such as 140, gives 1.94 and slot 1.
                            iClickId = ((int)(Mathf.RoundToInt(fAngle) / ROTATIONANGEL) + NUM_OF_BET) % NUM_OF_BET;
                             Debug.Log("#333 iClickId : = " + iClickId);

                            if (_iBetindex == null || _iBetindex.Length == 0 || iClickId >= _iBetindex.Length)
                                return;
                            _curBetIndex = _iBetindex[iClickId];
                             Debug.Log("#444  _iBetindex.Length : = " + _iBetindex.Length);

                            // hitInfo still holds the result of the touch-begin raycast, so the
                            // tap is judged by what was under the finger when it went down.
                            if (!hitInfo.collider.CompareTag("FishScene"))
                            {
                                Debug.Log("Touchevent Exception" + hitInfo.collider.name);
                                return;
                            }

                            // Slot objects are named by their bet value, so the name parses to the
                            // value compared with _curBetIndex.
                            int iTempBetValue = int.Parse(hitInfo.collider.name);
                            float iPositionfX = Input.GetTouch(0).position.x;
                            #region 区分前后点击事件
                            if (iTempBetValue == _curBetIndex &&
                                iPositionfX > 444f * Screen.width / 1334f && iPositionfX < 888f * Screen.width / 1334f)
                            {
                                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
                                EventManager.PostEvent(Evt.ROOM_CLICK_GROUPSCENE, iTempBetValue);  //发送房间id
                                Debug.Log("BetID value" + iTempBetValue);
                                AudioSource.PlayClipAtPoint(clipLand, Vector3.zero, Config.audio_volume);
                            }
                            else
                            {
                                #region 点击前后通过摄像机旋转
                                // A tap outside the central band on the neighbour one slot before
                                // turns the ring back one step, and on the neighbour one slot
                                // after turns it forward one step.
                                if (iTempBetValue == _iBetindex[(iClickId - 1 + NUM_OF_BET) % NUM_OF_BET])
                                {
                                      if (iPositionfX < 444f * Screen.width / 1334f || iPositionfX > 888f * Screen.width / 1334f)
                                    {
                                        fAngle -= ROTATIONANGEL;

                                    }
                                }
                                if (iTempBetValue == _iBetindex[(iClickId + 1 + NUM_OF_BET) % NUM_OF_BET])
                                {
                                      if (iPositionfX < 444f * Screen.width / 1334f || iPositionfX > 888f * Screen.width / 1334f)
                                    {
                                        fAngle += ROTATIONANGEL;
                                    }

                                }
                                #endregion 
                                AudioSource.PlayClipAtPoint(clipLand, Vector3.zero, Config.audio_volume);
                            }

                            Debug.Log("BetID value" + iTempBetValue);
                           
                            #endregion 区分前后触控点击事件

                        }
                    }
                    catch (Exception err)
                    {
                        Debug.Log("TouchEvent TouchEnd Exception" + err.ToString());

                    }
                    // This also runs after a caught exception, such as a collider name that is not
                    // a number, using fAngle as it stands; the returns inside the try skip it.
                    ClampTargetAngle(fAngle);
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Began && !_bIsCurtained)
            {
                Debug.Log("_bClick.Begen = " + _bClick);

                _mousposition = Input.GetTouch(0).position;
                _fxDistance = _mousposition.x;
                ray = _obj3DCamera.ScreenPointToRay(_mousposition);

                // Only the 3D layer is tested, using the camera found for that layer in Start.
                if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, 1 << LayerMask.NameToLayer("3D")))
                {
                    if (hitInfo.collider != null && hitInfo.collider.CompareTag("FishScene"))
                    {
                        _bClick = true;
                    }
                    else
                    {
                        // A hit on anything not tagged FishScene cancels the tap and returns
                        // before IFtransfromRY for this frame.
                        _bClick = false;
                        return;
                    }
                }
                else
                {
                    if (!_bIsCurtained)
                    {
                        // A touch that hits no slot is still accepted, so it can act as a swipe.
                        _bClick = true;
                    }
                    else
                    {

                        ray = Camera.main.ScreenPointToRay(_mousposition);
                        if (Physics.Raycast(ray, out hitInfo))
                        {
                            _bClick = false;
                            return;
                        }
                    }
                }


            }
        }
        #endregion
        
        IFtransfromRY();

	}

    void LateUpdate() 
    {
        // Each frame the ring covers 30% of the remaining turn toward targetRotation, so it slows
        // as it nears the slot.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, 0.3f);
		for(int i=0;i< NUM_OF_BET; i++ )
		{
            tempTransform = transform.GetChild(i);
			tempTransform.LookAt(new Vector3( tempTransform.position.x, 
                                 tempTransform.position.y, _obj3DCamera.transform.position.z));
		}
    }
    //偏移角度，根据不同的三维场景进行调整
    void ClampTargetAngle(float fAngle)
    {//计算环旋转五个中心点
        // Adding 360 before the modulo brings a negative angle into range: -72 becomes 288, and
        // 432 becomes 72.
        fAngle = (360 + fAngle) % 360;
        // Each band spans 36° either side of a slot centre, so the angle snaps to the nearest of
        // 0, 72, 144, 216 and 288.
        if (fAngle > 36 && fAngle < 108)
        {
            targetRotation.eulerAngles = new Vector3(0f, ROTATIONANGEL, 0f);
        }
        else if (fAngle > 108 && fAngle < 180)
        {
            targetRotation.eulerAngles = new Vector3(0f, 144.0f, 0f);
        }
        else if (fAngle > 180 && fAngle < 252)
        {
            targetRotation.eulerAngles = new Vector3(0f, 216.0f, 0f);
        }
        else if (fAngle > 252 && fAngle < 324)
        {
            targetRotation.eulerAngles = new Vector3(0f, 288.0f, 0f);
        }
        else
        {
            targetRotation.eulerAngles = new Vector3(0f, 0f, 0f);
        }

    }

    void IFtransfromRY()
    {
        // Reads the actual, still easing angle rather than targetRotation, so _Hall3DId follows
        // the slot currently nearest the front.
        _transRY = transform.localRotation.eulerAngles.y;
        if (_numZhuan != _transRY)//判断转动主逻辑
        {
            _numZhuan = _transRY;
        }
        else
        {
            return;
        }

        // Unity reports eulerAngles.y in the range 0–360, so this band covers 0–36 and above 324,
        // the 1000 slot.
        if ((_transRY > -36 && _transRY < 36f )|| _transRY > 324.0f)
        {
            _Hall3DId = 1000;
        }
        else if (_transRY > 36 && _transRY < 108f)
        {
            _Hall3DId = 1;
        }
        else if(_transRY > 108f && _transRY < 180f)
        {
            _Hall3DId = 10;
        }
        else if(_transRY > 180 && _transRY < 252f)
        {
            _Hall3DId = 100;
        }
        else
        {
            _Hall3DId = 500;
        }
    }
    void OneUpdateScene()
    {
        // Money picks the slot: under 10000 turns to bet 1, under 20000 to 10, under 50000 to 100,
        // under 200000 to 500 and anything higher to 1000; 30000 gives 216° and bet 100.
        if (_playerModel.Money < 10000)
        {
            targetRotation.eulerAngles = new Vector3(0f, ROTATIONANGEL, 0f);
            
        }
        else if (_playerModel.Money >= 10000 && _playerModel.Money<20000)
        {
            targetRotation.eulerAngles = new Vector3(0f, 144.0f, 0f);
           
        }
        else if (_playerModel.Money >= 20000 && _playerModel.Money<50000)
        {
            targetRotation.eulerAngles = new Vector3(0f, 216.0f, 0f);
        }
        else if (_playerModel.Money >= 50000 && _playerModel.Money<200000)
        {
            targetRotation.eulerAngles = new Vector3(0f, 288.0f, 0f);
        }
        else
        {
            targetRotation.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }
    void OneNextScene()
    {
        // A listed bet value turns to its slot; any other value, including 1000, lands on 0°, the
        // 1000 slot.
        if (nextId == 1)
        {
            targetRotation.eulerAngles = new Vector3(0f, ROTATIONANGEL, 0f);

        }
        else if (nextId == 10)
        {
            targetRotation.eulerAngles = new Vector3(0f, 144.0f, 0f);

        }
        else if (nextId == 100)
        {
            targetRotation.eulerAngles = new Vector3(0f, 216.0f, 0f);
        }
        else if (nextId == 500)
        {
            targetRotation.eulerAngles = new Vector3(0f, 288.0f, 0f);
        }
        else
        {
            targetRotation.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }
}
