using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 公共工具: the shared network links, the main object and camera, time stamps, money and name
/// formatting, and the conversions between server, screen-scale and world positions.
/// Screen scale puts the screen centre at 0 and its edges at ±0.5; the server draws its paths in
/// the 1280x720 space (Config.maxScreenWidth x maxScreenHeight) with the origin bottom left.
/// </summary>
public static class Utils
{
	public enum GAME_ID
	{
		PUBLIC = Config.NORMAL_FISHING_GAME_ID,
		PRIVATE = Config.PRIVATE_FISHING_GAME_ID,
	}

	private static Main _main;
	private static Network _network;
	private static NetworkTransfer _networkTransfer;
	private static object _lock = new object();

	public static Main GetMain()
	{
		if (_main == null)
			_main = GameObject.Find("main").GetComponent<Main>();
		return _main;
	}

	public static Network GetNetwork()
	{
		lock (_lock)
		{
			if (_network == null)
				_network = new Network();
			return _network;
		}
	}

	public static NetworkTransfer GetNetworkTransfer()
	{
		lock (_lock)
		{
			if (_networkTransfer == null)
				_networkTransfer = new NetworkTransfer();
			return _networkTransfer;
		}
	}

	public static Camera GetCamera()
	{
		return UICamera.mainCamera;
	}

	#region 时间
	private static DateTime StartTime
	{
		get { return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0)); }
	}

	public static int Time2Stamp(DateTime time)
	{
		return (int)(time - StartTime).TotalSeconds;
	}

	public static DateTime Stamp2Time(int stamp)
	{
		return StartTime.AddSeconds(stamp);
	}
	#endregion

	#region 字符串
	/// <summary>
	/// Cuts to the given decimals without rounding: 5.678 gives "5.67", 5 gives "5.00".
	/// </summary>
	public static string NoRoundEx(double value, int digits)
	{
		decimal scale = (decimal)Math.Pow(10, digits);
		decimal cut = Math.Truncate((decimal)value * scale) / scale;
		return cut.ToString("F" + digits);
	}

	public static string NoRoundEx(string value, int digits)
	{
		return NoRoundEx(double.Parse(value), digits);
	}

	public static string FormatMoney(int money)
	{
		return "$" + FormatMoneyWithOutMoneyChar(money.ToString());
	}

	/// <summary>
	/// Groups the whole part by thousands: "1234567.5" gives "1,234,567.5". A minus sign is
	/// dropped; callers write the sign themselves.
	/// </summary>
	public static string FormatMoneyWithOutMoneyChar(string money)
	{
		int dot = money.IndexOf('.');
		string whole = (dot < 0 ? money : money.Substring(0, dot)).TrimStart('-');
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < whole.Length; ++i)
		{
			if (i > 0 && (whole.Length - i) % 3 == 0)
				sb.Append(',');
			sb.Append(whole[i]);
		}
		return sb.ToString() + (dot < 0 ? string.Empty : money.Substring(dot));
	}

	/// <summary>
	/// Cuts str to length units, a Chinese character counting two when chineseDouble is set, and
	/// appends appendStr to a cut string when showLastAppendStr is set.
	/// </summary>
	public static string GetSubString(string str, int length, string appendStr = "", bool chineseDouble = true, bool showLastAppendStr = true)
	{
		if (string.IsNullOrEmpty(str))
			return string.Empty;
		int units = 0;
		for (int i = 0; i < str.Length; ++i)
		{
			units += chineseDouble && IsChinese(str[i]) ? 2 : 1;
			if (units > length)
				return str.Substring(0, i) + (showLastAppendStr ? appendStr : string.Empty);
		}
		return str;
	}

	/// <summary>
	/// True when the first count characters (all of a shorter string) are Chinese.
	/// </summary>
	public static bool IsAllChenise(string str, int count)
	{
		if (string.IsNullOrEmpty(str))
			return false;
		for (int i = 0; i < str.Length && i < count; ++i)
		{
			if (!IsChinese(str[i]))
				return false;
		}
		return true;
	}

	private static bool IsChinese(char c)
	{
		return c >= 0x4e00 && c <= 0x9fa5;
	}

	/// <summary>
	/// The text between start and end ("Item12".GetValue("Item") gives "12"); no end reads to the
	/// end of the string.
	/// </summary>
	public static string GetValue(this string str, string start, string end = null)
	{
		int from = str.IndexOf(start) + start.Length;
		int to = string.IsNullOrEmpty(end) ? str.Length : str.IndexOf(end, from);
		return str.Substring(from, to - from);
	}

	/// <summary>
	/// The number the digits of str make: "Item 7" gives 7.
	/// </summary>
	public static int GetInt(string str)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in str)
		{
			if (char.IsDigit(c))
				sb.Append(c);
		}
		return sb.Length == 0 ? 0 : int.Parse(sb.ToString());
	}

	public static string md5file(string file)
	{
		using (FileStream fs = File.OpenRead(file))
		using (MD5 md5 = MD5.Create())
		{
			return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty).ToLower();
		}
	}
	#endregion

	#region 坐标
	public static Vector3 Server2ScreenScale(Vector3 pos)
	{
		return new Vector3(pos.x / Config.maxScreenWidth - 0.5f, pos.y / Config.maxScreenHeight - 0.5f, pos.z);
	}

	public static Vector3 World2Server(Vector3 pos)
	{
		Vector2 scale = World2ScreenScale(pos);
		return new Vector3((scale.x + 0.5f) * Config.maxScreenWidth, (scale.y + 0.5f) * Config.maxScreenHeight, pos.z);
	}

	public static Vector2 OriginalScreen2ScreenScale(Vector2 pos)
	{
		return new Vector2(pos.x / Config.originalScreenWidth - 0.5f, pos.y / Config.originalScreenHeight - 0.5f);
	}

	public static Vector2 Screen2ScreenScale(Vector3 pos)
	{
		return new Vector2(pos.x / Screen.width - 0.5f, pos.y / Screen.height - 0.5f);
	}

	public static Vector3 ScreenScale2World(Vector3 pos)
	{
		Vector3 world = GetCamera().ScreenToWorldPoint(new Vector3((pos.x + 0.5f) * Screen.width, (pos.y + 0.5f) * Screen.height, 0));
		world.z = pos.z;
		return world;
	}

	public static Vector2 World2ScreenScale(Vector3 pos)
	{
		return Screen2ScreenScale(GetCamera().WorldToScreenPoint(pos));
	}

	/// <summary>
	/// Where a point that camera shows stands in the UI camera's world.
	/// </summary>
	public static Vector3 WorldToUI(Camera camera, Vector3 pos)
	{
		Vector3 ui = GetCamera().ScreenToWorldPoint(camera.WorldToScreenPoint(pos));
		ui.z = 0;
		return ui;
	}

	/// <summary>
	/// The angle from axis to the direction from-to, counter-clockwise in degrees, 0 to 360:
	/// with Vector3.up, a point straight above gives 0 and one to the left 90.
	/// </summary>
	public static float Angle(Vector3 from, Vector3 to, Vector3 axis)
	{
		Vector3 dir = to - from;
		float angle = Mathf.Atan2(axis.x * dir.y - axis.y * dir.x, axis.x * dir.x + axis.y * dir.y) * Mathf.Rad2Deg;
		return angle < 0 ? angle + 360f : angle;
	}

	public static float AngleEx(Vector3 from, Vector3 to, Vector3 axis)
	{
		return Angle(from, to, axis);
	}

	/// <summary>
	/// The point reached from src after time at speed, heading at angle (as Angle gives it from up).
	/// </summary>
	public static Vector2 line(Vector2 src, float time, float speed, float angle)
	{
		float rad = angle * Mathf.Deg2Rad;
		return new Vector2(src.x - Mathf.Sin(rad) * speed * time, src.y + Mathf.Cos(rad) * speed * time);
	}

	/// <summary>
	/// The point at percent (0 to 1) of the path's length.
	/// </summary>
	public static Vector3 PointOnPath(Vector3[] points, float percent)
	{
		if (points.Length == 1 || percent <= 0)
			return points[0];
		float total = 0;
		for (int i = 1; i < points.Length; ++i)
			total += Vector3.Distance(points[i - 1], points[i]);
		float left = total * Mathf.Clamp01(percent);
		for (int i = 1; i < points.Length; ++i)
		{
			float seg = Vector3.Distance(points[i - 1], points[i]);
			if (left <= seg && seg > 0)
				return Vector3.Lerp(points[i - 1], points[i], left / seg);
			left -= seg;
		}
		return points[points.Length - 1];
	}
	#endregion

	public static void HideAllOtherBrotherNodeGameObject(GameObject obj)
	{
		Transform parent = obj.transform.parent;
		for (int i = 0; parent != null && i < parent.childCount; ++i)
		{
			parent.GetChild(i).gameObject.SetActive(false);
		}
		obj.SetActive(true);
	}

	/// <summary>
	/// Hands the signed order to the WeChat payment SDK, which answers on GetAndroidMessage.
	/// </summary>
	public static void StartWechatPay(string order)
	{
		WeChatPay.Pay(order);
	}
}
