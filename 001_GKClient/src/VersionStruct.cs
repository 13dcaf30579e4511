/*
 * Holds one public dictionary that maps string keys to integers.
 */
using System.Collections.Generic;

public class VersionStruct
{
	/// <summary>
	/// Has no initializer, so it stays null until assigned.
	/// </summary>
	public Dictionary<string, int> gds;
}
