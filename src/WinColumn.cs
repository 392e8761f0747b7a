/*
 * Shows up to three stacked coin columns with a money label for recent wins, newest in slot 0 and
 * older ones pushed toward slot 2. InitData must run first, building the three column objects,
 * each with 25 coin children and a number child. FishDie starts InsertWin, which waits for any
 * running animation, shifts occupied columns one slot along, then fills slot 0 through SetWin.
 * Update expires columns after timeOut seconds, and the _animing flag keeps these coroutines from
 * changing the slots at the same time.
 */
using System.Collections;
using UnityEngine;

public class WinColumn : MonoBehaviour
{
public enum ShiftDirection
{
Left2Right,
Right2Left,
}
private const int columnNum = 3;
private const int maxCoinNum = 25;
private const int timeOut = 5;
private const float animSpeed = 0.3f;
private const float coinPlusSpeed = 0.01f;
private const int columnPadding = 15;
/// <summary>
/// Time each slot was last filled; entries move along with their columns during a shift.
/// </summary>
private float[] _startTime;

private const int coinHOffset = 6;
private const int coinYBase = -16;
private const int numberHOffset = 10;
private Vector3[] _columnPos;
private GameObject _coinPicObj = null;
private GameObject _numberObj = null;

/// <summary>
/// Clears the busy flag that InsertWin waits on and Update checks, without stopping any coroutine
/// that is still running.
/// </summary>
public void ResetAnimistate()
{
_animing = false;
}

private GameObject[] _columnObjs;
private int _picWidth;
private bool _animing = false;
private int _direction;
private ShiftDirection _shiftDirection = ShiftDirection.Left2Right;
private float _iBetX = 1f;

public void InitData(int seatId, int direction, ShiftDirection sDir, int depth, float iBetX)
{
_direction = direction;
_shiftDirection = sDir;
_iBetX = iBetX;

_columnPos = new Vector3[columnNum];
_columnObjs = new GameObject[columnNum];
_startTime = new float[columnNum];

_coinPicObj = Resources.Load("Prefabs/FX/WinCoin") as GameObject;
_numberObj = Resources.Load("Prefabs/FX/WinCoinNumber") as GameObject;

// The coin width sets the column spacing in ColumnXPos, so it has to be read before the slot
// positions below are computed.
_picWidth = _coinPicObj.GetComponent<UITexture>().width;

for (var i = 0; i < columnNum; i++)
{
var cObj = new GameObject();
cObj.name = "winColumn";
cObj.transform.parent = transform;
cObj.transform.localScale = Vector3.one;
cObj.transform.localRotation = Quaternion.identity;

_columnPos[i] = new Vector3(ColumnXPos(i), 0, 0);
cObj.transform.localPosition = _columnPos[i];

for (var j = 0; j < maxCoinNum; j++)
{
var coinObj = Instantiate(_coinPicObj) as GameObject;
coinObj.name = "coin_" + j;
coinObj.transform.parent = cObj.transform;
coinObj.transform.localScale = Vector3.one;
coinObj.transform.localRotation = Quaternion.identity;
var texture = coinObj.GetComponent<UITexture>();
int pY;
// Direction 1 stacks coins upward from y -16 in steps of 6 (coin 24 at 128), with depth rising so
// higher coins draw on top; any other direction mirrors the y values and reverses the depth order.
if (_direction == 1)
{
pY = coinYBase + j * coinHOffset;
texture.depth = depth + j;
}
else
{
pY = -(coinYBase + j * coinHOffset);
texture.depth = depth + maxCoinNum - j - 1;
}
coinObj.transform.localPosition = new Vector3(0, pY, maxCoinNum - i);
}

var numObj = Instantiate(_numberObj) as GameObject;
numObj.name = "number";
numObj.transform.parent = cObj.transform;
numObj.transform.localScale = new Vector3(1f, 1f, 1f);
numObj.transform.localRotation = Quaternion.identity;
numObj.transform.localPosition = Vector3.zero;

var sObj = numObj.transform.FindChild("Sprite").gameObject;
var sprite = sObj.GetComponent<UISprite>();
sprite.depth = depth + maxCoinNum;

var lObj = numObj.transform.FindChild("Label").GetComponent<UILabel>();
lObj.depth = depth + maxCoinNum + 1;

lObj.transform.localPosition = new Vector3(0, seatId < 2 ? 1 : 4, 0); //up1

if (direction != 1)//down
{
sObj.transform.localPosition = new Vector3(0, 10.68f, 0);
sprite.flip = UIBasicSprite.Flip.Vertically;
}
else //up
{
sObj.transform.localPosition = new Vector3(0, 0.0f, 0);
sprite.flip = UIBasicSprite.Flip.Nothing;
}

// An inactive column counts as an empty slot in both Update and InsertWin.
cObj.SetActive(false);
_columnObjs[i] = cObj;
}
_animing = false;
}

public void FishDie(FishDieInfo dieInfo)
{
StartCoroutine(InsertWin(dieInfo.typeId, dieInfo.winMoney, false));
}

private void Update()
{
// Nothing happens until InitData has built the arrays.
if (_columnObjs == null || _columnObjs[2] == null || _startTime == null)
return;
if (_animing)
{
return;
}
// With slot 2 empty, the loop keeps the highest active slot among 0 and 1, and only that column
// fades out once it is older than timeOut.
if (_columnObjs[2].activeSelf == false)
{
var found = false;
var index = 0;
for (var i = 0; i < 2; i++)
{
if (_columnObjs[i].activeSelf)
{
index = i;
found = true;
}
}
if (found && (_startTime[index] + timeOut < Time.time))
{
StartCoroutine(DisapearCloum(index));
}
return;
}

// A full last slot is removed by shifting, which also moves the other columns along.
if (_startTime[2] + timeOut < Time.time)
{
StartCoroutine(RemoveTail());
}
}

IEnumerator DisapearCloum(int index)
{
_animing = true;
var currentObj = _columnObjs[index];
// Fades out, hides, then restores alpha to 1 so the column is visible the next time SetWin
// activates it.
TweenAlpha.Begin(currentObj, animSpeed, 0);
yield return new WaitForSeconds(animSpeed);
if (null == currentObj)
yield break;
currentObj.SetActive(false);

TweenAlpha.Begin(currentObj, animSpeed, 1);
yield return new WaitForSeconds(animSpeed);
_animing = false;
}

IEnumerator RemoveTail()
{
_animing = true;

yield return StartCoroutine(ShiftColumn(true));

_animing = false;
}

IEnumerator ShiftColumn(bool needAlphaAnimation)
{
var lastObj = _columnObjs[2];
if (needAlphaAnimation)
{
TweenAlpha.Begin(lastObj, animSpeed, 0);
yield return new WaitForSeconds(animSpeed);
if (null == lastObj)
yield break;

lastObj.SetActive(false);

TweenAlpha.Begin(lastObj, animSpeed, 1);
yield return new WaitForSeconds(animSpeed);
}
else
{
lastObj.SetActive(false);
}

//shift the position of column left 

var needWait = false;
// Runs from slot 1 down to 0 so each column moves into the next slot before that slot's entry is
// overwritten; active columns tween, hidden ones jump.
for (var i = 1; i >= 0; i--)
{
if (_columnObjs[i].activeSelf)
{
TweenPosition.Begin(_columnObjs[i], animSpeed, _columnPos[i + 1]);
needWait = true;
}
else
{
_columnObjs[i].transform.localPosition = _columnPos[i + 1];
}
_columnObjs[i + 1] = _columnObjs[i];
_startTime[i + 1] = _startTime[i];
}

if (needWait)
{
yield return new WaitForSeconds(animSpeed);
}
if (null == lastObj)
yield break;
// The hidden former last column is reused as the empty slot 0 object.
lastObj.transform.localPosition = _columnPos[0];
_columnObjs[0] = lastObj;
}

private int ColumnXPos(int index)
{
// Example with a 40-pixel coin: spacing is 40 + 30 = 70, so slots 0, 1 and 2 sit at x -70, 0 and
// 70, or 70, 0 and -70 for Right2Left.
var pos = index - 1.0f;
if (_shiftDirection == ShiftDirection.Right2Left)
pos *= -1;
var padding = _picWidth + columnPadding * 2;
return (int) (pos * padding);
}

IEnumerator InsertWin(int fishType, float money, bool needAnimation)
{
while (_animing)
yield return null;
_animing = true;
var i = 0;
while (i < columnNum)
{
if (!_columnObjs[i].activeSelf) //find a empty column
break;
i++;
}

// A shift happens only when slot 0 is occupied; if it is free the new win goes straight there.
if (i > 0) //shift
{
yield return StartCoroutine(ShiftColumn(needAnimation));
}

// SetWin's second argument receives the coin count.
yield return StartCoroutine(SetWin(0, GetWincolumnCoinCount(money), money));
_animing = false;
}

private int GetWincolumnCoinCount(float money)
{
var _iCoinCount = 0;	//	Coin
// Money is divided by _iBetX before the thresholds; for example 600 with _iBetX 2 gives 300, which
// maps to 4, and anything above 8000 maps to maxCoinNum.
money /= _iBetX;
if (money <= 18)
_iCoinCount = 0;
else if (money <= 30)
_iCoinCount = 1;
else if (money <= 100)
_iCoinCount = 2;
else if (money <= 200)
_iCoinCount = 3;
else if (money <= 300)
_iCoinCount = 4;
else if (money <= 500)
_iCoinCount = 6;
else if (money <= 1000)
_iCoinCount = 8;
else if (money <= 2000)
_iCoinCount = 12;
else if (money <= 3000)
_iCoinCount = 15;
else if (money <= 5000)
_iCoinCount = 19;
else if (money <= 8000)
_iCoinCount = 22;
else
_iCoinCount = maxCoinNum;
return _iCoinCount;
}

IEnumerator SetWin(int index, int fishType, float money)
{
// The count is clamped to 0..24 and coins 0 through the count are shown, so a count of 0 still
// shows one coin and maxCoinNum shows all 25.
if (fishType > maxCoinNum - 1)
fishType = maxCoinNum - 1;
if (fishType < 0)
fishType = 0;

var columnObj = _columnObjs[index];
columnObj.SetActive(true);
var numberObj = columnObj.transform.FindChild("number").gameObject;
numberObj.SetActive(false);
for (var i = 0; i < maxCoinNum; i++)
{
var coinObj = columnObj.transform.FindChild("coin_" + i).gameObject;
coinObj.SetActive(false);
}

for (var i = 0; i <= fishType; i++)
{
var coinObj = columnObj.transform.FindChild("coin_" + i).gameObject;
coinObj.SetActive(true);
yield return new WaitForSeconds(coinPlusSpeed);
}
if (null == columnObj || null == numberObj)
yield break;
// The column is hidden without setting _startTime.
if (money <= 0) //没有中奖
{
columnObj.SetActive(false);
yield break;
}

numberObj.SetActiveRecursively(true);
//V3 numbers
var label = numberObj.transform.FindChild("Label").GetComponent<UILabel>();
// A positive z component on the parent's rotation gives the label a 180-degree turn; otherwise it
// gets none.
if (columnObj.transform.parent.transform.localRotation.z > 0)
label.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
else
label.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
label.text = money.ToString();
// Example: a count of 4 puts the number at y 4 * 6 + 10 = 34, negated only when _direction is 2.
var posY = fishType * coinHOffset + numberHOffset;
if (_direction == 2)
posY = -posY;
numberObj.transform.localPosition = new Vector3(0, posY, 0);
// Set last, so the timeout in Update counts from when the number appears.
_startTime[index] = Time.time;
}
}
