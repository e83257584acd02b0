/*
 * Measures wall-clock time between BeginTimeCheck and EndTimeCheck and logs it in milliseconds
 * (ticks divided by 10000) with a stack trace in development builds; each EndTimeCheck also starts
 * the next lap.
 */
using UnityEngine;

public class TimeChecker 
{
	private long start;
	private long end;
	
	public TimeChecker()
	{
	}
	
	public void BeginTimeCheck()
	{
		start = System.DateTime.Now.Ticks;
	}
	
	public void EndTimeCheck()
	{
		end = System.DateTime.Now.Ticks;
		
		if(BuildVersion.ISVERSION(BuildVersion.VERSION.DevelopmentVersion))
		{
			Debug.Log("ALRARO:DEV TimeChecker : " + (end-start)/10000  + " milliseconds " + UnityEngine.StackTraceUtility.ExtractStackTrace());
		}
		
		start = end;
	}
}
