/*
 * Keeps each user's auto-fishing state and the paged fish picker used to choose target fish, and
 * posts an EventManager event after most changes. A dictionary keyed by user id creates an
 * AutoFishingInfo the first time a user is looked up, so the target methods never meet a missing
 * entry; DelUser drops that entry. SetTempTargetFish toggles ids in a temporary list, and SetPage
 * and ResetTempTargetFish clear it. SetTargetFish either toggles one target, with the list capped
 * at 25, or replaces the whole list. PostInit creates every collection, so it must run before
 * anything else.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoFishingModel : ModelBase
{
    /// <summary>
    /// When the list already holds this many targets, adding one more drops the oldest entry at
    /// index 0 instead of refusing the new one.
    /// </summary>
    public const int maxTargetNum = 25;     //目标鱼列表的最大值
    /// <summary>
    /// SetTargetFish returns with no change when shootCount is outside 0 to 10 inclusive. The value
    /// is only checked and is never stored.
    /// </summary>
    private const int maxShootCount = 10;    //最大的自动发射次数
	private Dictionary<int, AutoFishingInfo> _autoFishingDict;	//自动捕鱼
    public List<int> currentPageFishList;   //当前页面的所有鱼
    public int currentPage;                 //当前是第几页
	
    public GameObject _objLockingFish;      //当前锁定的鱼
    public uint _lockFishSearialID = 0;     //当前锁定的鱼的流水ID
    private bool bStartLockShoot = false;   //开始自动锁定发射
    /// <summary>
    /// Holds ids toggled by SetTempTargetFish. Each SetPage call clears it, so a selection does not
    /// carry over to another page.
    /// </summary>
    public List<int> _tempNewAddFishId;
    public bool _bStartLockShoot
    {
        get { return bStartLockShoot; }
        set { bStartLockShoot = value; }
    }

    /// <summary>
    /// The setter ignores null and the fish that is already locked. It posts LOCKSHOOTCHANGE with
    /// the previous fish, which is null on the first lock, and then LOCKSHOOT with the new one.
    /// </summary>
    public GameObject _lockFishTarget
    {
        get
        {
            return _objLockingFish;

        }
        set
        {
            if (_objLockingFish != value && value != null)
            {
                //通知上一条鱼恢复正常问题
                EventManager.PostEvent(Evt.AUTOHUNTING_LOCKSHOOTCHANGE, _objLockingFish);
                _objLockingFish = value;

                EventManager.PostEvent(Evt.AUTOHUNTING_LOCKSHOOT, _objLockingFish);


            }
        }
    }

    public override void PostInit()
    {
        _autoFishingDict = new Dictionary<int, AutoFishingInfo>();
        currentPageFishList = new List<int>();
        _tempNewAddFishId = new List<int>();
    }

    //展开、收起
    public void Display(bool show)
    {
        EventManager.PostEvent(Evt.AUTOHUNTING_DISPLAY, show);
    }

    /// <summary>
    /// Writes the backing fields directly and bypasses the _lockFishTarget setter, so no lock
    /// events are posted when the lock is cleared.
    /// </summary>
    public void ResetInitData()
    {
        bStartLockShoot = false;
        _objLockingFish = null;
        _lockFishSearialID = 0;
    }

    //设置鱼的分页
    public void SetPage(int pageIndex,int startId,int endId)
    {
        currentPage = pageIndex;
        currentPageFishList.Clear();
        _tempNewAddFishId.Clear();

        // The range is inclusive and descending. For example, startId 20 and endId 11 give 20, 19
        // … 11, which is ten ids. If startId is below endId, the page is empty.
        for (int i = startId; i >= endId; --i)
        {
            currentPageFishList.Add(i);
        }

        EventManager.PostEvent(Evt.AUTOHUNTING_CHOOSE_UPDATE);
    }

    /// <summary>
    /// Never returns null. A missing user gets a new, empty info that is stored at once.
    /// </summary>
    public AutoFishingInfo GetAutoFishingInfo(int userId)
    {
        if(_autoFishingDict.ContainsKey(userId))
        {
            return _autoFishingDict[userId];
        }
        else
        {
            AutoFishingInfo info = new AutoFishingInfo();
			_autoFishingDict[userId] = info;
            return info;
        }
    }

    public void SetTempTargetFish(int fishId)
    {
        // Toggles the id: the first click adds it and a second click removes it.
        if(_tempNewAddFishId.IndexOf(fishId) == -1)
        {
            _tempNewAddFishId.Add(fishId);
        }
        else
        {
            _tempNewAddFishId.Remove(fishId);
        }
        EventManager.PostEvent(Evt.AUTOHUNTING_CHOOSE_UPDATE);
        //点击目标鱼列表进行列表预览
        EventManager.PostEvent(Evt.AUTOHUNTING_TARGET_UPDATE);
    }

    public void ResetTempTargetFish()
    {
        if (_tempNewAddFishId != null)
        {
            _tempNewAddFishId.Clear();
        }
    }

    public void SetTargetFish(int userId, int fishId, int shootCount = 0, bool canDel = true)
    {
        if (shootCount < 0 || shootCount > maxShootCount)
        {
            return;
        }
           
        AutoFishingInfo info = GetAutoFishingInfo(userId);
        AutoFishingTarget t = null;
        // The loop scans the whole list, so if the same id appears more than once, the last match
        // is the one chosen.
        for (int i = 0; i < info.targetFishList.Count; ++i)
        {
            if (info.targetFishList[i].id == fishId)
            {
                t = info.targetFishList[i];
            }
        }
           
        // An existing target is removed only when canDel is true. When canDel is false the list is
        // left unchanged, although the events below are still posted.
        if (t != null && canDel)
            info.targetFishList.Remove(t);
        else if (t == null)
        {
            // Example: with 25 targets, adding a 26th id removes the first entry, so the count
            // stays at 25.
            if (info.targetFishList.Count == maxTargetNum)
                info.targetFishList.RemoveAt(0);
            t = new AutoFishingTarget();
            t.id = fishId;
            t.dieCount = 0;
            info.targetFishList.Add(t);
        }

        // UI refresh events are held back while lock-shooting is active.
        if(!_bStartLockShoot)
        {
            EventManager.PostEvent(Evt.AUTOHUNTING_CHOOSE_UPDATE);
            EventManager.PostEvent(Evt.AUTOHUNTING_TARGET_UPDATE);
        }
    }

    //传入多个目标id
    public void SetTargetFish(int userId, List<int> fishIdList, bool autoStart,uint fishSearild = 0)
    {
        // The list, the mode and the serial id are reset before the empty check. An empty
        // fishIdList therefore still clears the state, but it returns without posting the update
        // event.
        AutoFishingInfo info = GetAutoFishingInfo(userId);

        info.targetFishList.Clear();
        info.fishingMode = FishingMode.Normal;
        info.targetFishSearilID = 0;

        if (fishIdList.Count == 0)
            return;

        for (int i = 0; i < fishIdList.Count; ++i)
        {
            AutoFishingTarget t = new AutoFishingTarget();
            t.id = fishIdList[i];
            t.dieCount = 0;
            info.targetFishList.Add(t);
        }

        // A serial of 0 leaves targetFishSearilID at the 0 that was just assigned.
        if (fishSearild != 0)
        {
            info.targetFishSearilID = fishSearild;
        }

        if (autoStart)   //如果是自动发射，则设置为自动发射
            info.fishingMode = FishingMode.Auto;

        EventManager.PostEvent(Evt.AUTOHUNTING_TARGET_UPDATE);
    }

    //自动、手动模式的切换
    public void FishingModeChange(int userId)
    {
        EventManager.PostEvent(Evt.AUTOHUNTING_TOGGLE, userId);
    }

    /// <summary>
    /// Increments this target's kill count. ResetTargetFishList sets it back to 0 for every target
    /// of a user.
    /// </summary>
    public void TargetDie(AutoFishingTarget target)
    {
        target.dieCount++;
        EventManager.PostEvent(Evt.AUTOHUNTING_TARGET_UPDATE);
    }

    //有人退出
    public void DelUser(int userId)
    {
        // The info is cleared before removal, so any code still holding the same AutoFishingInfo
        // reference sees it emptied.
        if (!_autoFishingDict.ContainsKey(userId))
        {
            return;
        }
        //清除数据
        _autoFishingDict[userId].hittingFishObj = null;
        _autoFishingDict[userId].targetFishList.Clear();

        _autoFishingDict.Remove(userId);
    }

    public void ResetTargetFishList(int userId)
    {
        // This lookup creates an entry if the user has none.
        AutoFishingInfo info = GetAutoFishingInfo(userId);
        for(int i = 0; i < info.targetFishList.Count; ++i)
            info.targetFishList[i].dieCount = 0;
    }

    //换炮
    public void ResetLockFishList(int userId)
    {
        AutoFishingInfo info = GetAutoFishingInfo(userId);
        info.targetFishList.Clear();
        info.hittingFishObj = null;
    }
}
