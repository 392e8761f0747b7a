/*
 * Test harness. An on-screen "ALL Test" button starts Play, which sends every coin in allPopCoins
 * from _startTran toward _endTran, createCoinSpanTime seconds apart, using the timing fields that
 * can be tuned in the inspector.
 */
using UnityEngine;
using System.Collections;


public class PopCoinTestManager : MonoBehaviour
{

    public Transform _startTran;
    public Transform _endTran;
      
    public PopUpCoin[] allPopCoins;

    //三个金币起始偏移量
    public Vector3 offest1;
    public Vector3 offest2;
    private Vector3 _startPos;
    void OnGUI()
    {
        if (GUI.Button(new Rect(20, 80, 100, 40), "ALL Test"))
        {
            StartCoroutine(Play());
        }
    }

    //主金币第一铁蛋位移系数
    public float createCoinSpanTime = 0.05f;
    public float mainCoinOffestTime = 0.6f;
    public float mainCoinOffestY = 2f;

    //移动时间
    public float moveTime = 0.5f;

    //间隔时间
    public float  coinSpanTime = 0.02f;
    IEnumerator Play()
    {
        if (allPopCoins != null)
        {
            for (int i = 0; i < allPopCoins.Length; i++)
            {
                // Coin 0 starts at the start transform, coin 1 at offest1 from it, and every later
                // coin at offest2 from it.
                if (i == 0)
                {
                    _startPos = _startTran.transform.position;
                }
                else if (i == 1)
                {
                    _startPos = _startTran.transform.position + offest1;
                }
                else
                {
                    _startPos = _startTran.transform.position + offest2;
                }
                // The last argument counts down from Length to 1, e.g. 3, 2, 1 for three coins.
                allPopCoins[i].SetSpeed(mainCoinOffestTime, mainCoinOffestY,moveTime,coinSpanTime, allPopCoins.Length-i);
                // A coin that is already flying is left alone, but the wait below still runs for
                // it.
                if (!allPopCoins[i].IsFlying())
                {
                    allPopCoins[i].Play(_startPos, _endTran.position);
                }
                yield return new WaitForSeconds(createCoinSpanTime);
            }
        }
       
       
        yield return null;
    }
}
