using System.Collections.Generic;

/// <summary>
/// countingObj: objects whose number on the farm is capped by the landmark level. The key names
/// the int field of T_LandMarkLevelInfo holding the cap, the value is the object code (chosen).
/// </summary>
public class COMMON
{
	public static Dictionary<string, string> countingObj = new Dictionary<string, string>()
	{
		{ "FarmCount", TUTORIAL_KEYINDEX.FARM_INDEX },
	};
}
