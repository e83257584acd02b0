using System;
using UnityEngine;

/// <summary>
/// Memory logging for the debug builds.
/// </summary>
public class TSDebug
{
	public static void LogMemory(string tag)
	{
		Debug.Log(tag + " " + GC.GetTotalMemory(false) + " bytes");
	}

	public static void CheckDumpCopy()
	{
		LogMemory("CheckDumpCopy:");
	}
}
