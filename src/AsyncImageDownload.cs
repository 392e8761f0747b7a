using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 异步加载头像: loads pictures by url on the main object's coroutines and keeps each one loaded.
/// An empty url, or one that fails, leaves the texture as it was.
/// </summary>
public class AsyncImageDownload
{
	private static AsyncImageDownload _instance;
	private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

	public static AsyncImageDownload GetInstance()
	{
		if (_instance == null)
			_instance = new AsyncImageDownload();
		return _instance;
	}

	public void SetAsyncImage(string url, UITexture texture)
	{
		if (string.IsNullOrEmpty(url))
			return;
		if (_textures.ContainsKey(url))
		{
			texture.mainTexture = _textures[url];
			return;
		}
		Utils.GetMain().StartCoroutine(DownloadImage(url, texture));
	}

	private IEnumerator DownloadImage(string url, UITexture texture)
	{
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("image download error:" + url + " " + www.error);
			yield break;
		}
		_textures[url] = www.texture;
		if (texture != null)
			texture.mainTexture = www.texture;
	}

	/// <summary>
	/// Loads ahead the head pictures of the award bills the hall asks for, waiting up to 10 s for them.
	/// </summary>
	public IEnumerator SetRewardRankIconUrl()
	{
		RewardModel model = ModelMgr.GetModel<RewardModel>();
		for (int i = 0; i < 10 && model.BulletBill.Count == 0; ++i)
			yield return new WaitForSeconds(1f);
		foreach (AwardBill bill in model.BulletBill.ToArray())
		{
			if (!string.IsNullOrEmpty(bill.headUrl) && !_textures.ContainsKey(bill.headUrl))
				yield return Utils.GetMain().StartCoroutine(DownloadImage(bill.headUrl, null));
		}
	}
}
