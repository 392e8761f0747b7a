/*
 * Turns the server's turntable game packet into a table with readable keys and posts it to start
 * the turntable view.
 */
using System;
using System.Collections;
using System.Linq;

/// <summary>
/// 炸弹派对 选拔控制器
/// </summary>
public class PartyJPCtrl : ControlBase, EventManager.EventProcessInterface
{
    public PartyJPCtrl() { }
    public override void PostInit()
    {
        EventManager.RegisterEvent(Evt.NET_CMD_TURNTABLE_GAME, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
        if (evt == Evt.NET_CMD_TURNTABLE_GAME)
        {
            Hashtable upc = (Hashtable)param;
            PlayTurnTableGame(upc);
        }
    }

    public void PlayTurnTableGame(Hashtable pkg)
    {
        ArrayList uidAry = new ArrayList();
        ArrayList rankAry = new ArrayList();
        ArrayList UPC = new ArrayList();
        Hashtable tbl = new Hashtable();
        if (pkg.ContainsKey("us"))
        {
            uidAry = pkg["us"] as ArrayList;
        }
        if (pkg.ContainsKey("rs"))
        {
            rankAry = pkg["rs"] as ArrayList;
        }
        // The uids and values pair by index only when both lists have the same length; otherwise
        // UPC stays empty. For example, us [5,7] and rs [1,2] give two entries: uid 5 with pct 1,
        // and uid 7 with pct 2.
        if (uidAry.Count == rankAry.Count)
        {
            for (int i = 0; i < uidAry.Count; i++)
            {
                Hashtable tmpTbl = new Hashtable();
                tmpTbl["uid"] = uidAry[i].ToString();
                tmpTbl["pct"] = rankAry[i].ToString();
                UPC.Add(tmpTbl);
            }
        }
        tbl["UPC"] = UPC;
        // The keys ui, l and partbonus must be present, because a missing Hashtable key reads as
        // null and ToString then throws; j is stored as null when it is absent or not a list.
        tbl["winnerId"] = pkg["ui"].ToString();
        tbl["level"] = pkg["l"].ToString();
        tbl["pearl"] = pkg["j"] as ArrayList;
        tbl["partbonus"] = pkg["partbonus"].ToString();
        
        // 通知转盘游戏开始
        EventManager.PostEvent(Evt.CMD_SHOW_TURNTABLE_GAME, tbl);
    }
}
