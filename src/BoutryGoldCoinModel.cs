/*
 * Holds the state of one multi-question coin game round: the current step, fee, bet level,
 * question counters and cash values, the creator flag and invite code, the user ids taking part
 * and the list of wrong answers. Every property is a plain get/set with no checks and no events.
 * PostInit creates the two lists that AddPlayer and DeletePlayer use, so it has to run first.
 * AddPlayer keeps the player list free of duplicates by checking IsExistPlayer, which lets
 * DeletePlayer stop at the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoutryGoldCoinModel : ModelBase
{
    private BoutryGoldCoinStep              currentStep;            //当前处于哪个步骤
    private float                           charge;                 //手续费 
    private int                             jetton;                 //当前投注的等级 
    /// <summary>
    /// Starts at 5 until AllNum is set.
    /// </summary>
    private int                             allNum = 5;             //总的题目 默认是5道
    private int                             question;               //当前答题的序号
    private double                          questionCash;           //题目分值
    private double                          commpentMoney;          //补偿加成["选择正确喜获10鱼币"]
    private double                          answerCash;             //respwards for correctanswers
    public List<Pair<int,int>>              ErrorQuestionsList;     //回答错误的集合                  
    private bool                            isCretaer;              //玩家自己是不是房主
    private string                          roomInvateCoad;         //当前房间的邀请码
    public int                              currentAnswer;          //当前的答案
    public List<int>                        playerUserIdList;       //闯关的人员列表
    /// <summary>
    /// Fields keep their default values here. The lists stay null until PostInit runs.
    /// </summary>
    public BoutryGoldCoinModel()
    {
        
    }

    //currentStep
    public BoutryGoldCoinStep CurrentStep
    {
        get { return currentStep; }
        set { currentStep = value; }
    }

    //手续费
    public float Charge
    {
        get { return charge; }
        set { charge = value; }
    }

    public int Jetton
    {
        get { return jetton; }
        set { jetton = value; }
    }

    //总的题目
    public int AllNum
    {
        get { return allNum; }
        set { allNum = value; }
    }

    //当前答题的题目序号
    public int Question
    {
        get { return question; }
        set { question = value;}
    }

    //题目分值
    public double QuestionCash
    {
        get { return questionCash; }
        set { questionCash = value; }
    }

    //补偿金额
    public double CommpentMoney
    {
        get { return commpentMoney; }
        set { commpentMoney = value; }
    }

    public double AnswerCash
    {
        get { return answerCash; }
        set { answerCash = value; }
    }

    public bool IsCretaer
    {
        get { return isCretaer; }
        set { isCretaer = value; }
    }



    public string RoomInvateCoad
    {
        get { return roomInvateCoad; }
        set { roomInvateCoad = value; }
    }

    public override void PostInit()
    {
        playerUserIdList = new List<int>();
        ErrorQuestionsList = new List<Pair<int, int>>();
    }

    //添加成员
    public void AddPlayer(int userId)
    {
        // A duplicate id is ignored. For example, adding user 7 twice leaves one entry.
        if (!IsExistPlayer(userId))
        {
            playerUserIdList.Add(userId);
        }
    }

    //删除成员
    public void DeletePlayer(int userId)
    {
        // Removes only the first matching id and then stops. Because AddPlayer never adds
        // duplicates, this removes the user completely. An id that is not in the list changes
        // nothing.
        for (int i = 0; i < playerUserIdList.Count; ++i)
        {
            if (playerUserIdList[i] == userId)
            {
                playerUserIdList.RemoveAt(i);
                break;
            }
        }
    }


    //判断是否存在
    private bool IsExistPlayer(int userId)
    {
        // A linear scan over the list. It returns false when the list is empty.
        for (int i = 0; i < playerUserIdList.Count; ++i)
        {
            if(playerUserIdList[i] == userId)
            {
                return true;
            }
        }

        return false;
    }
}
