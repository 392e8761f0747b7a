/*
 * Describes one group of rooms: a ratio, a group id, a room type that defaults to 3 in both
 * constructors, and a roomIdIndex dictionary that each constructor creates empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomGroup
{
    public float ratio;
    public int groupId;
    //注意说明一下，增加的房间群roomtype。
    //在RoomGroup.roomIdIndex这个字典中存储的index是以groupId-roomtype为key
    //同时，RoomGroup下也增加成员roomType，表示这个group的房间类型
    public Dictionary<int, int> roomIdIndex;
    public int roomType;
    public RoomGroup()
    {
        roomIdIndex = new Dictionary<int, int>();
        this.ratio = 0;
        this.groupId = 0;
        roomType = 3;
    }
    public RoomGroup(float ratioValue, int groupValue, int roomtype = 3)
    {
        roomIdIndex = new Dictionary<int, int>();
        this.ratio = ratioValue;
        this.groupId = groupValue;
        this.roomType = roomtype;
    }
}
