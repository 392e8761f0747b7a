/*
 * Init builds every model, control and view object of the game, creating all models first, then
 * the controls, then the views. Nothing keeps the constructed objects; they are looked up later by
 * type through ModelMgr, ControlMgr and ViewMgr, so their constructors register them, as
 * ViewBase's constructor does with ViewMgr. StartGame may then start an automatic hall logon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using GTime = UnityEngine.Time; /// 游戏的时间，与真实时间不一样

////////////////////////////////////////////////////////////////////////////////
/// GameMain
/// Describe:　游戏入口，负责游戏所用脚本的初始化
////////////////////////////////////////////////////////////////////////////////
public class GameMain 
{
	/// <summary>
	/// Each view registers by type name in a dictionary, so running Init twice without calling
	/// ViewMgr.Init again would throw on the first duplicate view.
	/// </summary>
	public static void Init()
	{
		new NoticeModel ();
		new PlayerModel ();
		new AnnounceModel ();
		new RatioRoomModel ();
		new RankModel ();
		new InvestHitDetailModel ();
		new InvestModel ();
		new InvestBuyDetailModel ();
		new TournamentModel ();
		new MatchNoticeModel ();
		new CannonModel ();
		new FishModel ();
		new GameModel ();
		new RoomModel ();
		new RewardModel ();        
        new ActiveFishModel();
		new RoomRankModel ();
        new CompetitorModel();
        new AutoFishingModel();
        new GamblingModel();
        new SceneModel();
		new ShoppingModel ();
		new MessageModel ();
		new PrivateRoomModel ();
		new GameRecordModel ();
		new QueryGameRecordModel ();
		new DonateModel ();
		new BoutryGoldCoinModel ();

		new PingCtrl();
		new TimerCtrl ();
		new NoticeCtrl ();
		new  PlayerCtrl();
		new  HallCtrl();
		new  AnnounceCtrl();
		new  RatioRoomCtrl();
		new RankCtrl ();
		new InvestCtrl ();
		new InvestHitDetailCtrl ();
		new TournamentCtrl ();
		new DonateCtrl ();
		new MatchNoticeCtrl ();
		new RewardCtrl ();
		new  RoomCtrl();
		new  HuntingCtrl();
		new  ActiveFishCtrl();
        new SceneCtrl();
		new ShoppingCtrl ();
		new RoomRankCtrl ();
        new CompetitorCtrl();
		new CannonCtrl ();
        new AutoFishingCtrl();
        new FishCtrl();
        new SpawnerCtrl();
        new GamblingCtrl();
		new PartyJPCtrl ();
		new MessageCtrl ();
		new PrivateRoomCtrl ();
		new GameRecordCtrl ();
        new AngencyCtrl();
		new BoutryGoldCoinCtrl ();
		new QueryGameRecordCtrl ();

        // View constructors register with ViewMgr, so ViewMgr.Init must already have run when
        // these lines execute.
        new OnlookingView();
		new NoticeView ();
		new  PlayerView();
		new  HallView();
		new  AnnounceView();
		new  RatioRoomView();
		new RankView ();
		new LeftAnnounceRankView ();
		new InvestView ();
		new InvestHitDetailView ();
		new InvestBuyDetailView ();
		new TournamentView ();
		new MatchNoticeView ();
		new ChampionshipView ();
		new DonateView ();
		new RewardView ();
		new  RoomView();
		new  HuntingView();
		new WinColumnView ();
        new PopUpCoinView();
        new CurtainView();
		new CannonView();
		new HelpView ();
		new SettingView ();
		new ShoppingView ();
        new AutoFishingView();
        new RoomRankView();
        new BombFlashView();
		new TurnTableView ();
		new GamblingView ();
        new PopupConfirmView();
        new RoomNumerBoardView();

		new MessageView ();
		new PrivateRoomView ();
		new KeyBoardView ();
        new AngencyView();
        new UserAmlsMoneyView();
		new GameRecordView ();
		new CustomerServiceView ();
        new ConfirmPanelView();
		new QueryGameRecordView ();
        new SharGameRecordView();

		new ExcitGameHallView ();
		new BoutryGoldCoinView ();
        new ShareView();
	}

	public static void StartGame()
	{
		PlayerModel playerModel = ModelMgr.GetModel<PlayerModel>();
		// Auto logon starts only when the player model asks for it and Config.GetFishFromNet is
		// set; otherwise StartGame does nothing.
		if(playerModel.AutoLogon)
		{
            if (Config.GetFishFromNet)
            {
                ControlMgr.GetControl<HallCtrl>().AutoLogon();
            }
		}
	}
}

////////////////////////////////////////////////////////////////////////////////
/// end of file
////////////////////////////////////////////////////////////////////////////////
