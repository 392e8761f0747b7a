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
		Prefabs();
		Engine.Scenes[0] = () =>
		{
			Common();
			// On a return to the login scene, main is the object Main kept, behaviours and all.
			if (GameObject.Find("main").GetComponents<Main>().Length == 0)
				Obj("main", typeof(AudioSource), typeof(Main), typeof(Distributor), typeof(HuntingUI));
			Obj("LoginView", typeof(LoginView));
			Obj("VersionControl", typeof(VersionControl));
		};
		Engine.Scenes[1] = () =>
		{
			Common();
			Obj("RepeatReward", typeof(RepeatReward));
			// The stake ring (the hall turns Fish_Scene half round): slot k, the ring turned k * 72
			// degrees, puts stake {1000, 1, 10, 100, 500}[k] before the camera, its neighbours to
			// the sides; each has a collider tagged FishScene and named by its stake.
			GameObject ring = Obj("Fish_Scene/objScenes");
			ring.transform.localPosition = new Vector3(0, 0, -4);
			int[] stakes = { 1000, 1, 10, 100, 500 };
			for (int k = 0; k < stakes.Length; k++)
			{
				GameObject room = Obj("Fish_Scene/objScenes/" + stakes[k], typeof(BoxCollider));
				room.tag = "FishScene";
				room.transform.localPosition = Quaternion.Euler(0, -72 * k, 0) * new Vector3(0, 0, 1.2f);
				room.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.5f);
			}
			ring.AddComponent<TouchEvent>();
		};
		Engine.Scenes[2] = () =>
		{
			Common();
			// The four seats: 1 and 2 at the bottom, 3 and 4 at the top (NGUI pixels).
			Vector3[] seats = { new Vector3(-320, -330, 0), new Vector3(320, -330, 0), new Vector3(320, 330, 0), new Vector3(-320, 330, 0) };
			for (int i = 0; i < seats.Length; i++)
				Obj("UI Root/Panel-UI/Window-MultiHunting/Battery/Battery" + (i + 1)).transform.localPosition = seats[i];
			// The pools of bullet explosions and big-catch effects, ready before the first shot
			// lands; the lock-shoot cursor.
			Obj("ExplodeManager", typeof(ExplodeManager));
			Obj("UI Root/PellaRaAwardEffectPool", typeof(PellaRaAwardEffectPool));
			Obj("MyCursor", typeof(MyCursor));
		};
		Engine.Scenes[3] = () =>
		{
			Obj("UI Root", typeof(UIRoot)).transform.localScale = Vector3.one * (2f / 720);
			Obj("UI Root/Camera", typeof(Camera), typeof(UICamera));
			Obj("Loading", typeof(Loading));
		};
		Engine.Scenes[4] = () =>
		{
			Common();
			// The gold-coin challenge: its keypad (the code counts its keys) and its tip panel, hidden
			// until the code shows it.
			for (int i = 0; i < 10; i++) Obj("UI Root/Panel-Compatible/NumKeyBoard/NumItem/num" + i);
			Obj("UI Root/Panel-Compatible/TipsConfirm").SetActive(false);
		};
		// The watchers' room: a fishing room's contents.
		Engine.Scenes[5] = Engine.Scenes[2];
	}

	/// <summary>What prefabs hold that the code relies on: colliders to hit and behaviours it finds on them.</summary>
	static void Prefabs()
	{
		Resources.Contents["Prefabs/Characters/Fish_*"] = fish =>
		{
			fish.tag = "Fish";
			fish.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.25f, 10);
		};
		// A bullet, saved inactive, holds its collider and its Bullet_U3D with its multiplier (the pool's
		// 1, 2, 3, 5, 10 by the prefab's number), which its explosion reads.
		Resources.Contents["Prefabs/Bullet/*"] = bullet =>
		{
			bullet.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 10);
			bullet.SetActive(false);
			bullet.AddComponent<Bullet_U3D>().SetBulletType(new[] { 1, 2, 3, 5, 10 }[bullet.name[bullet.name.Length - 1] - '1']);
		};
		// What the code counts children of: the keypads' ten keys and six places, the private room's
		// three wheels (a tap centres an item), and help's 25 fish.
		Resources.Contents["Prefabs/UI/shared/RoomNumerBoard"] = board =>
		{
			for (int i = 0; i < 10; i++) board.transform.FindChild("rightPanel/NumItem/num" + i);
			for (int i = 0; i < 6; i++) board.transform.FindChild("LeftPanel/content/values/value" + i);
		};
		Resources.Contents["Prefabs/UI/Hall/KeyBoardPanel"] = board =>
		{
			for (int i = 0; i < 10; i++) board.transform.FindChild("NumItem/num" + i);
		};
		// Saved hidden, the code shows them when asked: the fish hit details window, the gift
		// password and tooltip panels.
		Resources.Contents["Prefabs/UI/Hall/DonateSystem"] = donate =>
		{
			donate.transform.FindChild("SetPasswordPanel").gameObject.SetActive(false);
			donate.transform.FindChild("ToolTipPanel").gameObject.SetActive(false);
		};
		Resources.Contents["Prefabs/UI/Hall/2-Win-InvestHitDetail"] = window => window.SetActive(false);
		// The invest panel's fish counts, which the code reads as numbers from the start.
		Resources.Contents["Prefabs/UI/Hall/2-InvestDetail"] = detail =>
		{
			for (int i = 0; i < 20; i++) detail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Input Field/Label").gameObject.AddComponent<UILabel>().text = "0";
		};
		Resources.Contents["Prefabs/UI/shared/Help"] = help =>
		{
			for (int i = 0; i < 25; i++) help.transform.FindChild("content/FishContent/FishItem/fish" + i);
		};
		Resources.Contents["Prefabs/UI/Hall/PrivateRoomPanel"] = panel =>
		{
			foreach (string wheel in new[] { "gameMutilply/gameMutilplyContemt", "minMoney/minMoneyContent", "gameDuration/gameDurationContent" })
				for (int i = 0; i < 5; i++) panel.transform.FindChild("CreateRoom/content/" + wheel + "/UIGrid/warpContent/item" + i).gameObject.AddComponent<UICenterOnClick>();
		};
		Resources.Contents["Prefabs/UI/Room/TimeOutNotice"] = notice =>
		{
			GameObject seconds = notice.transform.FindChild("Seconds").gameObject;
			seconds.AddComponent<UILabel>();
			seconds.AddComponent<TimeOutNotice>();
		};
	}

	/// <summary>What every scene but loading holds: the UI root and its camera, the reconnect
	/// prompt, the keys, the ShareSDK object and the object the native SDKs answer.</summary>
	static void Common()
	{
		// NGUI's root scales its pixels to world units: the screen is 2 units high.
		Obj("UI Root", typeof(UIRoot)).transform.localScale = Vector3.one * (2f / 720);
		Obj("UI Root/Camera", typeof(Camera), typeof(UICamera));
		Obj("ReconnectTips", typeof(ReconnectTips));
		Obj("KeyDownEvent", typeof(KeyDownEvent));
		Obj("SharSDK", typeof(ShareSDK));
		Obj("GetAndroidMessage", typeof(GetAndroidMessage));
	}

	static GameObject Obj(string path, params Type[] components)
	{
		GameObject go = GameObject.Find(path);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
