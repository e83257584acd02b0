// Replacement for MiniJSON's MiniJsonExtensions.toJson: writes a Hashtable as JSON through Newtonsoft.Json.
using System.Collections;

public static class MiniJsonExtensions
{
	public static string toJson(this Hashtable obj)
	{
		return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
	}
}
