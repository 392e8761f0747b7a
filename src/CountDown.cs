/*
 * Counts down the reconnect button on the GameObject it is attached to. The timer starts at 20
 * seconds and shows the whole seconds left. When the timer runs out, the button is disabled and
 * the grey name replaces the normal one. Each time the object is enabled again, the timer restarts
 * and the button returns to normal.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
    float curTime = timeOut_Max;
    UILabel timeLable;
    GameObject nameObject;
    GameObject grayNameObj;
    UIButton reconBtn;
    const float timeOut_Max = 20f;

    private void Awake()
    {

        reconBtn = transform.GetComponent<UIButton>();
        timeLable = transform.FindChild("countDown").GetComponent<UILabel>();
        nameObject = transform.FindChild("name").gameObject;
        grayNameObj = transform.FindChild("greyname").gameObject;

        ShowNormButton(true);
    }
    void Start()
    {
        ReconnectTips.Instance.bShowReconnect = false;
        // Clears ReconnectTips' show flag and reapplies its state once, on the first frame.
        ReconnectTips.Instance.SetState();
    }

    // Update is called once per frame
    void Update()
    {
        if (curTime > 0)
        {
            curTime -= Time.deltaTime;
        }
        else
        {
            // Clamps at zero. After the timer expires, ShowNormButton(false) runs again on every
            // frame.
            curTime = 0f;
            ShowNormButton(false);
        }

        // The cast truncates, so 19.7 seconds shows as "(19)".
        timeLable.text = "(" + (int)curTime + ")";
    }

    void OnEnable() 
    {
        // Awake has already run by the time OnEnable is called, so the cached references exist
        // when the button is reset here.
        curTime = timeOut_Max;
        ShowNormButton(true);
    }

    private void ShowNormButton(bool isNormal)
    {
        reconBtn.isEnabled = isNormal;
        timeLable.gameObject.SetActive(isNormal);
        nameObject.gameObject.SetActive(isNormal);
        grayNameObj.gameObject.SetActive(!isNormal);
    }


}
