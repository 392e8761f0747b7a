using System.Collections.Generic;

/// <summary>
/// 战况: the players' results of a private-room game, in their order.
/// </summary>
public class GameRecordModel : ModelBase
{
	private List<GameRecord> _records = new List<GameRecord>();

	public void AddGameRecord(GameRecord record)
	{
		int i = _records.Count;
		while (i > 0 && _records[i - 1].recordIndex > record.recordIndex)
			i--;
		_records.Insert(i, record);
	}

	public List<GameRecord> GetAllGameRecord()
	{
		return _records;
	}

	public void Clear()
	{
		_records.Clear();
	}
}
