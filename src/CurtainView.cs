/*
 * Controls a shared dim overlay under Panel-Curtain for scene levels 1, 2 and 4. Other views raise
 * and lower it with CMD_ENABLE_CURTAIN and CMD_DISABLE_CURTAIN, and fades come through the two
 * fade events. Fades run as half-second alpha tweens in coroutines started on the object returned
 * by Utils.GetMain(). LevelInit must find the overlay before any event is handled.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CurtainView : ViewBase {


    private GameObject _curtainObj;
    private UISprite _curtainBg;
    /// <summary>
    /// Tracks only enable and disable events; the fade coroutines leave it unchanged.
    /// </summary>
    public bool _isCurtain = false;
    public CurtainView() { }
    public override void PostInit()
    {
        SetSceneLevel(new List<int> { 1, 2, 4 });
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.CMD_ENABLE_CURTAIN, this);
        EventManager.RegisterEvent(Evt.CMD_DISABLE_CURTAIN, this);
        EventManager.RegisterEvent(Evt.CMD_CURTAIN_FADEIN, this);
        EventManager.RegisterEvent(Evt.CMD_CURTAIN_FADEOUT, this);
    }

    protected override void LevelInit()
    {
        _curtainObj = GameObject.Find("UI Root/Panel-Curtain").transform.FindChild("Curtain").gameObject;
        _curtainBg = _curtainObj.GetComponent<UISprite>();
        _isCurtain = false;
    }

    protected override void SafeProcessEvent(Evt evt, System.Object param)
    {
        switch (evt)
        {
            case Evt.CMD_ENABLE_CURTAIN:
                {
                    // Only whether param is null matters. CustomerServiceView passes 0.8f and gets
                    // alpha 0.8, while ConfirmPanelView passes null and gets 0.5.
                    _curtainBg.alpha = (param != null) ? 0.8f :0.5f;
                    _curtainObj.SetActive(true);
                    _isCurtain = true;
                    break;
                }
            case Evt.CMD_DISABLE_CURTAIN:
                {
                    _curtainObj.SetActive(false);
                    _isCurtain = false;
                    break;
                }
            case Evt.CMD_CURTAIN_FADEIN:
                {
                    Utils.GetMain().StartCoroutine(FadeIn());
                    break;
                }
            case Evt.CMD_CURTAIN_FADEOUT:
                {
                    Utils.GetMain().StartCoroutine(FadeOut());
                    break;
                }
        }
    }

    IEnumerator FadeIn()
    {
        // Alpha is zeroed before the overlay is activated, so the tween starts from fully
        // transparent and the overlay does not flash.
        _curtainObj.GetComponent<UISprite>().alpha = 0;
        _curtainObj.SetActive(true);
        TweenAlpha.Begin(_curtainObj, 0.5f, 1);
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator FadeOut()
    {
        TweenAlpha.Begin(_curtainObj, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        // The overlay may be destroyed during the wait, for example by a scene change, so the
        // coroutine stops early.
        if (null == _curtainObj)
            yield break;
        _curtainObj.SetActive(false);
        // Resets alpha to 1 once the overlay is hidden, so the next time it is shown it is not
        // left transparent.
        _curtainObj.GetComponent<UISprite>().alpha = 1;
    }

}
