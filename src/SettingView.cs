/*
 * Builds the settings window from a prefab the first time it is shown, wires its buttons, sliders
 * and toggles, and keeps Config in step with the sliders. The music and audio sliders write
 * straight into Config as they move. The musicVolumn and audioVolumn fields hold the values taken
 * when the window opened, so Cancel can put them back and OK can keep the current ones and save
 * them. Hide and close events destroy the window object, so the next show event runs InitData
 * again and rebuilds it. Events are subscribed in PostInit and handled in SafeProcessEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingView : ViewBase
{
    /// <summary>
    /// Root of the instantiated settings window. It is null before the first show and reads as null
    /// again after a hide or close destroys it, because Unity's null check treats destroyed objects
    /// as null.
    /// </summary>
    private GameObject _goSetting;

    private UISlider mVolSlider;

    private UISlider aVolSlider;

    //鱼群大小滑动控制器新增
    private UISlider sVolSlider;

    //鱼群值标签
    private UILabel labFishScale;


    /// <summary>
    /// Music volume taken when the window opens. MusicOnSlide changes Config live, and
    /// ButtonCancelOnClick writes this value back.
    /// </summary>
    private float musicVolumn;

    /// <summary>
    /// Audio volume taken when the window opens, so Cancel can restore Config.audio_volume.
    /// </summary>
    private float audioVolumn;

    //鱼群大小新增
    private float fishScaleVolumn;

    //聊天静音,聊天滑块
    private UIToggle muteToggle;
    private UIToggle chatToggle;

    /// <summary>
    /// Passes scene levels 1 and 2 to SetSceneLevel and subscribes to the show, hide, close and
    /// exit events that SafeProcessEvent handles.
    /// </summary>
    public override void PostInit()
    {
        List<int> lScene = new List<int>();
        lScene.Add(1);
        lScene.Add(2);
        SetSceneLevel(lScene);
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_SETTING, this);
        EventManager.RegisterEvent(Evt.CMD_HIDE_SETTING, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.EXIT_CURRENT, this);
    }

    protected override void LevelInit()
    {

    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
          
            case Evt.CMD_SHOW_SETTING:

                // The window is rebuilt on the first show and after every hide or close, because
                // those events destroy it rather than hide it.
                if (_goSetting == null)
                {
                    InitData();

                }
                
                // The snapshot is read from Config again on every show, so Cancel returns to the
                // values at the time the window opened. The fish-scale slider is set only in
                // InitData.
                mVolSlider.value = musicVolumn = Config.music_volume;
                aVolSlider.value = audioVolumn = Config.audio_volume;
            
                _goSetting.SetActive(true);
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN);

                break;

            case Evt.CMD_HIDE_SETTING:
            case Evt.WINDOW_CLOSE:
                // The object is destroyed, not deactivated, so nothing from this window outlives a
                // hide. The handler also removes the curtain and closes the hall view's confirm
                // notice.
                GameObject.Destroy(_goSetting);
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
                ViewMgr.GetView<HallView>().CloseConfirmNotice();
                break;
                case Evt.EXIT_CURRENT:
                // The exit event acts only when the window exists and is visible, and it then
                // behaves exactly like pressing Cancel.
                if (_goSetting!=null&&  _goSetting.activeSelf) {
                        ButtonCancelOnClick();
                }
                break;

        }
    }

    void InitData()
    {
        // Loads the prefab and parents the copy under the compatible UI panel. It then resets the
        // local transform so the window sits at the panel origin at unit scale, and keeps it
        // inactive until the show handler turns it on.
        GameObject lgSetting = Resources.Load("Prefabs/UI/Shared/Setting") as GameObject;
        _goSetting = GameObject.Instantiate(lgSetting) as GameObject;
        _goSetting.transform.parent = GameObject.Find("/UI Root/Panel-Compatible/").transform;
        _goSetting.transform.localPosition = Vector3.zero;
        _goSetting.transform.localRotation = Quaternion.identity;
        _goSetting.transform.localScale = Vector3.one;  
        _goSetting.SetActive(false);
        lgSetting = null;

        UIButton lbtnOk = _goSetting.transform.FindChild("Window/ButtonOk").gameObject.GetComponent<UIButton>();
        EventDelegate.Add(lbtnOk.onClick, new EventDelegate.Callback(ButtonOkOnClick));

        UIButton lbtnChangeAccount = _goSetting.transform.FindChild("Window/ButtonChangeAccount").gameObject.GetComponent<UIButton>();
        EventDelegate.Add(lbtnChangeAccount.onClick, new EventDelegate.Callback(ButtonChangeAccontOnClick));

        UIButton lbtnCancel = _goSetting.transform.FindChild("Window/ButtonCancel").gameObject.GetComponent<UIButton>();
        EventDelegate.Add(lbtnCancel.onClick, new EventDelegate.Callback(ButtonCancelOnClick));

        mVolSlider = _goSetting.transform.FindChild("Window/Options/left/Slide - Music/Slider").GetComponent<UISlider>();
        EventDelegate.Add(mVolSlider.onChange, new EventDelegate.Callback(MusicOnSlide));

        aVolSlider = _goSetting.transform.FindChild("Window/Options/left/Slide - Audio/Slider").GetComponent<UISlider>();
        EventDelegate.Add(aVolSlider.onChange, new EventDelegate.Callback(AudioOnSlide));

        sVolSlider = _goSetting.transform.FindChild("Window/Options/left/Slide - fishScaleTest/Slider").GetComponent<UISlider>();
        EventDelegate.Add(sVolSlider.onChange, new EventDelegate.Callback(FishScalenSlide));

        
        //鱼群大小滑块值
        sVolSlider = _goSetting.transform.FindChild("Window/Options/left/Slide - fishScaleTest/Slider").GetComponent<UISlider>();
        // The label that shows the fish-scale value is a named sibling found through the slider's
        // parent.
        labFishScale = sVolSlider.transform.parent.FindChild("UISlicedSprite - Audio").GetComponent<UILabel>();

        // The slider handlers are attached before these assignments, so any change callback they
        // raise only writes the same Config values back.
        mVolSlider.value = musicVolumn = Config.music_volume;
        aVolSlider.value = audioVolumn = Config.audio_volume;
        // No fish-scale snapshot is kept for Cancel to use, so once the slider is dragged, its
        // value stays in Config.fFishScale.
        sVolSlider.value = fishScaleVolumn = Config.fFishScale;

        muteToggle = _goSetting.transform.FindChild("Window/Options/right/allMute/mute").GetComponent<UIToggle>();
        // Both toggles send their button clicks to ChatMuteChange, which redraws both toggles no
        // matter which one was clicked.
        EventDelegate.Add(muteToggle.GetComponent<UIButton>().onClick, new EventDelegate.Callback(ChatMuteChange));

        chatToggle = _goSetting.transform.FindChild("Window/Options/right/chat/canChat").GetComponent<UIToggle>();
        EventDelegate.Add(chatToggle.GetComponent<UIButton>().onClick, new EventDelegate.Callback(ChatMuteChange));


    }

    /// <summary>
    /// Keeps the live values by copying Config into the snapshot fields and then calling
    /// Config.SaveVolume_WaterEffect. The posted hide event then destroys the window.
    /// </summary>
    public void ButtonOkOnClick()
    {
        musicVolumn = Config.music_volume;
        audioVolumn = Config.audio_volume;
		Config.SaveVolume_WaterEffect();
        EventManager.PostEvent(Evt.CMD_HIDE_SETTING);
        _goSetting.SetActive(false);
    }


    public void ButtonChangeAccontOnClick()
    {
        EventManager.PostEvent(Evt.CMD_HIDE_SETTING);
        _goSetting.SetActive(false);
        this.GetControl<HallCtrl>().BackToLogin();
    }

    /// <summary>
    /// Writes the snapshot back into Config. Music is also pushed to the AudioSource on the "main"
    /// object, because MusicOnSlide changed that source while the slider moved. Audio volume is
    /// restored in Config only.
    /// </summary>
    public void ButtonCancelOnClick()
    {
        Config.music_volume = musicVolumn;
        Config.audio_volume = audioVolumn;

        Debug.Log("cancle  config.music_volume:" + Config.music_volume);
       
        GameObject.Find("main").GetComponent<AudioSource>().volume = Config.music_volume;

        EventManager.PostEvent(Evt.CMD_HIDE_SETTING);
        _goSetting.SetActive(false);

		
    }

    /// <summary>
    /// The audio volume is written to Config as the slider moves; OK keeps it, Cancel reverts it.
    /// </summary>
    public void AudioOnSlide()
    {
        Config.audio_volume = aVolSlider.value;
        
    }
    
    /// <summary>
    /// Stores the slider value in Config and in the field, and shows it raw through float.ToString;
    /// for example, 0.5 is shown as "0.5".
    /// </summary>
    public void FishScalenSlide() 
    {
        Config.fFishScale = fishScaleVolumn = sVolSlider.value;
        labFishScale.text = fishScaleVolumn.ToString();
    }

    /// <summary>
    /// Gives a live preview: each slider change sets the volume of the AudioSource on the "main"
    /// object.
    /// </summary>
    public void MusicOnSlide()
    {
        Config.music_volume = mVolSlider.value;
        GameObject.Find("main").GetComponent<AudioSource>().volume = Config.music_volume;
    }


    /// <summary>
    /// 聊天参数变化
    /// </summary>
    public void ChatMuteChange() 
    {
        // Each toggle's value picks the on or off sprite name. The name is applied both to the
        // button's normal sprite and to the sprite on its "bg" child, so the drawn image matches
        // the value.
        muteToggle.GetComponent<UIButton>().normalSprite = muteToggle.value ? "btn_set_on" : "btn_set_off";
        muteToggle.transform.FindChild("bg").GetComponent<UISprite>().spriteName = muteToggle.value ? "btn_set_on" : "btn_set_off";


        chatToggle.GetComponent<UIButton>().normalSprite = chatToggle.value ? "btn_set_on" : "btn_set_off";
        chatToggle.transform.FindChild("bg").GetComponent<UISprite>().spriteName = chatToggle.value ? "btn_set_on" : "btn_set_off";
    }
}
