/*
 * Builds and refreshes the player info bar at the top of the hall scene (level 1): head icon,
 * name, UID, money and diamonds. InitData instantiates the bar once and binds its two top-up
 * buttons. The CMD_DISPLAY_HALL_PLAYER_INFO event then fills the labels from PlayerModel. The
 * labels that InitData caches must exist before that event arrives.
 */
using UnityEngine;

public class PlayerView : ViewBase
{
    private PlayerModel _playerModel;
    private GameObject _playerInfo;

    private UITexture texHeadIcon;
    private UILabel uilName;
    private UILabel uilUID;

    private UILabel uilMoney;
    private UIButton addMoneyBtn;

    private UILabel uilDiamon;
    private UIButton addDiamonBtn;

    private UILabel uilMailCount;
    private const int ITEM_COUNT = 5;

    public PlayerView()
        : base()
    {
    }

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        SetSceneLevel(1);
        EventManager.RegisterEvent(Evt.CMD_DISPLAY_HALL_PLAYER_INFO, this);
    }

    protected override void LevelInit()
    {
        InitData();
    }

    /// <summary>
    /// Events are ignored while the player scene is still loading.
    /// </summary>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        if (ModelMgr.GetModel<PlayerModel>().SceneId == PlayerScene.SCENE_LOADING)
        {
            return;
        }
        switch (evt)
        {
            case Evt.CMD_DISPLAY_HALL_PLAYER_INFO:
                // A null label is looked up at "UILabel-Name", a different path from the
                // "name/userName" used by InitData.
                if (uilName == null)
                {
                    uilName = _playerInfo.transform.FindChild("UILabel-Name").GetComponent<UILabel>();
                }
                string nickName = string.Empty;
                nickName = PlayerModel.NickName;

                // Names that pass IsAllChenise with argument 5 are cut at 10, all others at 9,
                // with "..." appended by GetSubString.
                if (Utils.IsAllChenise(nickName, 5))
                {
                    uilName.text = Utils.GetSubString(nickName, 10, "...");
                }
                else
                {
                    uilName.text = Utils.GetSubString(nickName, 9, "...");
                }

                if (uilMoney == null)
                {
                    uilMoney = _playerInfo.transform.FindChild("UILabel-Money").GetComponent<UILabel>();
                }
                // Room type 5 shows the player's TryMoney balance instead of Money; both are
                // formatted by NoRoundEx to two decimals.
                uilMoney.text = GetModel<RoomModel>().roomType == 5 ? Utils.NoRoundEx(_playerModel.TryMoney, 2) : Utils.NoRoundEx(_playerModel.Money, 2);

                uilDiamon.text = _playerModel.UserDiamonds.ToString();

                if (uilUID != null)
                {
                    uilUID.text = string.Format("(UID {0})", _playerModel.UserId.ToString());
                }
                // Posting DATA_LOADING with false after the labels are filled.
                EventManager.PostEvent(Evt.DATA_LOADING, false);
                break;
        }
    }

    private void InitData()
    {
        // Only the first LevelInit builds the bar; later calls keep the existing instance and
        // labels.
        if (_playerInfo == null)
        {
            _playerInfo = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Hall/1-Top-PlayerInfo"));
            _playerInfo.transform.parent = HallView.WindowHall.transform;
            _playerInfo.transform.localPosition = Vector3.zero;
            _playerInfo.transform.localRotation = Quaternion.identity;
            _playerInfo.transform.localScale = Vector3.one;

            texHeadIcon = _playerInfo.transform.FindChild("head/headIcon").GetComponent<UITexture>();
            if (texHeadIcon != null)
            {
                // The head icon URL is loaded through AsyncImageDownload into the texture.
                AsyncImageDownload.GetInstance().SetAsyncImage(_playerModel.UserIconURL, texHeadIcon);
            }

            uilName = _playerInfo.transform.FindChild("name/userName").GetComponent<UILabel>();
            uilUID = _playerInfo.transform.FindChild("name/uidLbl").GetComponent<UILabel>();

            uilMoney = _playerInfo.transform.FindChild("moeny/moeny").GetComponent<UILabel>();
            addMoneyBtn = _playerInfo.transform.FindChild("moeny/AddMoneyBtn").GetComponent<UIButton>();
            EventDelegate.Add(addMoneyBtn.onClick, AddMoneyOnClick);

            uilDiamon = _playerInfo.transform.FindChild("diamons/diamon").GetComponent<UILabel>();
            addDiamonBtn = _playerInfo.transform.FindChild("diamons/AddDiamonBtn").GetComponent<UIButton>();
            EventDelegate.Add(addDiamonBtn.onClick, AddDiamonOnClick);
        }
    }

    private void AddMoneyOnClick()
    {
        EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, 1);//0表示跳转到钻石，1表示跳转到金币
    }

    private void AddDiamonOnClick()
    {
        EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, 0);//0表示跳转到钻石，1表示跳转到金币
    }
}
