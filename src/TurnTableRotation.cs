/*
 * Shows a number as a row of digit sprites that flicker through random values before settling on
 * the real value. Start loads the digit sprites, and FlipStart, run as a coroutine, waits for that
 * load. FlipStart then rebuilds the row under a fresh "popUpPoints" child with one SpriteRenderer
 * per character of the number. It calls ShowConiNum repeatedly with random digits while fTime runs
 * down, then once more with the real string. ShowConiNum writes one sprite per renderer, so its
 * string needs at least as many characters as the row has renderers.
 */
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using UnityEngine;
public class TurnTableRotation : MonoBehaviour {
    private GameObject popUpPoints;
    private List<SpriteRenderer> _listNumberSr;
    bool _bInited;
    private string numString;
    Sprite[] numbers;
    int iTempNum;
    float fTime = 1.5f;
	// Use this for initialization
	void Start () 
    {
        _listNumberSr = new List<SpriteRenderer>();

        // The sprite index equals the digit value, and index 11 is used for the decimal point.
        numbers = Resources.LoadAll<Sprite>("Sprites/_UI/numeric");
        _bInited = true;
	}

    public IEnumerator FlipStart(float _fNum, float fStayTime)
    {
        fTime = fStayTime;
        // Polls every 0.1 s until Start has loaded the sprites, so FlipStart may be started before
        // Start has run.
        while (!_bInited)
        {
            yield return new WaitForSeconds(0.1f);
        }
      //主逻辑
        if (popUpPoints != null) Destroy(popUpPoints);
        _listNumberSr.Clear();
        popUpPoints = new GameObject();
        popUpPoints.name = "popUpPoints";
        popUpPoints.layer = LayerMask.NameToLayer("Default");
        popUpPoints.transform.parent = this.transform;
        // Invariant culture keeps the decimal separator as '.', the only non-digit character
        // mapped to a sprite.
        numString = _fNum.ToString(CultureInfo.InvariantCulture);
        int numCounter = numString.Length;
        bool bIsPoint = false;

        float LocalPos = 0.0f;
        GameObject numeric = NGUITools.AddChild(popUpPoints);
        // This first child has no renderer and only anchors the row at x = -1; each character sits
        // 0.34 right of the previous one, so the first is at -0.66.
        numeric.transform.localPosition = new Vector3(-1.0f, 0.0f, 0.0f);

        LocalPos = numeric.transform.localPosition.x;

        for (int i = 0; i < numCounter; i++)
        {
            if (numString[i] == '.')
            {
                bIsPoint = true;
                iTempNum = 11;
            }
            else
            {
                iTempNum = 0;
            }
            numeric = NGUITools.AddChild(popUpPoints);
            numeric.name = "numeric_" + (i + 1);
            numeric.transform.localPosition = new Vector3(LocalPos + (bIsPoint ? 0.34f : 0.34f), 0.0f, 0.0f);
            LocalPos = numeric.transform.localPosition.x;
            SpriteRenderer numericSR = numeric.AddComponent<SpriteRenderer>();
            numericSR.sortingLayerName = "Default";
            numericSR.sortingOrder = 0;
            _listNumberSr.Add(numericSR);
            numericSR.sprite = numbers[iTempNum];
        }

        popUpPoints.transform.position = this.gameObject.transform.position;

        while (fTime>0)
        {
            int itempPow = bIsPoint ? numCounter - 1 : numCounter;
            // For 25, itempPow is 2 and the value falls between 100 and 998; ShowConiNum shows
            // only as many leading digits as there are renderers, so every slot flickers.
            int iRandNum = UnityEngine.Random.Range((int)Mathf.Pow(10, itempPow), (int)Mathf.Pow(10, itempPow + 1) - 1);

            ShowConiNum(iRandNum.ToString());
            fTime -= Time.deltaTime;
            yield return new WaitForSeconds(0.03f);
        }
        ShowConiNum(numString);
       
    }
	
  void ShowConiNum(string numString)
    {
        for (int i = 0; i < _listNumberSr.Count; i++)
        {
            if (numString[i] == '.')
            {
                iTempNum = 11;
            }
            else
            {
                // Subtracting the '0' character code gives the digit 0–9 as the sprite index.
                iTempNum = numString[i] - '0';
            }
            _listNumberSr[i].sprite = numbers[iTempNum];
        }
    }
}
