using UnityEngine;

/// <summary>
/// 资源路径: where the downloaded resources go and where the packed ones ship.
/// </summary>
public static class Tools
{
	public static string DataPath
	{
		get { return Application.persistentDataPath + "/" + Config.AppName.ToLower() + "/"; }
	}

	public static string AppContentPath()
	{
		return Application.streamingAssetsPath + "/";
	}

	/// <summary>
	/// The resource server's folder for this platform.
	/// </summary>
	public static string GetOS()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			return "Android";
		case RuntimePlatform.IPhonePlayer:
			return "iOS";
		default:
			return "Windows";
		}
	}
}
