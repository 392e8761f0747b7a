// The scene table: per build index (0 login, 1 hall, 2 fishing room, 3 loading, 4 gold-coin
// challenge room, 5 onlooking room) the root objects and behaviours the code expects the scene
// to hold, because it finds them by name or instance, or because nothing else adds a behaviour a
// job needs; and what prefabs hold for the same reasons. No art, no layout.
using System;
using cn.sharesdk.unity3d;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes[0] = () =>
		{
			Common();
			Obj("main", typeof(AudioSource), typeof(Main), typeof(Distributor), typeof(HuntingUI));
			Obj("LoginView", typeof(LoginView));
			Obj("VersionControl", typeof(VersionControl));
			Obj("GetAndroidMessage", typeof(GetAndroidMessage));
		};
		Engine.Scenes[1] = () =>
		{
			Common();
			Obj("RepeatReward", typeof(RepeatReward));
			// The stake ring: slot k (turned k * 72 degrees) faces the camera with stake
			// {1000, 1, 10, 100, 500}[k], a collider tagged FishScene and named by its stake.
			GameObject ring = Obj("Fish_Scene/objScenes");
			ring.transform.position = new Vector3(0, 0, 4);
			int[] stakes = { 1000, 1, 10, 100, 500 };
			for (int k = 0; k < stakes.Length; k++)
			{
				GameObject room = Obj("Fish_Scene/objScenes/" + stakes[k], typeof(BoxCollider));
				room.tag = "FishScene";
				room.transform.localPosition = Quaternion.Euler(0, -72 * k, 0) * new Vector3(0, 0, -2.5f);
				room.GetComponent<BoxCollider>().size = new Vector3(2, 2, 0.5f);
			}
			ring.AddComponent<TouchEvent>();
		};
		Engine.Scenes[2] = Common;
		Engine.Scenes[3] = () =>
		{
			Obj("UI Root", typeof(UIRoot));
			Obj("UI Root/Camera", typeof(Camera), typeof(UICamera));
			Obj("Loading", typeof(Loading));
		};
		Engine.Scenes[4] = Common;
		Engine.Scenes[5] = Common;
	}

	/// <summary>What every scene but loading holds: the UI root and its camera, the reconnect
	/// prompt, the keys, and the ShareSDK object.</summary>
	static void Common()
	{
		Obj("UI Root", typeof(UIRoot));
		Obj("UI Root/Camera", typeof(Camera), typeof(UICamera));
		Obj("ReconnectTips", typeof(ReconnectTips));
		Obj("KeyDownEvent", typeof(KeyDownEvent));
		Obj("SharSDK", typeof(ShareSDK));
	}

	static GameObject Obj(string path, params Type[] components)
	{
		GameObject go = GameObject.Find(path);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
