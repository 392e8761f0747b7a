using UnityEngine;
using System.Collections;

/// <summary>
/// 资源包管理: opens a resource file that the update has downloaded.
/// </summary>
public static class AssetBundleManager
{
	public static IEnumerator LoadFromBundle(string path, int version)
	{
		WWW www = new WWW("file://" + path);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("LoadFromBundle " + path + " error:" + www.error);
		}
	}
}
