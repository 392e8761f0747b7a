/*
 * Lets a player lock onto a fish by touching it in the hunting scene. Start caches the cannon and
 * auto-fishing models and hides the bomb aim and bomb line widgets. It also finds the camera that
 * renders the 3D layer, which Update depends on, so Start must run first. A touch that begins on a
 * fish collider stores that fish's GameObject in the shared auto-fishing model as the lock target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyCursor : MonoBehaviour
{
    public static GameObject showDetailSignFish = null;

    GameObject costBulletFlying;
    CannonModel _canonModel;
    AutoFishingModel _autoFishModel;

    const float DURATION = 0.2f;

    Transform _bombAimIconObj;
    GameObject _bombLineIconObj;

    Vector2 _mousposition;
    Ray _ray;

    Camera Obj3DCamera;

    void Start()
    {
        _canonModel = ModelMgr.GetModel<CannonModel>();
        _autoFishModel =ModelMgr.GetModel<AutoFishingModel>();
        // Each absolute path must exist when Start runs, because the result of GameObject.Find is
        // dereferenced straight away.
        _bombAimIconObj = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/HuntingUI/BombAimIcon").transform;
        _bombAimIconObj.gameObject.SetActive(false);

        _bombLineIconObj = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/HuntingUI/BombLine").gameObject;
        _bombLineIconObj.gameObject.SetActive(false);

        costBulletFlying = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/CostBulletFlying").gameObject;
        Obj3DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
    }
    void Update()
    {
        //获取当前场景索引号
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch is read, and only in the frame it begins, so a held finger
                // or a second finger never changes the target.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    //触摸按下
                    _mousposition = Input.GetTouch(0).position;
                    _ray = Obj3DCamera.ScreenPointToRay(_mousposition);
                    RaycastHit hit;
                    // The layer mask has just the bit for the "3D" layer set, so only colliders on
                    // that layer can be hit.
                    if (Physics.Raycast(_ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("3D")))
                    {
                        //点击到的时候
                        if (hit.collider == null || !hit.collider.CompareTag("Fish"))
                            return;
                        Fish_U3D fishO = hit.collider.gameObject.GetComponent<Fish_U3D>();
                        GameObject fishTarget = hit.collider.gameObject;
                        // A lock is taken only while no fish detail view is shown, lock shooting
                        // has been started, and the fish is not flagged transparent.
                        if (_canonModel.bShowFishDetail == false)
                        {
                            if (_autoFishModel._bStartLockShoot && (!fishO.FetchFishData().bShowTransparent))
                            {
                                _autoFishModel._lockFishTarget = fishTarget;
                            }
                        }
                    }
                }
            }
        }
    }
}
