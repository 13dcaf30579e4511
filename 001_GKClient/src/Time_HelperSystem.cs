/// <summary>
/// Lengths of time in seconds.
/// </summary>
public class Time_HelperSystem
{
	public const int Sec_In_Day = 86400;
}
