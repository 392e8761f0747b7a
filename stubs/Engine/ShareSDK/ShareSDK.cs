// Stand-in for the ShareSDK share and sign-in service (cn.sharesdk.unity3d). Sign-in answers with
// the WeChat accounts the host sets, the next one at each sign-in, as when the phone's account is
// changed (none set: the WeChat app counts as missing); a share is recorded and answered as a
// success through shareHandler. The answers come the way the native side sends them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType { WeChat = 22, WeChatMoments = 23 }
	public enum ResponseState { Begin, Success, Fail, Cancel }
	public static class ContentType { public const int Auto = 0, Text = 1, Image = 2, Webpage = 4; }

	public class ShareContent
	{
		public readonly Hashtable fields = new Hashtable();
		public void SetTitle(string s) { fields["title"] = s; }
		public void SetText(string s) { fields["text"] = s; }
		public void SetImagePath(string s) { fields["imagePath"] = s; }
		public void SetUrl(string s) { fields["url"] = s; }
		public void SetShareType(int t) { fields["type"] = t; }
	}

	public class ShareSDK : MonoBehaviour
	{
		public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
		/// <summary>The accounts sign-in answers with (openid, unionid, token, nickname, icon); set by the host.</summary>
		public static readonly List<Hashtable> Identities = new List<Hashtable>();
		static int signIns;
		static Hashtable Identity { get { return Identities.Count == 0 ? null : Identities[(signIns - 1 + Identities.Count) % Identities.Count]; } }
		/// <summary>What was shared, in order.</summary>
		public static readonly List<KeyValuePair<PlatformType, ShareContent>> Shared = new List<KeyValuePair<PlatformType, ShareContent>>();
		public EventHandler shareHandler, authHandler;
		int reqId;

		/// <summary>Sign-in: the native side answers the game's GetAndroidMessage object, as on a device.</summary>
		public int Authorize(PlatformType type)
		{
			signIns++;
			string answer = Identity == null ? "AppUnInstalled" : "";
			Engine.NextFrame(() => GameObject.Find("GetAndroidMessage").SendMessage("OnWeChartAuthResult", answer));
			return ++reqId;
		}
		public Hashtable GetAuthInfo(PlatformType type) { return Identity == null ? null : (Hashtable)Identity.Clone(); }
		public int ShareContent(PlatformType type, ShareContent content)
		{
			Shared.Add(new KeyValuePair<PlatformType, ShareContent>(type, content));
			int id = ++reqId;
			Debug.Log("[ShareSDK] " + type + ": " + content.fields["title"] + " " + content.fields["url"]);
			if (shareHandler != null) shareHandler(id, ResponseState.Success, type, new Hashtable());
			return id;
		}
	}
}
