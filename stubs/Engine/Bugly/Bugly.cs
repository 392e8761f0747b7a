// Stand-in for the Bugly crash-report service: it is never initialised here, and reports go to the log.
using System;
using UnityEngine;

public enum LogSeverity { LogDebug, LogInfo, LogWarning, LogAssert, LogError, LogException, Log }

public abstract class BuglyCallback
{
	public abstract void OnApplicationLogCallbackHandler(string condition, string stackTrace, LogType type);
}

public static class BuglyAgent
{
	public static bool IsInitialized { get { return false; } }
	public static void SetUserId(string userId) { }
	public static void ReportException(Exception e, string message) { Debug.Log("[Bugly] " + message + ": " + e.Message); }
	public static void PrintLog(LogSeverity level, string format, params object[] args) { }
}
