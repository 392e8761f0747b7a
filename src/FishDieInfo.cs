/*
 * Plain record of one dead fish's type, payout, position, owner and serial.
 */
using UnityEngine;

public class FishDieInfo
{
    public int typeId;
    public float winMoney;
    public Vector3 pos;
    public int userId;
    public uint serialId;
    public FishType pellaRaBomb;
}
