/// <summary>
/// Wraps texts in NGUI colour codes.
/// </summary>
public static class TT
{
	public static string green(string text)
	{
		return "[00FF00]" + text + "[-]";
	}

	public static string blue(string text)
	{
		return "[0000FF]" + text + "[-]";
	}

	public static string white(string text)
	{
		return "[FFFFFF]" + text + "[-]";
	}
}
