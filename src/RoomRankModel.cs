/// <summary>
/// 房间排名: the room's current scene (op 364 type 1) and its countdown.
/// </summary>
public class RoomRankModel : ModelBase
{
	public long SceneId;
	public float Timer;
	public int afterTimer;

	public void NoticeSceneInfo()
	{
		EventManager.PostEvent(Evt.CMD_UPDATE_SCENE_INFO);
		EventManager.PostEvent(Evt.DATA_ACTIVITY_SCENE_INFO);
	}
}
