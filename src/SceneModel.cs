/// <summary>
/// 服务器场景: the scene the server pushes with op 364 (type 1 normal, 2 gambling, 3 match).
/// </summary>
public class SceneModel : ModelBase
{
	public string sceneId = string.Empty;
	public uint sceneType;
	public uint startTime;
	public uint endTime;
}
