using System.Collections.Generic;

/// <summary>
/// 博彩: the gambling round that op 364 type 2 starts and type 1 or 3 ends. A player who quits the
/// round has finished it while it goes on for the others.
/// </summary>
public class GamblingModel : ModelBase
{
	private bool _start;
	private bool _finish;
	private float _extraBonous;
	private List<int> _winnerList = new List<int>();
	public int _BountCounts;

	public bool Start
	{
		get { return _start; }
		set
		{
			if (_start == value)
				return;
			_start = value;
			_finish = !value;
			EventManager.PostEvent(value ? Evt.GAMBLING_DISPLAY : Evt.GAMBLING_FINISH);
		}
	}

	public bool Finish
	{
		get { return _finish; }
	}

	public float ExtraBonous
	{
		get { return _extraBonous; }
		set
		{
			_extraBonous = value;
			EventManager.PostEvent(Evt.GAMBLING_UPDATE_GUESS);
		}
	}

	public void Quit()
	{
		_finish = true;
		EventManager.PostEvent(Evt.GAMBLING_FINISH);
	}

	public void DelUser(int userId)
	{
		_winnerList.Remove(userId);
	}

	public void NoticeChange()
	{
		EventManager.PostEvent(Evt.GAMBLING_UPDATE);
	}

	public void AddWinnerList(int userId)
	{
		_winnerList.Add(userId);
	}

	public List<int> GetWinnerList()
	{
		return _winnerList;
	}

	public void ResetWinnerList()
	{
		_winnerList.Clear();
	}
}
