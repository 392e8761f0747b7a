/*
 * Plain data record for one cannon type: id, bullet speed, cost, repeat flag, shoot interval and
 * lever list, with string constants next to the matching fields.
 */
using UnityEngine;
using System.Collections;

public class Cannon
{
    public const string ID = "Id";
    public const string BULLET_SPEED = "Speed";
    public const string BULLET_COST = "Consume";
    public const string SHOOT_REPEATING = "Repeating";
    public const string SHOOT_INTERVAL = "ShootInterval";

    public int id;
    public float bulletSpeed;
    public int bulletCost;
    public bool shootRepeating;
    public int shootInterval;
    public ArrayList leverNs;
}
