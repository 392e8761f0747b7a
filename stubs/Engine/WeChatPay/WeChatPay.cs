// Stand-in for the WeChat payment SDK, a billing service: it takes no payment. Each order is kept
// and answered unpaid (WeChat's -2, cancelled), the way the native side answers: a message to the
// game's GetAndroidMessage object on the next frame.
using System.Collections.Generic;
using UnityEngine;

public static class WeChatPay
{
	public static readonly List<string> Orders = new List<string>();

	public static void Pay(string order)
	{
		Orders.Add(order);
		Engine.NextFrame(() => GameObject.Find("GetAndroidMessage").SendMessage("OnWeChatPayResult", "-2"));
	}
}
