using System.Text;

/// <summary>
/// Formats durations in seconds for the timers and the tables.
/// </summary>
public class Formatter
{
	public const int MINUTE = 60;
	public const int HOUR = 3600;
	public const int DAY = 86400;

	/// <summary>
	/// A countdown: 3725 gives "01:02:05". With showDays, a duration of a day or more starts with
	/// its days (90061 gives "1d 01:01:01"); without, the hours run on ("25:01:01"). Negative
	/// durations show as zero.
	/// </summary>
	public static string FormatTime(long seconds, bool showDays = true)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		long days = showDays ? seconds / DAY : 0;
		long rest = seconds - days * DAY;
		string clock = string.Format("{0:00}:{1:00}:{2:00}", rest / HOUR, rest % HOUR / MINUTE, rest % MINUTE);
		return days > 0 ? days + "d " + clock : clock;
	}

	/// <summary>
	/// A duration in units: 5400 gives "1h 30m", 1 gives "1s". With skipZeroUnits off, every unit
	/// below the largest is shown, so 3600 gives "1h 0m 0s". Zero gives "0s".
	/// </summary>
	public static string FormatTime1(long seconds, bool skipZeroUnits = true)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		long[] values = { seconds / DAY, seconds % DAY / HOUR, seconds % HOUR / MINUTE, seconds % MINUTE };
		string[] units = { "d", "h", "m", "s" };
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < values.Length; i++)
		{
			bool started = sb.Length > 0;
			if (values[i] > 0 || (started && !skipZeroUnits))
			{
				if (started)
				{
					sb.Append(' ');
				}
				sb.Append(values[i]).Append(units[i]);
			}
		}
		return sb.Length > 0 ? sb.ToString() : "0s";
	}
}
