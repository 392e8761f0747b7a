/*
 * Holds one log entry's time, text and Unity log type, and renders it as a single timestamped
 * line.
 */
using System;
using UnityEngine;

public class LogMessage
{
    public LogMessage() : this(string.Empty, LogType.Log)
    {
    }

    public LogMessage(string text, LogType messageType) : this(DateTime.Now, text, messageType)
    {
    }

    public LogMessage(DateTime dateTime, string text, LogType messageType)
    {
        Datetime = dateTime;
        Type = messageType;
        Text = text;
    }

    public DateTime Datetime { get; set; }
    public string Text { get; set; }
    public LogType Type { get; set; }

    /// <summary>
    /// Declared with new, so it hides rather than overrides object.ToString; the output leaves out
    /// Type and ends in a newline.
    /// </summary>
    public new string ToString()
    {
        return Datetime.ToString("yyyy-MM-dd HH:mm:ss.ffff") + "\t" + Text + "\n";
    }
}
