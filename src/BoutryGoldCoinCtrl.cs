/*
 * Sends the Boutry game's requests (game type choice, question creation, answers, surrender) by
 * building a table with Packing and sending it right away. It also handles a kick reply by showing
 * a confirm dialog that quits the application.
 */
using System.Collections;
using UnityEngine;


public class BoutryGoldCoinCtrl : ControlBase, EventManager.EventProcessInterface
{
	public override void PostInit()
	{
		EventManager.RegisterEvent(Evt.NET_CMD_KICK_BACK, this);
	}

	public void ProcessEvent(Evt evt, object param)
	{
		switch(evt)
		{		
			case Evt.NET_CMD_KICK_BACK:
				
				// The confirm message uses ExitGame as its callback. An error log entry is also
				// written for each kick.
				ConfirmMessage msg = new ConfirmMessage( Word.KICK, true, this.ExitGame, null, "确定");
				EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, msg);

				Debug.LogError("KICK!");
				break;
		}
	}

	// 结束游戏
	public bool ExitGame(object[] paras)
	{      
		// Returns true after asking the application to quit. In the Unity editor, Application.Quit
		// has no effect.
		Application.Quit();   
		return true;
	}

	public void BoutryChooseGameType(int gameMoel)
	{
		Hashtable table = Packing.BoutryChooseGameType(gameMoel);
		Utils.GetNetwork().SendPacket(table);
	}

	public void BoutryCreateQuestion(int num)
	{
		Hashtable table = Packing.BoutryCreateQuestion(num);
		Utils.GetNetwork().SendPacket(table);
	}

	public void BoutryAnswerQuestionIng(int number)
	{
		Hashtable table = Packing.BoutryAnswerQuestionIng(number);
		Utils.GetNetwork().SendPacket(table);
	}

	public void BoutryAnswerQuestionEnd(int number)
	{
		Hashtable table = Packing.BoutryAnswerQuestionEnd(number);
		Utils.GetNetwork().SendPacket(table);
	}

	public void BoutryStartSurrender()
	{
		Hashtable table = Packing.BoutryStartSurrender();
		Utils.GetNetwork().SendPacket(table);
	}
}
