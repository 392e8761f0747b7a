/// <summary>
/// One marquee line: its text, how long it stays and its font size.
/// </summary>
public class MessageInfo
{
	public string text;
	public int stayTime;
	public int fontSize;
}
