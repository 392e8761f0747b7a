/*
 * Wraps Unity's console logging. The exception overload of LogError also forwards the error to the
 * BuglyAgent crash reporter, while the other methods write only to the console.
 */
using System;
using UnityEngine;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public static class MyDebug
{
    private const string BUGLY_APP_ID = "YOUR_BUGLY_APP_ID";
	
	public static void Log(System.Object obj)
	{
		// obj must not be null, since ToString is called on it directly.
		Debug.Log(obj.ToString());
	}
	
	public static void Print(System.Object obj)
	{
		
	}
	
	public static void LogError(Exception ex, string Massage)
	{
		Debug.LogError(Massage + "\n" + ex);
        BuglyAgent.ReportException(ex, Massage);
	}

    public static void LogError(string error)
    {
        Debug.LogError(error);
    }

    public static void LogWarning(string Warning)
    {
        Debug.LogWarning(Warning);
    }

    public static void SetUserId(string userIfo)
    {
        // Before the agent is initialized, the user id is dropped, not queued.
        if (BuglyAgent.IsInitialized)
            BuglyAgent.SetUserId(userIfo);
    }

    /// <summary>
    /// Bugly callback delegate class.
    /// </summary>
    private class CallbackDelegate : BuglyCallback
    {
        /// <summary>
        /// This is a single shared instance, and the private constructor stops others being
        /// created.
        /// </summary>
        private static readonly CallbackDelegate _instance = new CallbackDelegate();
        private CallbackDelegate() { }

        public static CallbackDelegate Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Formats each Unity log entry as its type, message and stack trace between dashed
        /// markers, and passes it to BuglyAgent at Log severity.
        /// </summary>
        public override void OnApplicationLogCallbackHandler(string condition, string stackTrace, LogType type)
        {
            BuglyAgent.PrintLog(LogSeverity.Log, "\n------\n[\n{0} - {1}\n{2}\n]\n------", type.ToString(), condition, stackTrace);
        }
    }
}
