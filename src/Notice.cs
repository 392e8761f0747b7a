/*
 * Plain data for one notice: its type, text, button labels, button callback with its parameter,
 * and timeout.
 */
using System;

public class Notice
{
	public NoticeType type;
	public bool canReplace;
	public int timeout;
	public string text;

	public string[] btnTexts;

	public int iTextId;

	public Func<int, object, object> btnFunc;
	
	public object param;

	public bool secondBtnShow;
}
