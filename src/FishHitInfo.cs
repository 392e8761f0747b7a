/*
 * Plain record of a hit fish's type, hitting user and GameObject.
 */
using UnityEngine;

public class FishHitInfo
{
    public int typeId;
    public int userId;
    public GameObject fishObj;
}
