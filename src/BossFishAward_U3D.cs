/*
 * Plays a boss-fish reward popup. ShowBossFishAward shows the fish's name sprite and restarts its
 * alpha and scale tweens. When the scale tween finishes, ShowNum builds one digit object per
 * character of the award and reveals them one after another. Each digit's position tween ends in
 * ShowShadowNum, which shakes the camera and plays that digit's shadow. After the last digit and a
 * 1.5 s pause, HideBossFishAward moves the whole popup toward a corner picked by seat id, then
 * destroys it. The fish id, award and seat are kept in fields between these steps, so
 * ShowBossFishAward must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossFishAward_U3D : MonoBehaviour {
    public UISprite bossFishName;
    public GameObject contentObj;
    public GameObject numItemTemple;

    private TweenAlpha nameTweenAlpha;
    private TweenScale nameTweenScale;
    /// <summary>
    /// Start scale of each digit; digits shrink from this to 1 as they land.
    /// </summary>
    private float scale = 3f;
    /// <summary>
    /// Horizontal spacing between neighbouring digits in local units.
    /// </summary>
    private float offestX = 90f;
    private int bossFishAward;
    private int bossFishId;
    private int steatId;
    /// <summary>
    /// Four corner end points indexed by seat id, so HideBossFishAward only has an entry for seats
    /// 0 to 3.
    /// </summary>
    private Vector3[] allEndPos;
    private List<GameObject> numItemsList;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void ShowBossFishAward(int _fishId, int _award, int _seatId) {
        // Ids below 20 return at once, leaving the popup hidden and its fields unchanged.
        if (_fishId < 20) {
            return;
        }
        if (allEndPos == null) {
            allEndPos = new Vector3[]{new Vector3(-3.1f, -2f, 0), new Vector3(3.1f, -2f, 0), new Vector3(3.1f, 2f, 0), new Vector3(-3.1f, 2f, 0)};
        }
        // The sprite name uses the id plus one; for example, id 20 selects "word_fish21".
        bossFishName.spriteName = "word_fish" + (_fishId + 1).ToString();
        bossFishName.MakePixelPerfect();
        bossFishName.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        steatId = _seatId;
        bossFishName.gameObject.SetActive(true);
        bossFishId = _fishId;
        bossFishAward = _award;
        if (numItemsList == null) {
            numItemsList = new List<GameObject>();
        }
        nameTweenAlpha = bossFishName.GetComponent<TweenAlpha>();
        nameTweenAlpha.ResetToBeginning();
        nameTweenAlpha.enabled = true;

        nameTweenScale = bossFishName.GetComponent<TweenScale>();
        // Clearing before adding keeps repeated calls from queueing ShowNum twice on one finish.
        nameTweenScale.onFinished.Clear();
        EventDelegate.Add(nameTweenScale.onFinished, ShowNum);
        nameTweenScale.ResetToBeginning();
        nameTweenScale.enabled = true;
    }

    private void ShowNum() {
        InitAward(bossFishAward);
        StartCoroutine(ShowAwardNum());
    }

    private IEnumerator ShowAwardNum() {
        // Each digit waits 0.15 s before appearing, so a three-digit award takes 0.45 s to reveal,
        // then 1.5 s more before the popup hides.
        for (int i = 0; i < numItemsList.Count; i ++) {
            yield return new WaitForSeconds(0.15f);
            numItemsList[i].SetActive(true);
            TweenScale tweenScale = numItemsList[i].GetComponent<TweenScale>();
            tweenScale.enabled = true;
            tweenScale.PlayForward(); 

            TweenPosition tweenPos = numItemsList[i].GetComponent<TweenPosition>();
            tweenPos.enabled = true;
            tweenPos.onFinished.Clear();
            EventDelegate.Add(tweenPos.onFinished, ShowShadowNum);
            tweenPos.PlayForward();
        }
        yield return new WaitForSeconds(1.5f);
        HideBossFishAward();
    }

    private void HideBossFishAward() {
        TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
        tween.worldSpace = true;
        tween.enabled = true;
        tween.ResetToBeginning();
        tween.from = Vector3.zero;
        tween.to = allEndPos[steatId];
        // DestroyMySelve runs when this move ends, removing the popup object.
        EventDelegate.Add(tween.onFinished, DestroyMySelve);
        tween.PlayForward();    

        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        TweenAlpha tweenAlpha = this.gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    private void DestroyMySelve() {
        if (this.gameObject != null) {
            GameObject.Destroy(this.gameObject);
        }
    }

    private void ShowShadowNum() {
        CameraShake.GetInstance().BeginShake(0.1f, false);
        // UITweener.current is the position tween whose finish event is running, so the shadow
        // found belongs to the digit that just landed.
        GameObject shadowObj = UITweener.current.transform.FindChild("shadow").gameObject;

        TweenScale tweenScale = shadowObj.GetComponent<TweenScale>();
        tweenScale.PlayForward();
        tweenScale.enabled = true;

        TweenAlpha tweenAlpha = shadowObj.GetComponent<TweenAlpha>();
        tweenAlpha.PlayForward();
        tweenAlpha.enabled = true;

        shadowObj.gameObject.SetActive(true);
    }

    private void InitAward(int fishAward) {
        // Digits left from an earlier show are destroyed before new ones are built.
        if (numItemsList != null && numItemsList.Count > 0) {
            for (int i = 0; i < numItemsList.Count; i ++) {
                GameObject.Destroy(numItemsList[i].gameObject);
            }
            numItemsList.Clear();
        }
        string numStr = fishAward.ToString();
        // Centers the row on zero. For an award of 250 there are 3 characters, so startPosX = -(2
        // × 90) / 2 = -90 and the digits land at x = -90, 0 and 90. They start 1.2 times wider
        // apart (-108, 0, 108), at y 400 and z 200.
        float startPosX = -(numStr.Length - 1) * offestX / 2f;
        for (int i = 0; i < numStr.Length; i ++) {
            GameObject tempItem = GameObject.Instantiate(numItemTemple) as GameObject;
            tempItem.transform.parent = contentObj.transform;
            tempItem.transform.localRotation = Quaternion.identity;
            tempItem.transform.localScale = Vector3.one * scale;
            tempItem.transform.localPosition = new Vector3(startPosX * 1.2f + i * offestX * 1.2f, 400f, 200f);
            tempItem.transform.FindChild("item").GetComponent<UILabel>().text = numStr[i].ToString();
            tempItem.transform.FindChild("shadow").GetComponent<UILabel>().text = numStr[i].ToString();

            TweenScale tweenScale = tempItem.GetComponent<TweenScale>();
            tweenScale.from = Vector3.one * scale;
            tweenScale.to = Vector3.one;
            tweenScale.duration = 0.15f;
            // Tweens and the item stay off until ShowAwardNum enables them one by one.
            tweenScale.enabled = false;

            TweenPosition tweenPos = tempItem.GetComponent<TweenPosition>();
            tweenPos.from = tweenPos.transform.localPosition;
            tweenPos.to = new Vector3(startPosX + i * offestX, 0, 0);
            tweenPos.duration = 0.1f;
            tweenPos.enabled = false;

            tempItem.gameObject.SetActive(false);
            numItemsList.Add(tempItem);
        }
    }
}
