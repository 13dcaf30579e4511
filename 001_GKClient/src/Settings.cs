using System.Diagnostics;

/// <summary>
/// The client's run-time settings: the server clock that NetProxy sets from each login and
/// heartbeat reply, the flag StartUpMediator raises when the loading chain is done, the dev
/// login's test ids, and the stopwatch that times the start.
/// </summary>
public class Settings
{
	private static Settings _instance;

	public static Settings Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Settings();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Unix seconds on the server's clock.
	/// </summary>
	public static int ServerTime;

	public static bool InitDone = false;

	public static string testUserId;

	public static string testMobileId;

	public Stopwatch timeWatch;
}
