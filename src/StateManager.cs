/// <summary>
/// Knows whether the game is loading, an advert is open or the back screen is open.
/// </summary>
public static class StateManager
{
	static bool loading = true;
	static bool advertOpen;
	static bool backScreenOpen;

	public static bool advertAvailable
	{
		get { return !advertOpen && !backScreenOpen; }
	}

	public static bool backscreenAvailable
	{
		get { return !loading && !advertOpen; }
	}

	public static void loadingFinished()
	{
		loading = false;
	}

	public static void carSelectClosed()
	{
		loading = false;
	}

	public static void controlSelectOpened()
	{
		loading = false;
	}

	public static void advertOpened()
	{
		advertOpen = true;
	}

	public static void advertClosed()
	{
		advertOpen = false;
	}

	public static void backScreenOpened()
	{
		backScreenOpen = true;
	}

	public static void backScreenClosed()
	{
		backScreenOpen = false;
	}
}
